// Stand-in for UnityEngine (the Unity engine): Time, set by Frames.Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float smoothDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        internal static int frameCount { get; set; }
    }
}
