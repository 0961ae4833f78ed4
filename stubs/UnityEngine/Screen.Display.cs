// Stand-in for the display part of Unity's Screen: density, full-screen flag and resolution as
// plain values (a phone's).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width, height;
    }

    public static partial class Screen
    {
        public static float dpi = 480f;
        public static bool fullScreen = true;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
    }

    public static partial class SystemInfo
    {
        public static bool supportsVibration = true;
    }
}
