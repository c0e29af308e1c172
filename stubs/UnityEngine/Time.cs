// A plain stand-in for the Unity engine: Time, advanced by EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD;
        static float scale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledD;
        public static float timeScale { get => scale; set => scale = value < 0 ? 0 : value; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount => World.frame;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            timeD += deltaTime;
            unscaledD += dt;
        }

        internal static void Reset()
        {
            timeD = unscaledD = 0;
            deltaTime = unscaledDeltaTime = 0;
            scale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
