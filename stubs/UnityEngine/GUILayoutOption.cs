// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly float width;
        internal GUILayoutOption(float width) { this.width = width; }
    }
}
