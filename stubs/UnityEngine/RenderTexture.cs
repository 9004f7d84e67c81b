// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // Nothing is rendered: a render texture only keeps its size.
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            name = string.Empty;
            this.width = width;
            this.height = height;
        }

        public bool Create() { return true; }
        public void Release() { }
        public void DiscardContents() { }
    }
}
