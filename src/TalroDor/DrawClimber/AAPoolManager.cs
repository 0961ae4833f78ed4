using TalroDor.Internal;
using TalroDor.Internal.Spline;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Hands out the objects the drawing and the levels make at run time: splines (with their
    /// MeshAlongSplineV2 and SplineSmoother), mesh benders and their colliders, parented where asked.
    /// </summary>
    public class AAPoolManager : IAAPoolManager
    {
        public static AAPoolManager instance;

        [SerializeField] private Spline splinePrefab = null;
        [SerializeField] private MeshBender meshBenderPrefab = null;
        [SerializeField] private SplineMeshColliderContainer meshColliderPrefab = null;

        public override void Awake()
        {
            instance = this;
            base.Awake();
        }

        public Spline GetNewSpline(Transform parent)
        {
            var spline = Spawn(splinePrefab, parent);
            spline.gameObject.SetActive(true);
            return spline;
        }

        public MeshBender GetNewMeshBender(Transform parent)
        {
            return Spawn(meshBenderPrefab, parent);
        }

        public SplineMeshColliderContainer GetNewMeshCollider(Transform parent)
        {
            return Spawn(meshColliderPrefab, parent);
        }

        T Spawn<T>(T prefab, Transform parent) where T : Component
        {
            var copy = Instantiate(prefab, parent);
            copy.transform.localPosition = Vector3.zero;
            copy.transform.localRotation = Quaternion.identity;
            copy.transform.localScale = Vector3.one;
            return copy;
        }
    }
}
