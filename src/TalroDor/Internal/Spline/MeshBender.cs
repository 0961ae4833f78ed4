using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// Bends its source mesh along a spline: each vertex's x becomes a distance along the spline from
    /// the interval's start, its y and z are laid across the spline's tangent and up there. The bent
    /// mesh (result, in the spline's local space) is also shown by a MeshFilter beside it.
    /// </summary>
    public class MeshBender : MonoBehaviour
    {
        public enum FillingMode { Once, Repeat, StretchToInterval }

        private Mesh resultMesh;
        public Mesh result => resultMesh;

        public SourceMesh Source { get; set; }
        public FillingMode Mode { get; set; } = FillingMode.Once;

        /// <summary>Bends along [start, start + length]; a length of 0 keeps the source's own length.</summary>
        public void SetInterval(Spline spline, float start, float length)
        {
            var vertices = Source.Vertices;
            if (resultMesh == null) resultMesh = new Mesh { name = "bent " + Source.Mesh.name };

            float minX = float.PositiveInfinity, maxX = float.NegativeInfinity;
            foreach (var v in vertices) { minX = Mathf.Min(minX, v.x); maxX = Mathf.Max(maxX, v.x); }
            float sourceLength = maxX - minX;
            float stretch = Mode == FillingMode.StretchToInterval && length > 0f && sourceLength > 0f ? length / sourceLength : 1f;
            float splineLength = spline.Length;

            var bent = new Vector3[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                float d = start + (vertices[i].x - minX) * stretch;
                var sample = spline.GetSampleAtDistance(Mathf.Min(d, splineLength));
                bent[i] = sample.Bend(new Vector3(d - Mathf.Min(d, splineLength), vertices[i].y, vertices[i].z));
            }
            resultMesh.vertices = bent;
            resultMesh.triangles = (int[])Source.Mesh.triangles.Clone();
            resultMesh.uv = (Vector2[])Source.Mesh.uv.Clone();
            resultMesh.RecalculateNormals();
            resultMesh.RecalculateBounds();

            var filter = GetComponent<MeshFilter>();
            if (filter != null) filter.sharedMesh = resultMesh;
        }
    }
}
