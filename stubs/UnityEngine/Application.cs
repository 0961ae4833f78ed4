// Stand-in for UnityEngine.Application: the player is always playing, on Android.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string text, string stack, LogType type) => logMessageReceived?.Invoke(text, stack, type);

        public static bool isPlaying => true;
        public static bool isEditor => false;
        /// <summary>
        /// Always Android here, whatever machine runs it; Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate = -1;
        public static string version = "1.0.0";
        public static string identifier = "com.game.stand-in";
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "game-stand-in");
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Only logs here; Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }
}
