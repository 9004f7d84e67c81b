// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // The clock moves by Host.FrameStep each frame (scaled by timeScale), so runs repeat.
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
