// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // 800x480 unless the host sets another size (GUIRecord.SetScreenSize).
    public static class Screen
    {
        public static int width { get; internal set; } = 800;
        public static int height { get; internal set; } = 480;
        public static int sleepTimeout { get; set; } = -2;
    }
}
