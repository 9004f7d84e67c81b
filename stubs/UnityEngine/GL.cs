// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // Immediate-mode drawing: there is no renderer, so nothing is drawn.
    public static class GL
    {
        public const int LINES = 1;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }
}
