// Stand-in for the Unity engine's Time: a simulated clock that EngineHost.Frame advances.
namespace UnityEngine
{
    public class Time
    {
        internal static double now;
        internal static double unscaledNow;
        static float scale = 1f;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Fixed within a frame here, unlike Unity, where it keeps advancing mid-frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }
    }
}
