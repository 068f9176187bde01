// Stands in for the Unity engine's UnityEngine.Time: a fixed step of 1/30 s a frame, so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 1f / 30f;
        static double scaled, unscaled;
        static int frames;

        public static float timeScale { get; set; } = 1f;
        public static float time => (float)scaled;
        public static float deltaTime => FrameStep * timeScale;
        public static float unscaledTime => (float)unscaled;
        public static float unscaledDeltaTime => FrameStep;
        /// <summary>
        /// realtimeSinceStartup here follows the fixed frame clock, 1/30 s a frame whatever the
        /// real time, unlike Unity, where it is wall-clock time.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaled;
        public static int frameCount => frames;

        internal static void Advance()
        {
            scaled += FrameStep * timeScale;
            unscaled += FrameStep;
            frames++;
        }

        internal static void Reset()
        {
            scaled = unscaled = 0;
            frames = 0;
            timeScale = 1f;
        }
    }
}
