// Stand-in for Unity's Screen: a portrait phone screen. (Issue 5's copy of what the boot work also
// declares; dropped when the two are merged.)
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }
}
