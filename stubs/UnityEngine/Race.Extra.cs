// Stand-in members the level, race and camera files call: bounds grown by bounds, rigidbody
// sleep (a body at rest sleeps), wire-sphere gizmos (nothing drawn), the old random seed,
// the loading thread priority and the old particle playback speed (kept as set).
namespace UnityEngine
{
    public partial struct Bounds
    {
        public void Encapsulate(Bounds bounds) { Encapsulate(bounds.min); Encapsulate(bounds.max); }
    }

    public partial class Rigidbody
    {
        public bool IsSleeping() => isKinematic || velocity.sqrMagnitude == 0f && angularVelocity.sqrMagnitude == 0f;
    }

    public static partial class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static partial class Random
    {
        [System.Obsolete] public static int seed { set => InitState(value); }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static partial class Application
    {
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
    }

    public partial class ParticleSystem
    {
        [System.Obsolete] public float playbackSpeed = 1f;
    }
}
