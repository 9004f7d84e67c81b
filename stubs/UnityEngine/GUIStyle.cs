// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    // Text is measured plainly: a character is 0.6 font sizes wide (a CJK or full-width one a whole
    // font size), a line 1.2 font sizes high; font size 0 means 14.
    public class GUIStyle
    {
        static GUIStyle s_None;
        static readonly Regex richTags = new Regex("</?(color|size|b|i|material|quad)(=[^>]*)?>");

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
            onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive); onFocused = Copy(other.onFocused);
            border = Copy(other.border); margin = Copy(other.margin); padding = Copy(other.padding); overflow = Copy(other.overflow);
            alignment = other.alignment; clipping = other.clipping; contentOffset = other.contentOffset;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; font = other.font; fontSize = other.fontSize;
            fontStyle = other.fontStyle; richText = other.richText; wordWrap = other.wordWrap;
            stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
        }

        public static GUIStyle none { get { return s_None ?? (s_None = new GUIStyle()); } }

        // A style named by a string is the skin's style of that name.
        public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public GUIStyleState onHover { get; set; } = new GUIStyleState();
        public GUIStyleState onActive { get; set; } = new GUIStyleState();
        public GUIStyleState onFocused { get; set; } = new GUIStyleState();
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset overflow { get; set; } = new RectOffset();
        public TextAnchor alignment { get; set; }
        public TextClipping clipping { get; set; }
        public Vector2 contentOffset { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool richText { get; set; }
        public bool wordWrap { get; set; }
        public bool stretchWidth { get; set; } = true;
        public bool stretchHeight { get; set; }

        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = VisibleText(content.text).Split('\n');
            float width = 0f;
            foreach (string line in lines) width = Math.Max(width, TextWidth(line));
            width += padding.horizontal;
            float height = lines.Length * LineHeight + padding.vertical;
            if (content.image != null)
            {
                width += content.image.width;
                height = Math.Max(height, content.image.height + padding.vertical);
            }
            return new Vector2(fixedWidth != 0f ? fixedWidth : width, fixedHeight != 0f ? fixedHeight : height);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            if (fixedHeight != 0f) return fixedHeight;
            float room = width - padding.horizontal;
            int count = 0;
            foreach (string line in VisibleText(content.text).Split('\n'))
            {
                count++;
                if (!wordWrap) continue;
                float x = 0f;
                foreach (char c in line)
                {
                    float w = CharWidth(c);
                    // Wrapping here starts a new line at whichever character would overflow the
                    // width, not at spaces as Unity's word wrap does. Line counts, and so heights,
                    // can therefore differ from Unity's.
                    if (x > 0f && x + w > room) { count++; x = 0f; }
                    x += w;
                }
            }
            return count * LineHeight + padding.vertical;
        }

        // The text as shown: without rich-text tags when the style reads them.
        internal string VisibleText(string text)
        {
            if (text == null) return string.Empty;
            return richText ? richTags.Replace(text, string.Empty) : text;
        }

        float Size { get { return fontSize > 0 ? fontSize : 14; } }
        float LineHeight { get { return Size * 1.2f; } }
        float CharWidth(char c) { return c >= '\u2e80' ? Size : Size * 0.6f; }

        float TextWidth(string line)
        {
            float w = 0f;
            foreach (char c in line) w += CharWidth(c);
            return w;
        }

        static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }
        static RectOffset Copy(RectOffset r) { return new RectOffset(r.left, r.right, r.top, r.bottom); }
    }
}
