// Stand-in for Unity's Screen, QualitySettings and the physics settings the game sets: plain
// values (a portrait phone screen).
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static partial class QualitySettings
    {
        public static int vSyncCount;
    }

    public static partial class Physics
    {
        public static bool reuseCollisionCallbacks;
    }
}
