/*
 * Turns a chain of child BezierNodes into cubic Bézier segments and samples them into points
 * spaced by arc length. Segment i runs from node i through node i's controlPointStart and node
 * i+1's controlPointEnd to node i+1, and loop adds a segment from the last node back to the first.
 * CurveExtract fills the parallel point, distance and tangent lists and carries a leftover
 * distance in rest from one segment to the next. Segment lengths come from Simpson's rule, and the
 * t for a given distance comes from Newton iteration. UpdateLineRenderer then reads the lists
 * filled by the last extraction.
 */
using System.Collections.Generic;
using UnityEngine;
using DG;
using DG.Tweening;

namespace TalroDor.SymmetryDrawing
{
    [ExecuteInEditMode]
    public class BezierCurve : MonoBehaviour
    {
        public float curvePrecision = 0.1f;

        public BezierNode[] bezierNodes;
        public bool loop = false;
        public bool doStretch = false;

        /// <summary>
        /// pointList, distanceList and tangentList are parallel, so entry k of each belongs to the
        /// same sample. distanceList holds the running sum of straight-line gaps between samples,
        /// not true arc length.
        /// </summary>
        [HideInInspector]
        public List<Vector3> pointList;
        [HideInInspector]
        public List<float> distanceList;
        [HideInInspector]
        public List<Vector3> tangentList;

        [HideInInspector]
        public Vector3 startPosition;
        [HideInInspector]
        public Vector3 endPosition;
        [HideInInspector]
        public float curveLength = 0;

        public Color outlineColor = Color.yellow;
        public LineRenderer lineRenderer;
        [SerializeField]
        public List<Vector3> lineRendererPoints = new List<Vector3>();

        private float resolution = 0.025f;
        private Color[] colorsArray = new Color[] { Color.white, Color.red, Color.blue, Color.magenta, Color.black };

        private List<Vector3> gizmoPoints;
        /// <summary>
        /// Scratch values shared across calls: rest is the leftover distance passed between
        /// segments, arcLength is the last speed FindTValue used, and dist is the last gap between
        /// samples.
        /// </summary>
        private float rest = 0, arcLength, dist;
        /// <summary>
        /// CurveExtract does not reset this, so the value from the previous segment, or from the
        /// previous extraction, enters the next steps count.
        /// </summary>
        private float sectionLength;

        void Awake()
        {
            // Nodes are looked up only when none are assigned, and start and end positions are set
            // only in that case.
            if (bezierNodes == null || bezierNodes.Length == 0)
            {
                bezierNodes = GetComponentsInChildren<BezierNode>();

                if (bezierNodes.Length > 0)
                {
                    startPosition = bezierNodes[0].transform.position;
                    endPosition = bezierNodes[bezierNodes.Length - 1].transform.position;

                    if (loop == true)
                    {
                        endPosition = startPosition;
                    }
                }


            }

            if (lineRenderer)
            {
                lineRenderer.startColor = lineRenderer.endColor = outlineColor;
            }
        }

        public void UpdateLineRenderer()
        {
            // Needs at least two nodes. A call with no arguments binds to this overload rather
            // than to the one with defaults, and it draws the whole range from 0 to curveLength.
            if (bezierNodes == null || (bezierNodes != null && bezierNodes.Length < 2))
            {
                return;
            }

            UpdateLineRenderer(0.0f, curveLength);
        }

