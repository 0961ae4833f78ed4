using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// A mesh to bend, with the rotation then the scale to apply to it first. Its x axis is the one
    /// laid along the spline; MinX and Length give its extent on that axis.
    /// </summary>
    public struct SourceMesh
    {
        public Mesh Mesh { get; private set; }
        Quaternion rotation;
        Vector3 scale;

        public static SourceMesh Build(Mesh mesh) => new SourceMesh { Mesh = mesh, rotation = Quaternion.identity, scale = Vector3.one };

        public SourceMesh Rotate(Quaternion q)
        {
            var copy = this;
            copy.rotation = q * rotation;
            return copy;
        }

        public SourceMesh Scale(Vector3 s)
        {
            var copy = this;
            copy.scale = Vector3.Scale(scale, s);
            return copy;
        }

        public Vector3[] Vertices
        {
            get
            {
                var source = Mesh.vertices;
                var result = new Vector3[source.Length];
                for (int i = 0; i < source.Length; i++) result[i] = Vector3.Scale(rotation * source[i], scale);
                return result;
            }
        }
    }
}
