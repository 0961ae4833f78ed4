using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// Turns the spline's nodes into a smooth line: each node's direction follows the line from the
    /// node before it to the node after it, reaching out by curvature times the next segment.
    /// </summary>
    [RequireComponent(typeof(Spline))]
    public class SplineSmoother : MonoBehaviour
    {
        [Range(0f, 1f)] public float curvature = 0.3f;

        public void SmoothAll()
        {
            var spline = GetComponent<Spline>();
            var nodes = spline.nodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                Vector3 previous = i > 0 ? nodes[i - 1].Position : nodes[i].Position;
                Vector3 next = i < nodes.Count - 1 ? nodes[i + 1].Position : nodes[i].Position;
                Vector3 tangent = (next - previous).normalized;
                float reach = i < nodes.Count - 1 ? (next - nodes[i].Position).magnitude : (nodes[i].Position - previous).magnitude;
                nodes[i].Direction = nodes[i].Position + tangent * (reach * curvature);
            }
        }
    }
}
