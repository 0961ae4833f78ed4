// Stand-in for UnityEngine.Application: the player is always playing, on Android.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Japanese = 22, Spanish = 34, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string text, string stack, LogType type) => logMessageReceived?.Invoke(text, stack, type);

        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static bool isFocused => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string version = "1.0.0";
        public static string identifier = "com.game.stand-in";
        public static string productName = "Game";
        public static string companyName = "Studio";
        public static string unityVersion => "2020.3.0f1";
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "game-stand-in");
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit() => Debug.Log("Application.Quit");
        public static void Quit(int exitCode) => Quit();
    }
}
