// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // The default skin: plain styles without images.
    public class GUISkin : Object
    {
        public GUISkin()
        {
            name = string.Empty;
            box.alignment = TextAnchor.UpperCenter;
            button.alignment = TextAnchor.MiddleCenter;
            label.wordWrap = true;
            textArea.wordWrap = true;
            window.alignment = TextAnchor.UpperCenter;
            foreach (GUIStyle s in new[] { box, button, label, textField, textArea, toggle, window }) s.richText = true;
        }

        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();

        // A name the skin does not have gives GUIStyle.none.
        public GUIStyle GetStyle(string styleName)
        {
            // An unknown name gives GUIStyle.none silently in this stub, while Unity logs a
            // warning. This stub also never looks in a skin's custom styles as Unity does.
            switch ((styleName ?? string.Empty).ToLowerInvariant())
            {
                case "box": return box;
                case "button": return button;
                case "label": return label;
                case "textfield": return textField;
                case "textarea": return textArea;
                case "toggle": return toggle;
                case "window": return window;
                default: return GUIStyle.none;
            }
        }
    }
}