        public List<Vector3> CurveExtract(float precision = 0.2f, bool stretch = false)
        {
            // Both arguments are stored in fields, and the nodes are re-read from the children on
            // every call, so reordering the children changes the curve.
            curvePrecision = precision;
            doStretch = stretch;

            bezierNodes = GetComponentsInChildren<BezierNode>();

            if (bezierNodes.Length > 0)
            {
                startPosition = bezierNodes[0].transform.position;
                endPosition = bezierNodes[bezierNodes.Length - 1].transform.position;

                if (loop == true)
                {
                    endPosition = startPosition;
                }

            }
            else
            {
                // With no nodes the fields keep their previous lists, and a new empty list is
                // returned.
                return new List<Vector3>();
            }

            pointList = new List<Vector3>();
            distanceList = new List<float>();
            tangentList = new List<Vector3>();

            pointList.Add(bezierNodes[0].transform.position);
            distanceList.Add(0);
            // The first sample is node 0 at distance 0, with the tangent at t = 0 of the first
            // segment. 1 % Length wraps to node 0 when there is only one node.
            tangentList.Add((GetVelocity(0.0f, bezierNodes[0].transform.position, bezierNodes[0].controlPointStart.transform.position, bezierNodes[1 % bezierNodes.Length].controlPointEnd.transform.position, bezierNodes[1 % bezierNodes.Length].transform.position)));

            curveLength = 0.0f;
            rest = 0.0f;

            for (int i = 0; i < bezierNodes.Length - 1; i++)
            {

                // A missing node aborts with an empty list, but the field lists keep the samples
                // made so far.
                if (bezierNodes[i] == null || bezierNodes[i + 1] == null)
                {
                    return new List<Vector3>();
                }

                // Each call returns the value the next segment starts its first sample from, so
                // spacing carries across node joins.
                rest = DivideCurveIntoSteps(bezierNodes[i].transform.position, bezierNodes[i].controlPointStart.transform.position, bezierNodes[i + 1].controlPointEnd.transform.position, bezierNodes[i + 1].transform.position, precision, doStretch, rest);
            }

            if (loop == true)
            {
                rest = DivideCurveIntoSteps(bezierNodes[bezierNodes.Length - 1].transform.position, bezierNodes[bezierNodes.Length - 1].controlPointStart.transform.position, bezierNodes[0].controlPointEnd.transform.position, bezierNodes[0].transform.position, precision, doStretch, rest);
            }

            return pointList;
        }

        public List<Vector3> CurveExtract(List<float> lengths, bool stretch = false)
        {
            // Unlike the precision overload, this one adds no point for node 0. The segment calls
            // also remove entries from lengths, so the caller's list comes back shortened.
            doStretch = stretch;

            bezierNodes = GetComponentsInChildren<BezierNode>();

            if (bezierNodes.Length > 0)
            {
                startPosition = bezierNodes[0].transform.position;
                endPosition = bezierNodes[bezierNodes.Length - 1].transform.position;

                if (loop == true)
                {
                    endPosition = startPosition;
                }
            }
            else
            {
                return new List<Vector3>();
            }

            pointList = new List<Vector3>();
            distanceList = new List<float>();
            tangentList = new List<Vector3>();

            curveLength = 0.0f;
            rest = 0.0f;

            for (int i = 0; i < bezierNodes.Length - 1; i++)
            {
                if (bezierNodes[i] == null || bezierNodes[i + 1] == null)
                {
                    return new List<Vector3>();
                }

                rest = DivideCurveIntoSteps(bezierNodes[i].transform.position, bezierNodes[i].controlPointStart.transform.position, bezierNodes[i + 1].controlPointEnd.transform.position, bezierNodes[i + 1].transform.position, lengths, doStretch, rest);
            }

            if (loop == true)
            {
                rest = DivideCurveIntoSteps(bezierNodes[bezierNodes.Length - 1].transform.position, bezierNodes[bezierNodes.Length - 1].controlPointStart.transform.position, bezierNodes[0].controlPointEnd.transform.position, bezierNodes[0].transform.position, lengths, doStretch, rest);
            }

            return pointList;
        }

        public float GetCurveLength()
        {
            float length = 0;
            // Sums Simpson segment lengths without sampling, and it uses the current node array
            // without re-reading the children.
            for (int i = 0; i < bezierNodes.Length - 1; i++)
            {
                length += GetLengthSimpsons(0.0f, 1.0f, bezierNodes[i].transform.position, bezierNodes[i].controlPointStart.transform.position, bezierNodes[i + 1].controlPointEnd.transform.position, bezierNodes[i + 1].transform.position);
            }

            if (loop == true)
            {
                length += GetLengthSimpsons(0.0f, 1.0f, bezierNodes[bezierNodes.Length - 1].transform.position, bezierNodes[bezierNodes.Length - 1].controlPointStart.transform.position, bezierNodes[0].controlPointEnd.transform.position, bezierNodes[0].transform.position);
            }

            return length;
        }

