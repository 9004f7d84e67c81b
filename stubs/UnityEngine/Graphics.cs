// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    /// <summary>Screen-space texture drawing; recorded like GUI.DrawTexture (the material is not applied).</summary>
    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
        {
            GUI.DrawTexture(screenRect, texture);
        }

        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat)
        {
            GUI.DrawTexture(screenRect, texture);
        }
    }
}
