// A plain stand-in for the Unity engine: Time, advanced by EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        static float scale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time => (float)timeD;
        public static float timeScale { get => scale; set => scale = value < 0 ? 0 : value; }

        internal static void Advance(float dt)
        {
            // Unlike Unity, no maximumDeltaTime cap applies.
            deltaTime = dt * scale;
            timeD += deltaTime;
        }

        internal static void Reset()
        {
            timeD = 0;
            deltaTime = 0;
            scale = 1f;
        }
    }
}