        public void UpdateLineRenderer(float start = 0, float end = 0)
        {
            // Without a LineRenderer, the in-range points go to gizmoPoints instead.
            if (lineRenderer == null)
            {
                gizmoPoints = new List<Vector3>();

                for (int i = 0; i < pointList.Count; i++)
                {
                    // The range check on cumulative distance is inclusive: with start 0 and end 2,
                    // samples at 0, 1.5 and 2 pass, but one at 2.1 does not.
                    if (distanceList[i] >= start && distanceList[i] <= end)
                    {
                        gizmoPoints.Add(pointList[i]);
                    }
                }

                return;
            }

            lineRenderer.enabled = true;
            lineRenderer.loop = loop;
            lineRenderer.startColor = lineRenderer.endColor = outlineColor;
            lineRenderer.startColor = lineRenderer.endColor = outlineColor;
            lineRendererPoints = new List<Vector3>();

            for (int i = 0; i < pointList.Count; i++)
            {
                if (distanceList[i] >= start && distanceList[i] <= end)
                {
                    lineRendererPoints.Add(pointList[i]);
                }
            }

            // A line needs at least two positions; with fewer, the renderer is disabled.
            if (lineRendererPoints.Count > 1)
            {
                lineRenderer.gameObject.SetActive(true);
                lineRenderer.positionCount = lineRendererPoints.Count;
                lineRenderer.SetPositions(lineRendererPoints.ToArray());
            }
            else
            {
                lineRenderer.enabled = false;
            }
        }

        void DrawCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float precision)
        {
            Gizmos.color = Color.white;
            Vector3 lastPos = p0;
            // Example: precision 0.25 gives 4 steps, at t = 0.25, 0.5, 0.75 and 1, each joined to
            // the previous point.
            int steps = Mathf.FloorToInt(1 / precision);
            for (int i = 1; i <= steps; i++)
            {
                float t = i * precision;
                Vector3 newPos = DeCasteljausAlgorithm(t, p0, p1, p2, p3);

                Gizmos.DrawLine(lastPos, newPos);
                lastPos = newPos;
            }
        }

        /// <summary>
        /// Cubic Bernstein form of the curve: at t = 0 it returns p0 and at t = 1 it returns p3.
        /// </summary>
        Vector3 DeCasteljausAlgorithm(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            float tInv = 1 - t;
            float tSqrd = t * t;
            float tInvSqrd = tInv * tInv;

            float tInvCube = tInvSqrd * tInv;
            float tCube = tSqrd * t;



            return tInvCube * p0 + 3.0f * tInvSqrd * t * p1 + 3.0f * tInv * tSqrd * p2 + tCube * p3;
        }

        // Get the derivative of the curve
        Vector3 DeCasteljausAlgorithmDerivative(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // Expanded form of 3(1-t)^2(p1-p0) + 6(1-t)t(p2-p1) + 3t^2(p3-p2). At t = 0 it reduces
            // to 3(p1 - p0).
            return t * t * (-3 * p0 + 9 * p1 - 9 * p2 + 3 * p3) + t * (6 * p0 - 12 * p1 + 6 * p2) + -3 * p0 + 3 * p1;
        }

        // Get the derivative magnitude = speed
        float GetArcLengthIntegrand(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            return DeCasteljausAlgorithmDerivative(t, p0, p1, p2, p3).magnitude;
        }


        /// <summary>
        /// Composite Simpson's rule over 20 intervals: the ends weigh 1, odd interior samples 4 and
        /// even ones 2, all times h/3. For 0 to 1, h is 0.05 and the speed is sampled 21 times.
        /// </summary>
        float GetLengthSimpsons(float tStart, float tEnd, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            int numSteps = 20;

            float h = (tEnd - tStart) / numSteps;

            float result = GetArcLengthIntegrand(tStart, p0, p1, p2, p3) + GetArcLengthIntegrand(tEnd, p0, p1, p2, p3);
            float a = 0.0f;

            for (int i = 1; i < numSteps; i += 2)
            {
                float t = tStart + h * i;
                a += GetArcLengthIntegrand(t, p0, p1, p2, p3);
            }

            float b = 0.0f;

            for (int i = 2; i < numSteps; i += 2)
            {
                float t = tStart + h * i;
                b += GetArcLengthIntegrand(t, p0, p1, p2, p3);
            }

            result = (h / 3) * (result + 4 * a + 2 * b);

            return result;
        }

