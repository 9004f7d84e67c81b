// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // An area is a group; laid-out controls stack downward from its top, each as wide as its Width
    // option or its content.
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { GUI.BeginGroup(screenRect); }
        public static void BeginArea(Rect screenRect, string text) { GUI.BeginGroup(screenRect, text, GUIStyle.none); }
        public static void EndArea() { GUI.EndGroup(); }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            GUIContent content = new GUIContent(text);
            float width = style.CalcSize(content).x;
            foreach (GUILayoutOption o in options) width = o.width;
            GUI.Label(GUI.LayoutRow(width, style.CalcHeight(content, width)), content, style);
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(width); }
    }
}
