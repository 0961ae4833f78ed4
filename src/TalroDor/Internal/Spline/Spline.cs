using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// A chain of cubic curves through its nodes, in its transform's local space. The curves follow
    /// the nodes: they are rebuilt when nodes are added or removed and recomputed when one moves.
    /// </summary>
    public class Spline : MonoBehaviour
    {
        public List<SplineNode> nodes = new List<SplineNode>();

        private List<CubicBezierCurve> curveList = new List<CubicBezierCurve>();

        public List<CubicBezierCurve> curves
        {
            get
            {
                Refresh();
                return curveList;
            }
        }

        public float Length
        {
            get
            {
                float length = 0f;
                foreach (var curve in curves) length += curve.Length;
                return length;
            }
        }

        public void AddNode(SplineNode node)
        {
            nodes.Add(node);
            Refresh();
        }

        public void RemoveNode(SplineNode node)
        {
            nodes.Remove(node);
            Refresh();
        }

        /// <summary>The point at a distance from the first node, clamped to the spline; null if it has no curve.</summary>
        public CurveSample GetSampleAtDistance(float d)
        {
            var list = curves;
            if (list.Count == 0) return null;
            foreach (var curve in list)
            {
                if (d <= curve.Length) return curve.GetSampleAtDistance(d);
                d -= curve.Length;
            }
            var last = list[list.Count - 1];
            return last.GetSampleAtDistance(last.Length);
        }

        /// <summary>Takes the other spline's nodes (as copies) and shape.</summary>
        public void CopySpline(Spline other)
        {
            nodes = new List<SplineNode>();
            foreach (var n in other.nodes)
                nodes.Add(new SplineNode(n.Position, n.Direction) { Up = n.Up });
            Refresh();
        }

        void Refresh()
        {
            if (curveList == null) curveList = new List<CubicBezierCurve>();
            int wanted = Mathf.Max(0, nodes.Count - 1);
            bool rebuild = curveList.Count != wanted;
            for (int i = 0; !rebuild && i < wanted; i++)
                rebuild = curveList[i].n1 != nodes[i] || curveList[i].n2 != nodes[i + 1];
            if (rebuild)
            {
                curveList.Clear();
                for (int i = 0; i < wanted; i++) curveList.Add(new CubicBezierCurve(nodes[i], nodes[i + 1]));
                return;
            }
            foreach (var curve in curveList)
                if (curve.IsStale()) curve.Compute();
        }
    }
}
