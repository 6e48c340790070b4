// Stand-in for UnityEngine.Time (Unity engine): frame timing, set by StandIn.Engine.Step at the start of each frame.
namespace UnityEngine
{
    public static class Time
    {
        // Seconds the current frame covers.
        public static float deltaTime { get; private set; }

        // Seconds since the start, up to this frame.
        public static float time { get; private set; }

        // Frames stepped so far, this one included.
        public static int frameCount { get; private set; }

        // deltaTime smoothed over recent frames.
        public static float smoothDeltaTime { get; private set; }

        internal static void BeginFrame(float delta)
        {
            frameCount++;
            deltaTime = delta;
            time += delta;
            smoothDeltaTime = frameCount == 1 ? delta : smoothDeltaTime + (delta - smoothDeltaTime) * 0.2f;
        }

        internal static void Reset()
        {
            frameCount = 0;
            deltaTime = 0f;
            time = 0f;
            smoothDeltaTime = 0f;
        }
    }
}
