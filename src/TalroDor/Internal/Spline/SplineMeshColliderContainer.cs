using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// Holds the MeshCollider of one piece of mesh bent along a spline, with the piece's index (id)
    /// so the piece can be found again when its collider breaks.
    /// </summary>
    [RequireComponent(typeof(MeshCollider))]
    public class SplineMeshColliderContainer : MonoBehaviour
    {
        public int id;

        MeshCollider meshCollider
        {
            get
            {
                var c = GetComponent<MeshCollider>();
                return c != null ? c : gameObject.AddComponent<MeshCollider>();
            }
        }

        public Mesh sharedMesh { get => meshCollider.sharedMesh; set => meshCollider.sharedMesh = value; }
        public bool convex { get => meshCollider.convex; set => meshCollider.convex = value; }
        public bool isTrigger { get => meshCollider.isTrigger; set => meshCollider.isTrigger = value; }
        public PhysicMaterial sharedMaterial { get => meshCollider.sharedMaterial; set => meshCollider.sharedMaterial = value; }
    }
}
