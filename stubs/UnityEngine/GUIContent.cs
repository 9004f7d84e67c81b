// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public class GUIContent
    {
        public GUIContent() : this(string.Empty, null) { }
        public GUIContent(string text) : this(text, null) { }
        public GUIContent(Texture image) : this(string.Empty, image) { }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }

        public string text { get; set; }
        public Texture image { get; set; }
    }
}
