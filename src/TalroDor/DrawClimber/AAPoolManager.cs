/*
 * Builds the level's run-time objects in two ways: splines, mesh benders, colliders and keys are
 * new copies made with Instantiate, while effects and score texts are taken from prefab pools
 * rooted at this manager's transform. Despawn and DespawnAll undo both, returning pooled copies
 * and destroying the rest.
 */
using TalroDor.Internal;
using TalroDor.Internal.Spline;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Hands out the objects the drawing and the levels make at run time: splines (with their
    /// MeshAlongSplineV2 and SplineSmoother), mesh benders and their colliders, parented where asked,
    /// and the effects, keys and texts of a run, each from the pool of its prefab.
    /// </summary>
    public class AAPoolManager : IAAPoolManager
    {
        /// <summary>
        /// Assigned in Awake, so the manager that woke last is the one reached through it.
        /// </summary>
        public static AAPoolManager instance;

        [SerializeField] private Spline splinePrefab = null;
        [SerializeField] private MeshBender meshBenderPrefab = null;
        [SerializeField] private SplineMeshColliderContainer meshColliderPrefab = null;

        [SerializeField] private TimedFXPoolObject boostFXPrefab = null;
        [SerializeField] private TimedFXPoolObject coinCollectedFXPrefab = null;
        /// <summary>
        /// Lifetime given to every coin-collected effect; the other effects get theirs from the
        /// caller.
        /// </summary>
        [SerializeField] private float coinCollectedFXDuration = 1f;
        [SerializeField] private TimedFXPoolObject deathFXPrefab = null;
        [SerializeField] private GameObject keyCollectablePrefab = null;
        [SerializeField] private ITextScoreInGame textInGamePrefab = null;

        public override void Awake()
        {
            // Set before base.Awake so the static reference already exists while the base class
            // wakes.
            instance = this;
            base.Awake();
        }

        public Spline GetNewSpline(Transform parent)
        {
            // A copy keeps the prefab's active state, so the spline is switched on here; mesh
            // benders and colliders stay as their prefabs are.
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

        /// <summary>A duration below 0 keeps the effect until it is despawned.</summary>
        public TimedFXPoolObject SpawnBoostFX(Transform parent, Vector3 position, float duration = -1f)
        {
            return Pooled(boostFXPrefab).Init(parent, position, duration);
        }

        public void SpawnCoinCollectedFX(Transform parent, Vector3 position)
        {
            Pooled(coinCollectedFXPrefab).Init(parent, position, coinCollectedFXDuration);
        }

        public void SpawnDeathFX(Transform parent, Vector3 position, float duration)
        {
            Pooled(deathFXPrefab).Init(parent, position, duration);
        }

        public void SpawnKeyCollectable(Transform parent, Vector3 position)
        {
            // A plain copy on each call, not taken from a pool; its world position is set after it
            // is parented.
            var key = Instantiate(keyCollectablePrefab, parent);
            key.transform.position = position;
        }

        public void SpawnTextInGame(string text, Vector3 position, Quaternion rotation)
        {
            // The text pool is made ready on every call, then an instance is taken at the given
            // position and rotation.
            textInGamePrefab.InitPool(transform);
            textInGamePrefab.GetPooledInstance<ITextScoreInGame>(position, rotation).INIT(text, position);
        }

        /// <summary>A pooled copy goes back to its pool; anything else is destroyed.</summary>
        public override void Despawn(Transform t)
        {
            // Only the despawned object itself is checked for the pool component, not its parents
            // or children.
            var pooled = t.GetComponent<PooledPrefabMonobehavior>();
            if (pooled != null)
                pooled.ReturnToPool();
            else
                Destroy(t.gameObject);
        }

        public override void DespawnAll()
        {
            // Only the four pooled prefabs are swept; a prefab left unset or whose pool was never
            // made is skipped, and instantiated splines, benders, colliders and keys remain.
            foreach (var prefab in new PooledPrefabMonobehavior[] { boostFXPrefab, coinCollectedFXPrefab, deathFXPrefab, textInGamePrefab })
                if (prefab != null && prefab.poolInstanceForPrefab != null)
                    prefab.DespawnAll();
        }

        TimedFXPoolObject Pooled(TimedFXPoolObject prefab)
        {
            prefab.InitPool(transform);
            return prefab.GetPooledInstance<TimedFXPoolObject>(transform);
        }

        T Spawn<T>(T prefab, Transform parent) where T : Component
        {
            var copy = Instantiate(prefab, parent);
            // The copy is reset to the parent's origin, unrotated and at unit scale, whatever the
            // prefab's own transform holds.
            copy.transform.localPosition = Vector3.zero;
            copy.transform.localRotation = Quaternion.identity;
            copy.transform.localScale = Vector3.one;
            return copy;
        }
    }
}
