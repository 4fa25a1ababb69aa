// Stand-in for UnityEngine's Time: fixed-step frame clock, scaled and unscaled.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;
        internal static int frame;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get { return (float)now; } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }

        internal static void Advance()
        {
            frame++;
            unscaledDeltaTime = Engine.FrameTime;
            // Every frame advances by fixed FrameTime; Unity measures real time,
            // realtimeSinceStartup included.
            deltaTime = Engine.FrameTime * timeScale;
            unscaledNow += unscaledDeltaTime;
            now += deltaTime;
        }
    }
}
