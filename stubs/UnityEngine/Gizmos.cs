// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // Editor drawing aids: nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
