// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public class GUIText : GUIElement
    {
        Material m_Material;

        public string text { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public Vector2 pixelOffset { get; set; }
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material((Shader)null)); }
            set { m_Material = value; }
        }
    }
}
