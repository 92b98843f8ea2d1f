// Stand-in for the Unity engine's Time (advanced only by EngineHost.Step).
namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;
        internal static double TimeExact;
        internal static double UnscaledExact;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time => (float)TimeExact;

        internal static double RealtimeExact => UnscaledExact;

        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            frameCount++;
            unscaledDeltaTime = delta;
            // There is no cap at maximumDeltaTime here, unlike Unity, which clamps deltaTime to
            // it.
            deltaTime = delta * _timeScale;
            TimeExact += deltaTime;
            UnscaledExact += delta;
        }

        internal static void Reset()
        {
            _timeScale = 1f;
            TimeExact = 0;
            UnscaledExact = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }
}
