// Stand-in for the Unity engine (UnityEngine): Time, advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        private static float s_TimeScale = 1f;
        private static float s_DeltaTime;
        private static float s_UnscaledDeltaTime;
        private static double s_UnscaledTime;
        private static int s_FrameCount;
        // Scaled game time, kept in double so that long runs do not drift.
        internal static double s_Time;
        internal static bool s_InFixedStep;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        // Inside FixedUpdate and the physics step it equals fixedDeltaTime.
        public static float deltaTime
        {
            get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float smoothDeltaTime
        {
            get { return s_DeltaTime; }
        }

        public static float time
        {
            get { return (float)s_Time; }
        }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        // Simulated: advances with the frames' unscaled time, not with the wall clock.
        public static float realtimeSinceStartup
        {
            get { return (float)s_UnscaledTime; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        internal static void BeginFrame(float unscaledDelta)
        {
            s_UnscaledDeltaTime = unscaledDelta;
            s_DeltaTime = unscaledDelta * s_TimeScale;
            s_UnscaledTime += unscaledDelta;
            s_FrameCount++;
        }

        internal static void AdvanceGameTime()
        {
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_UnscaledTime = 0;
            s_Time = 0;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }
    }
}
