// Stand-in for UnityEngine.Time: advanced by the stand-in's frame loop with a fixed frame length.
namespace UnityEngine
{
    public static partial class Time
    {
        static float delta, unscaledDelta;
        internal static bool inFixedStep;
        internal static float fixedAccumulator;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.3333333f;

        public static float deltaTime => inFixedStep ? fixedDeltaTime * 1f : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; internal set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;

        /// <summary>
        /// realtimeSinceStartup moves by the frame length rather than by wall-clock time as in
        /// Unity, and deltaTime is not capped at maximumDeltaTime here.
        /// </summary>
        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDelta = frame;
            delta = frame * timeScale;
            time += delta;
            unscaledTime += frame;
            realtimeSinceStartup += frame;
        }

        internal static void Reset()
        {
            delta = unscaledDelta = 0f; time = unscaledTime = fixedTime = realtimeSinceStartup = levelLoadTime = 0f;
            fixedAccumulator = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; inFixedStep = false;
        }
    }
}
