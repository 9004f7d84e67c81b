// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A draw of the Repaint pass goes into the frame's record (GUIRecord) with its screen rect: moved by
    // groups, scroll views and windows and clipped to them, then put through GUI.matrix. Controls answer
    // input as Unity's do: a press in a control makes it the hot control and is used up; it stays the
    // hot control while the button is held, and the release then completes the click if it falls in
    // the control. Windows run after the rest of a Layout or Repaint pass, back to front; an input
    // event goes to the windows first, front to back, and one that falls in a window is used up
    // there. A press brings its window to the front.
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        class Clip
        {
            public float ox, oy;    // where the local origin is, before the matrix
            public Rect rect;       // what shows, in the same space
            public float layoutY;   // GUILayout's next row
        }

        class Win
        {
            public int id, seq;
            public Rect rect;
            public Matrix4x4 matrix;
            public Color color;
            public bool enabled;
            public WindowFunction func;
            public GUIContent title;
            public GUIStyle style;
        }

        static readonly List<Clip> clips = new List<Clip>();
        static (int, int) container;            // (0, 0) outside windows, (1, id) in window id
        static int counter;                     // controls so far in the container
        static (int, int, int) hot;             // the control a press went to, until the release
        static Vector2? focus;                  // the screen point of the last press on a text field
        static List<Win> passWindows = new List<Win>();
        static List<Win> layoutWindows = new List<Win>();
        static readonly List<int> order = new List<int>();          // window ids, back to front
        static readonly HashSet<int> called = new HashSet<int>();   // window ids of this frame
        static GUISkin s_Skin;

        static GUI() { Reset(); }

        public static GUISkin skin { get { return s_Skin ?? (s_Skin = new GUISkin()); } set { s_Skin = value; } }
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void Label(Rect position, string text) { DoLabel("label", position, new GUIContent(text), skin.label); }
        public static void Label(Rect position, Texture image) { DoLabel("label", position, new GUIContent(image), skin.label); }
        public static void Label(Rect position, GUIContent content) { DoLabel("label", position, content, skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { DoLabel("label", position, new GUIContent(text), style); }
        public static void Label(Rect position, Texture image, GUIStyle style) { DoLabel("label", position, new GUIContent(image), style); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { DoLabel("label", position, content, style); }

        public static void Box(Rect position, string text)
        {
            Rect screen;
            if (Repainting && ToScreen(position, out screen)) Record("box", screen, text, skin.box.normal.background, skin.box, null);
        }

        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0f); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }
        /// <summary>
        /// The scaleMode, alphaBlend and imageAspect arguments are ignored in this stub: only the
        /// texture's name and the clipped rect are recorded. Unity uses scaleMode and imageAspect
        /// to fit the image in the rect.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            Rect screen;
            if (image != null && Repainting && ToScreen(position, out screen)) Record("texture", screen, null, image, null, null);
        }

        public static bool Button(Rect position, string text) { return DoButton(position, new GUIContent(text), skin.button); }
        public static bool Button(Rect position, Texture image) { return DoButton(position, new GUIContent(image), skin.button); }
        public static bool Button(Rect position, GUIContent content) { return DoButton(position, content, skin.button); }
        public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(position, new GUIContent(text), style); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return DoButton(position, new GUIContent(image), style); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return DoButton(position, content, style); }

        // Also true in each Repaint while the press that went to it is held in it (GUIRecord.Press).
        public static bool RepeatButton(Rect position, string text, GUIStyle style)
        {
            Rect screen;
            return DoButton(position, new GUIContent(text), style) || Event.current != null && Event.current.type == EventType.Repaint &&
                hot == (container.Item1, container.Item2, counter) && ToScreen(position, out screen) && screen.Contains(Event.current.screenPosition);
        }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            var id = NextId();
            Rect screen;
            bool shown = ToScreen(position, out screen);
            if (shown && Repainting) Record("toggle", screen, text, (value ? style.onNormal : style.normal).background, style, value ? "on" : "off");
            return Click(id, shown, screen) ? !value : value;
        }

        public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style) { return DoGrid("toolbar", position, selected, Contents(texts), texts.Length, style); }
        public static int Toolbar(Rect position, int selected, GUIContent[] contents, GUIStyle style) { return DoGrid("toolbar", position, selected, contents, contents.Length, style); }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) { return DoGrid("grid", position, selected, Contents(texts), xCount, style); }
        public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style) { return DoGrid("grid", position, selected, contents, xCount, style); }

        // A press on the field gives it the typed text (GUIRecord.Type) until a press on another field.
        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
        {
            NextId();
            Event e = Event.current;
            Rect screen;
            bool shown = ToScreen(position, out screen);
            bool focused = shown && focus.HasValue && screen.Contains(focus.Value);
            if (e != null && shown && enabled)
            {
                if (e.type == EventType.MouseDown && screen.Contains(e.screenPosition))
                {
                    focus = e.screenPosition;
                    focused = true;
                    e.Use();
                }
                else if (e.type == EventType.KeyDown && focused)
                {
                    if (e.typed != null)
                    {
                        text += e.typed;
                        e.Use();
                    }
                    else if (e.keyCode == KeyCode.Backspace && text.Length > 0)
                    {
                        text = text.Substring(0, text.Length - 1);
                        e.Use();
                    }
                }
            }
            if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
            if (shown && Repainting) Record("field", screen, text, style.normal.background, style, focused ? "focus" : null);
            return text;
        }

        public static void BeginGroup(Rect position) { BeginGroup(position, string.Empty, GUIStyle.none); }
        public static void BeginGroup(Rect position, string text) { BeginGroup(position, text, GUIStyle.none); }

        /// <summary>
        /// This overload is internal in this stub, whereas Unity's GUI.BeginGroup(Rect, string,
        /// GUIStyle) is public.
        /// </summary>
        internal static void BeginGroup(Rect position, string text, GUIStyle style)
        {
            DoLabel("group", position, new GUIContent(text), style);
            Clip c = Top;
            Push(position.x + c.ox, position.y + c.oy, new Rect(position.x + c.ox, position.y + c.oy, position.width, position.height));
        }

        public static void EndGroup() { Pop(); }

        // The scroll position is kept within the view; it changes only through the caller.
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            scrollPosition.x = Math.Max(0f, Math.Min(scrollPosition.x, viewRect.width - position.width));
            scrollPosition.y = Math.Max(0f, Math.Min(scrollPosition.y, viewRect.height - position.height));
            Clip c = Top;
            Push(position.x + c.ox - scrollPosition.x - viewRect.x, position.y + c.oy - scrollPosition.y - viewRect.y,
                new Rect(position.x + c.ox, position.y + c.oy, position.width, position.height));
            return scrollPosition;
        }

        public static void EndScrollView() { Pop(); }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return DoWindow(id, clientRect, func, new GUIContent(text), skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return DoWindow(id, clientRect, func, new GUIContent(text), style); }

        public static void BringWindowToFront(int windowID)
        {
            order.Remove(windowID);
            order.Add(windowID);
        }

        // ---- passes (GUIRecord sets Event.current, which starts and ends them)

        internal static void StartPass(Event e)
        {
            Reset();
            passWindows = new List<Win>();
            if (e.type == EventType.Layout || e.type == EventType.Repaint) return;
            bool mouse = e.type == EventType.MouseDown || e.type == EventType.MouseUp || e.type == EventType.MouseDrag;
            if (e.type == EventType.MouseDown)
                foreach (Win w in Sorted(layoutWindows).AsEnumerable().Reverse())
                    if (Shows(w, e.screenPosition)) { BringWindowToFront(w.id); break; }
            foreach (Win w in Sorted(layoutWindows).AsEnumerable().Reverse())
            {
                if (e.type == EventType.Used) break;
                Run(w, e);
                if (mouse && e.type != EventType.Used && Shows(w, e.screenPosition)) e.Use();
            }
            Reset();
        }

        internal static void EndPass(Event e)
        {
            if (e.type != EventType.Layout && e.type != EventType.Repaint) return;
            int before = passWindows.Count;
            foreach (Win w in Sorted(passWindows)) Run(w, e);
            for (int i = before; i < passWindows.Count; i++) Run(passWindows[i], e);
            if (e.type == EventType.Layout) layoutWindows = passWindows;
        }

        internal static void EndFrame()
        {
            if (!Input.held) hot = default;
            order.RemoveAll(id => !called.Contains(id));
            called.Clear();
        }

        internal static Vector2 ToLocal(Vector2 screenPoint) { return new Vector2(screenPoint.x - Top.ox, screenPoint.y - Top.oy); }
        internal static Vector2 Unclip(Vector2 localPoint) { return new Vector2(localPoint.x + Top.ox, localPoint.y + Top.oy); }

        // GUILayout's rows: the next one, of that size, in the current group.
        internal static Rect LayoutRow(float width, float height)
        {
            Rect r = new Rect(0f, Top.layoutY, width, height);
            Top.layoutY += height;
            return r;
        }

        // ---- workings

        static Clip Top { get { return clips[clips.Count - 1]; } }

        static bool Repainting
        {
            get { return Event.current != null && Event.current.type == EventType.Repaint && color.a > 0f; }
        }

        static void Reset()
        {
            clips.Clear();
            clips.Add(new Clip { rect = new Rect(0f, 0f, Screen.width, Screen.height) });
            container = (0, 0);
            counter = 0;
            matrix = Matrix4x4.identity;
            color = Color.white;
            enabled = true;
        }

        static void Push(float ox, float oy, Rect rect)
        {
            Rect c = Top.rect;
            float x0 = Math.Max(c.x, rect.x), y0 = Math.Max(c.y, rect.y);
            float x1 = Math.Min(c.x + c.width, rect.x + rect.width), y1 = Math.Min(c.y + c.height, rect.y + rect.height);
            clips.Add(new Clip { ox = ox, oy = oy, rect = new Rect(x0, y0, Math.Max(0f, x1 - x0), Math.Max(0f, y1 - y0)) });
        }

        static void Pop() { if (clips.Count > 1) clips.RemoveAt(clips.Count - 1); }

        static (int, int, int) NextId() { return (container.Item1, container.Item2, ++counter); }

        static GUIContent[] Contents(string[] texts) { return texts.Select(t => new GUIContent(t)).ToArray(); }

        // The screen rect of a rect in the current group; false when nothing of it shows.
        static bool ToScreen(Rect r, out Rect screen)
        {
            Clip c = Top;
            return Map(new Rect(r.x + c.ox, r.y + c.oy, r.width, r.height), c.rect, matrix, out screen);
        }

        static bool Map(Rect r, Rect clip, Matrix4x4 m, out Rect screen)
        {
            screen = new Rect();
            float x0 = Math.Max(r.x, clip.x), y0 = Math.Max(r.y, clip.y);
            float x1 = Math.Min(r.x + r.width, clip.x + clip.width), y1 = Math.Min(r.y + r.height, clip.y + clip.height);
            if (x1 < x0 || y1 < y0 || x1 == x0 && r.width > 0f || y1 == y0 && r.height > 0f) return false;
            Vector3[] p = { m.MultiplyPoint3x4(new Vector3(x0, y0, 0f)), m.MultiplyPoint3x4(new Vector3(x1, y0, 0f)),
                            m.MultiplyPoint3x4(new Vector3(x0, y1, 0f)), m.MultiplyPoint3x4(new Vector3(x1, y1, 0f)) };
            float minX = p.Min(v => v.x), minY = p.Min(v => v.y);
            screen = new Rect(minX, minY, p.Max(v => v.x) - minX, p.Max(v => v.y) - minY);
            return true;
        }

        static void Record(string kind, Rect screen, string text, Texture image, GUIStyle style, string note)
        {
            if (!enabled) note = note == null ? "disabled" : note + " disabled";
            GUIRecord.Add(kind, screen, style != null ? style.VisibleText(text) : text ?? string.Empty, image != null ? image.name : null, note);
        }

        // Press then release on the control.
        static bool Click((int, int, int) id, bool shown, Rect screen)
        {
            Event e = Event.current;
            if (e == null) return false;
            if (e.type == EventType.MouseDown && enabled && shown && screen.Contains(e.screenPosition))
            {
                hot = id;
                e.Use();
            }
            else if (e.type == EventType.MouseUp && hot == id)
            {
                hot = default;
                e.Use();
                return shown && screen.Contains(e.screenPosition);
            }
            return false;
        }

        static void DoLabel(string kind, Rect position, GUIContent content, GUIStyle style)
        {
            Texture image = content.image ?? style.normal.background;
            Rect screen;
            if ((!string.IsNullOrEmpty(content.text) || image != null) && Repainting && ToScreen(position, out screen))
                Record(kind, screen, content.text, image, style, null);
        }

        static bool DoButton(Rect position, GUIContent content, GUIStyle style)
        {
            var id = NextId();
            Rect screen;
            bool shown = ToScreen(position, out screen);
            if (shown && Repainting) Record("button", screen, content.text, content.image ?? style.normal.background, style, null);
            return Click(id, shown, screen);
        }

        // Cells of xCount columns, spaced by the style's margins; a click returns the cell's index.
        static int DoGrid(string kind, Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
        {
            var id = NextId();
            Event e = Event.current;
            int count = contents.Length;
            if (count == 0 || xCount <= 0) return selected;
            int rows = (count + xCount - 1) / xCount;
            float hs = Math.Max(style.margin.left, style.margin.right), vs = Math.Max(style.margin.top, style.margin.bottom);
            float w = style.fixedWidth != 0f ? style.fixedWidth : (position.width - hs * (xCount - 1)) / xCount;
            float h = style.fixedHeight != 0f ? style.fixedHeight : (position.height - vs * (rows - 1)) / rows;
            int hit = -1;
            for (int i = 0; i < count; i++)
            {
                Rect screen;
                if (!ToScreen(new Rect(position.x + i % xCount * (w + hs), position.y + i / xCount * (h + vs), w, h), out screen)) continue;
                if (Repainting) Record(kind, screen, contents[i].text, contents[i].image ?? (i == selected ? style.onNormal : style.normal).background, style, i == selected ? "selected" : null);
                if (e != null && screen.Contains(e.screenPosition)) hit = i;
            }
            if (e == null) return selected;
            if (e.type == EventType.MouseDown && enabled && hit >= 0)
            {
                hot = id;
                e.Use();
            }
            else if (e.type == EventType.MouseUp && hot == id)
            {
                hot = default;
                e.Use();
                if (hit >= 0) return hit;
            }
            return selected;
        }

        static Rect DoWindow(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style)
        {
            Clip c = Top;
            if (!order.Contains(id)) order.Add(id);
            called.Add(id);
            passWindows.Add(new Win
            {
                id = id, seq = passWindows.Count, func = func, title = title, style = style, matrix = matrix, color = color, enabled = enabled,
                rect = new Rect(clientRect.x + c.ox, clientRect.y + c.oy, clientRect.width, clientRect.height)
            });
            return clientRect;
        }

        static List<Win> Sorted(List<Win> windows)
        {
            return windows.OrderBy(w => order.IndexOf(w.id)).ThenBy(w => w.seq).ToList();
        }

        static bool Shows(Win w, Vector2 point)
        {
            Rect screen;
            return Map(w.rect, new Rect(0f, 0f, Screen.width, Screen.height), w.matrix, out screen) && screen.Contains(point);
        }

        // A window's frame and title, then its function inside it, with the state of its GUI.Window call.
        static void Run(Win w, Event e)
        {
            List<Clip> savedClips = new List<Clip>(clips);
            var savedContainer = container;
            int savedCounter = counter;
            Matrix4x4 savedMatrix = matrix;
            Color savedColor = color;
            bool savedEnabled = enabled;
            clips.Clear();
            clips.Add(new Clip { rect = new Rect(0f, 0f, Screen.width, Screen.height) });
            matrix = w.matrix;
            color = w.color;
            enabled = w.enabled;
            Rect screen;
            if (Repainting && ToScreen(w.rect, out screen)) Record("window", screen, w.title.text, w.style.normal.background, w.style, null);
            Push(w.rect.x, w.rect.y, w.rect);
            container = (1, w.id);
            counter = 0;
            try
            {
                w.func(w.id);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            clips.Clear();
            clips.AddRange(savedClips);
            container = savedContainer;
            counter = savedCounter;
            matrix = savedMatrix;
            color = savedColor;
            enabled = savedEnabled;
        }
    }
}
