// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }
}
