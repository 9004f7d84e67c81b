// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }
}
