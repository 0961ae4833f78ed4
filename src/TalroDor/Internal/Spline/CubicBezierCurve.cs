/*
 * Samples one cubic Bézier segment either by parameter or by arc length. Compute caches the four
 * control points and a table of cumulative chord lengths. GetSampleAtDistance inverts that table
 * to get a parameter, and GetSample turns a parameter into a position, a tangent, an up vector
 * lerped between the nodes, and a distance read from the table. IsStale compares the cache with
 * the nodes, so Spline recomputes only the curves whose nodes changed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// The cubic curve between two nodes: it leaves n1 towards n1.Direction and reaches n2 through
    /// the mirror of n2.Direction. Its length and the distance/time table come from STEPS chords.
    /// </summary>
    public class CubicBezierCurve
    {
        const int STEPS = 30;

        public SplineNode n1, n2;
        public float Length { get; private set; }

        Vector3 p0, p1, p2, p3, up1, up2;
        /// <summary>
        /// distances[0] keeps the array default of 0, and distances[i] holds the length up to t =
        /// i/STEPS.
        /// </summary>
        readonly float[] distances = new float[STEPS + 1];

        public CubicBezierCurve(SplineNode n1, SplineNode n2)
        {
            this.n1 = n1;
            this.n2 = n2;
            Compute();
        }

        /// <summary>True when a node moved since the curve was computed.</summary>
        public bool IsStale() =>
            p0 != n1.Position || p1 != n1.Direction || p3 != n2.Position || p2 != 2f * n2.Position - n2.Direction || up1 != n1.Up || up2 != n2.Up;

        public void Compute()
        {
            p0 = n1.Position;
            p1 = n1.Direction;
            p3 = n2.Position;
            // Mirrors Direction through the end node: with position (10,0,0) and direction
            // (12,0,0), p2 is (8,0,0).
            p2 = 2f * n2.Position - n2.Direction;
            up1 = n1.Up;
            up2 = n2.Up;
            Length = 0f;
            Vector3 previous = p0;
            for (int i = 1; i <= STEPS; i++)
            {
                Vector3 point = GetLocation((float)i / STEPS);
                Length += (point - previous).magnitude;
                distances[i] = Length;
                previous = point;
            }
        }

        public Vector3 GetLocation(float t)
        {
            float u = 1f - t;
            return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
        }

        public Vector3 GetTangent(float t)
        {
            float u = 1f - t;
            Vector3 tangent = 3f * u * u * (p1 - p0) + 6f * u * t * (p2 - p1) + 3f * t * t * (p3 - p2);
            // When the derivative vanishes, for example because control points coincide, the chord
            // from start to end gives the direction instead.
            return tangent.sqrMagnitude > 1e-10f ? tangent.normalized : (p3 - p0).normalized;
        }

        public CurveSample GetSample(float t) =>
            new CurveSample(GetLocation(t), GetTangent(t), Vector3.Lerp(up1, up2, t), DistanceAt(t), t);

        public CurveSample GetSampleAtDistance(float d)
        {
            d = Mathf.Clamp(d, 0f, Length);
            int i = 1;
            while (i < STEPS && distances[i] < d) i++;
            float span = distances[i] - distances[i - 1];
            float t = (i - 1 + (span > 0f ? (d - distances[i - 1]) / span : 0f)) / STEPS;
            return GetSample(t);
        }

        float DistanceAt(float t)
        {
            float f = Mathf.Clamp01(t) * STEPS;
            // Min keeps i+1 inside the table at t = 1: f = 30 gives i = 29 with a lerp factor of
            // 1, so the result is distances[30].
            int i = Mathf.Min((int)f, STEPS - 1);
            return Mathf.Lerp(distances[i], distances[i + 1], f - i);
        }
    }
}
