// Stand-in for Unity's Mesh, MeshFilter, Renderer/MeshRenderer and LineRenderer: geometry and
// renderer settings kept as data (bounds computed from the vertices); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public partial struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public void Encapsulate(Vector3 p) { var a = Vector3.Min(min, p); var b = Vector3.Max(max, p); center = (a + b) * 0.5f; extents = (b - a) * 0.5f; }
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public partial class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        /// <summary>
        /// Assigning triangles here leaves bounds as they were, unlike Unity, which recalculates
        /// the bounding volume on that assignment.
        /// </summary>
        public int[] triangles = new int[0];
        public Bounds bounds;
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals() { }
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Gives the shared mesh itself, unlike Unity, whose mesh getter first makes a copy owned
        /// by this filter.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>
        /// Gives the shared material itself, where Unity's getter first makes a copy for this
        /// renderer.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;
        /// <summary>World bounds: the mesh of a MeshFilter beside it through the transform, else set as data.</summary>
        public Bounds bounds
        {
            get
            {
                var m = gameObject.GetComponent<MeshFilter>()?.sharedMesh;
                return m == null ? boundsField : Physics.WorldBounds(transform, m.bounds);
            }
            set => boundsField = value;
        }
        Bounds boundsField;
    }

    public partial class MeshRenderer : Renderer { }

    public partial class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public bool loop;
        public Color startColor = Color.white, endColor = Color.white;
        public int positionCount { get => points.Length; set => System.Array.Resize(ref points, value); }
        public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < points.Length; i++) points[i] = positions[i]; }
        public int GetPositions(Vector3[] positions) { int n = System.Math.Min(positions.Length, points.Length); System.Array.Copy(points, positions, n); return n; }
    }

    public static partial class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