        /// <summary>
        /// Newton's method for the t whose arc length from 0 equals d. The guess starts at d /
        /// totalLength, and each step subtracts the length error divided by the speed at t.
        /// </summary>
        float FindTValue(float d, float totalLength, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            float t = d / totalLength;

            //Find accuracy
            float epsilon = 0.001f;
            int index = 0;

            do
            {
                // Get the derivative
                arcLength = GetArcLengthIntegrand(t, p0, p1, p2, p3);
                // Zero speed, as at t = 0 when controlPointStart sits on its node, would divide by
                // zero, so it is replaced by a tiny value.
                if (arcLength == 0f)
                {
                    arcLength = 0.00001f;
                }

                //Ti + 1 = Ti - (f(Ti) - d) / derivative
                float newT = t - (GetLengthSimpsons(0.0f, t, p0, p1, p2, p3) - d) / arcLength;

                // Stops once t moves by less than 0.001, or after 1001 passes. t is not clamped to
                // 0..1.
                if (Mathf.Abs(newT - t) < epsilon)
                {
                    break;
                }
                else
                {
                    t = newT;
                }
                ++index;
            } while (index <= 1000);

            return t;
        }

        float DivideCurveIntoSteps(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float precision = 0.1f, bool stretch = true, float rest = 0.0f)
        {
            float temp_curveLength = GetLengthSimpsons(0.0f, 1, p0, p1, p2, p3);

            if (precision <= 0.0f)
            {
                precision = 0.1f;
            }

            // Example: for a first segment of length 1 with precision 0.3, sectionLength 0 and
            // rest 0, this gives (int)(1 / 0.3) = 3 steps.
            int steps = (int)((temp_curveLength + (sectionLength - rest)) / precision);

            if (stretch == true)
            {
                // Stretch spreads the samples evenly along the segment: length 1 with 3 steps
                // gives sections of 1/3 instead of precision.
                sectionLength = temp_curveLength / Mathf.Max(steps, 1);
            }
            else
            {
                sectionLength = precision;
            }

            // This works out to rest, so the first sample sits rest along the segment. In the
            // example above, samples fall at 0, 0.3 and 0.6.
            float dLength = 0.0f + sectionLength - (sectionLength - rest);

            Vector3 oldPos = p0;
            int colorIndex = Random.Range(0, colorsArray.Length);


            for (int i = 1; i <= steps; i++)
            {
                float t = FindTValue(dLength, temp_curveLength, p0, p1, p2, p3);

                Vector3 newPos = DeCasteljausAlgorithm(t, p0, p1, p2, p3);

                pointList.Add(newPos);

                dist = (newPos - oldPos).magnitude;

                curveLength += dist;
                distanceList.Add(curveLength);
                tangentList.Add(GetVelocity(t, p0, p1, p2, p3));
                oldPos = newPos;
                dLength += sectionLength;
            }

            // In the example this returns 0.9 - 1 = -0.1, and the next call starts its first
            // sample at that value.
            return (dLength - temp_curveLength);
        }

        float DivideCurveIntoSteps(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, List<float> lenghts, bool stretch = true, float rest = 0.0f)
        {
            float temp_curveLength = GetLengthSimpsons(0.0f, 1, p0, p1, p2, p3);

            float distanceTotal = 0f;
            float distanceSection;

            Vector3 oldPos = p0;

            distanceSection = 0f - rest;



            // Takes lengths from the front, one per sample, each measured from the previous
            // sample. distanceSection starts at -rest, so the first gap also covers what was left
            // at the end of the previous segment.
            while (lenghts.Count > 0 && (distanceTotal < temp_curveLength))
            {
                distanceSection = distanceSection + lenghts[0];
                // A length that would pass the segment end is undone and stays in the list for the
                // next segment. Example: a segment of length 5 with lengths [2, 2, 2] samples at 2
                // and 4; 6 exceeds 5, so it returns 5 - 4 = 1, and the next segment samples at 2 -
                // 1 = 1.
                if (distanceSection > temp_curveLength)
                {
                    distanceSection = distanceSection - lenghts[0];
                    break;
                }

                lenghts.RemoveAt(0);



                float t = FindTValue(distanceSection, temp_curveLength, p0, p1, p2, p3);

                Vector3 newPos = DeCasteljausAlgorithm(t, p0, p1, p2, p3);
                pointList.Add(newPos);
                dist = (newPos - oldPos).magnitude;

                curveLength += dist;
                distanceList.Add(curveLength);
                tangentList.Add(GetVelocity(t, p0, p1, p2, p3));
                oldPos = newPos;

                // Stops this segment once pointList, which spans all segments, holds more than 250
                // points.
                if (pointList.Count > 250) { break; }
            }

            return (temp_curveLength - distanceSection);
        }

        /// <summary>
        /// Tangent at t, not normalised, so its length is the curve's speed there.
        /// </summary>
        public Vector3 GetVelocity(float t, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            return (DeCasteljausAlgorithmDerivative(t, a, b, c, d));
        }
    }
}
