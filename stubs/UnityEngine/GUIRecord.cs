// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// The screen record of a frame and the input the host queues for the next frame.
    /// The host (player) calls Click/Press/Release/Type/Key/SetScreenSize before Host.Frame() and
    /// reads Entries or Print() after it. Rects are GUI coordinates: from the top-left corner, y down.
    /// </summary>
    public static class GUIRecord
    {
        /// <summary>One draw of the frame: kind is label, button, toggle, grid, toolbar, field, box,
        /// texture, window or group; Note is on/off, selected, focus and/or disabled.</summary>
        public class Entry
        {
            public string Kind { get; internal set; }
            public Rect Rect { get; internal set; }
            public string Text { get; internal set; }
            public string TextureName { get; internal set; }
            public string Note { get; internal set; }

            /// <summary>e.g. <c>button "Login" 300,200 120x40 img=Layout/btn</c>; a texture shows its name.</summary>
            public override string ToString()
            {
                string shown = Kind == "texture" ? TextureName : Text;
                string line = Kind + " \"" + (shown ?? string.Empty).Replace("\n", "\\n") + "\" " +
                    N(Rect.x) + "," + N(Rect.y) + " " + N(Rect.width) + "x" + N(Rect.height);
                if (Kind != "texture" && !string.IsNullOrEmpty(TextureName)) line += " img=" + TextureName;
                if (Note != null) line += " " + Note;
                return line;
            }

            static string N(float v) { return Math.Round(v).ToString(CultureInfo.InvariantCulture); }
        }

        internal enum QueuedKind { Click, Type, Key, Touch, Press, Release, Move }

        internal struct Queued
        {
            public QueuedKind kind;
            public float x, y;
            public string text;
            public KeyCode key;
            public TouchPhase phase;
        }

        static readonly List<Queued> queue = new List<Queued>();
        static List<Queued> frameInput = new List<Queued>();
        static int inputFrame = -1;
        static List<Entry> building = new List<Entry>();
        static List<Entry> last = new List<Entry>();
        static Vector2 mouse;
        static Vector2? finger;     // where the held press is

        /// <summary>Queues a click (press and release of the left button) at a GUI point.</summary>
        public static void Click(float x, float y)
        {
            queue.Add(new Queued { kind = QueuedKind.Click, x = x, y = y });
        }

        /// <summary>Queues a click at the centre of the last frame's entry with that text or texture
        /// name (or last part of the texture path), the one a user sees first: a control is preferred,
        /// then one that a click at its centre reaches, then the one drawn first. False if there is none.</summary>
        public static bool Click(string captionOrTexture)
        {
            Entry found = null;
            int best = -1;
            for (int i = 0; i < last.Count; i++)
            {
                Entry e = last[i];
                bool match = e.Text == captionOrTexture || e.TextureName != null &&
                    (e.TextureName == captionOrTexture || e.TextureName.EndsWith("/" + captionOrTexture, StringComparison.Ordinal));
                if (!match) continue;
                int rank = (IsControl(e) ? 2 : 0) + (Reaches(i) ? 1 : 0);
                if (rank > best) { found = e; best = rank; }
            }
            if (found == null) return false;
            Click(found.Rect.x + found.Rect.width / 2f, found.Rect.y + found.Rect.height / 2f);
            return true;
        }

        /// <summary>Queues a press of the left button at a GUI point that stays held in the frames after
        /// it, until Release: a drag.</summary>
        public static void Press(float x, float y)
        {
            queue.Add(new Queued { kind = QueuedKind.Press, x = x, y = y });
        }

        /// <summary>Queues the release of the held left button at a GUI point (where the drag ends): away
        /// from the press, the finger moves there in the next frame (TouchPhase.Moved, a MouseDrag) and
        /// is lifted in the frame after.</summary>
        public static void Release(float x, float y)
        {
            queue.Add(new Queued { kind = QueuedKind.Release, x = x, y = y });
        }

        /// <summary>Queues a tap of one finger at a GUI point: the touch begins in the next frame and
        /// ends there in the frame after. A tap is a touch (and, as on a phone, mouse button 0), no GUI event.</summary>
        public static void Tap(float x, float y)
        {
            queue.Add(new Queued { kind = QueuedKind.Touch, x = x, y = y, phase = TouchPhase.Began });
        }

        /// <summary>Queues a tap at the centre of the last frame's entry that Click(caption) would
        /// click; false if there is none.</summary>
        public static bool Tap(string captionOrTexture)
        {
            int count = queue.Count;
            if (!Click(captionOrTexture)) return false;
            Queued click = queue[count];
            queue[count] = new Queued { kind = QueuedKind.Touch, x = click.x, y = click.y, phase = TouchPhase.Began };
            return true;
        }

        /// <summary>Queues typed text: it fills the open TouchScreenKeyboard and marks it done, else it
        /// is added to the text field last pressed (or whose rect holds that press).</summary>
        public static void Type(string text)
        {
            queue.Add(new Queued { kind = QueuedKind.Type, text = text });
        }

        /// <summary>Queues a press and release of a key named as in KeyCode (e.g. Return, Escape,
        /// Backspace, A, Alpha1); false if there is no such key.</summary>
        public static bool Key(string keyName)
        {
            KeyCode key;
            if (!Enum.TryParse(keyName, true, out key)) return false;
            queue.Add(new Queued { kind = QueuedKind.Key, key = key });
            return true;
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>The last frame's draws, back to front.</summary>
        public static IReadOnlyList<Entry> Entries { get { return last; } }

        /// <summary>The last frame's draws, one line each.</summary>
        public static string Print() { return string.Join("\n", last); }

        /// <summary>Called by Host.Frame before the OnGUI passes: returns the events to run OnGUI for,
        /// a Layout event before each as in Unity, ending with Repaint.</summary>
        public static List<Event> BeginFrame()
        {
            building = new List<Entry>();
            List<Event> events = new List<Event>();
            foreach (Queued q in FrameInput())
            {
                if (q.kind == QueuedKind.Click)
                {
                    mouse = new Vector2(q.x, q.y);
                    AddEvent(events, EventType.MouseDown);
                    AddEvent(events, EventType.MouseUp);
                }
                else if (q.kind == QueuedKind.Press || q.kind == QueuedKind.Release || q.kind == QueuedKind.Move)
                {
                    mouse = new Vector2(q.x, q.y);
                    AddEvent(events, q.kind == QueuedKind.Press ? EventType.MouseDown : q.kind == QueuedKind.Move ? EventType.MouseDrag : EventType.MouseUp);
                }
                else if (q.kind == QueuedKind.Key)
                {
                    AddEvent(events, EventType.KeyDown).keyCode = q.key;
                    AddEvent(events, EventType.KeyUp).keyCode = q.key;
                }
                else if (q.kind == QueuedKind.Type && q.text.Length > 0)
                {
                    Event e = AddEvent(events, EventType.KeyDown);
                    e.typed = q.text;
                    e.character = q.text[0];
                }
            }
            AddEvent(events, EventType.Repaint);
            return events;
        }

        /// <summary>Called by Host.Frame after the OnGUI passes.</summary>
        public static void EndFrame()
        {
            SetCurrent(null);
            GUI.EndFrame();
            last = building;
        }

        // The input queued for this frame, taken at the frame's first look (Input reads it in Update).
        internal static List<Queued> FrameInput()
        {
            if (inputFrame != Time.frameCount)
            {
                inputFrame = Time.frameCount;
                frameInput = new List<Queued>(queue);
                queue.Clear();
                for (int i = 0; i < frameInput.Count; i++)
                {
                    Queued q = frameInput[i];
                    if (q.kind == QueuedKind.Touch && q.phase == TouchPhase.Began)
                        queue.Add(new Queued { kind = QueuedKind.Touch, x = q.x, y = q.y, phase = TouchPhase.Ended });
                    else if (q.kind == QueuedKind.Press) finger = new Vector2(q.x, q.y);
                    else if (q.kind == QueuedKind.Release && finger.HasValue && (finger.Value.x != q.x || finger.Value.y != q.y))
                    {
                        // As a finger does, it moves to where it is lifted before it is lifted there.
                        finger = new Vector2(q.x, q.y);
                        frameInput[i] = new Queued { kind = QueuedKind.Move, x = q.x, y = q.y };
                        queue.Add(q);
                    }
                    else if (q.kind == QueuedKind.Release) finger = null;
                }
                Input.SetFrame(frameInput);
            }
            return frameInput;
        }

        // Event.current's setter: ends the pass of the old event and starts the new one's.
        internal static void SetCurrent(Event e)
        {
            Event previous = Event.s_Current;
            if (e == previous) return;
            if (previous != null) GUI.EndPass(previous);
            Event.s_Current = e;
            if (e == null) return;
            if (e.typed != null && TouchScreenKeyboard.Take(e.typed)) e.Use();
            GUI.StartPass(e);
        }

        internal static void Add(string kind, Rect rect, string text, string textureName, string note)
        {
            building.Add(new Entry { Kind = kind, Rect = rect, Text = text, TextureName = textureName, Note = note });
        }

        static Event AddEvent(List<Event> events, EventType type)
        {
            events.Add(new Event { type = EventType.Layout, screenPosition = mouse });
            Event e = new Event { type = type, screenPosition = mouse };
            events.Add(e);
            return e;
        }

        /// <summary>Whether a click at the centre of the last frame's entry i (in Entries) reaches it: it
        /// is not disabled, no live control drawn before it in its pass or window holds that point (the
        /// first takes the press), nor a window drawn after it (windows take input first, the front one
        /// first).</summary>
        public static bool Reaches(int i)
        {
            Vector2 c = last[i].Rect.center;
            if (Disabled(last[i])) return false;
            for (int j = last.FindLastIndex(i, e => e.Kind == "window") + 1; j < i; j++)
                if (IsControl(last[j]) && !Disabled(last[j]) && last[j].Rect.Contains(c)) return false;
            for (int j = i + 1; j < last.Count; j++)
                if (last[j].Kind == "window" && last[j].Rect.Contains(c)) return false;
            return true;
        }

        public static bool Disabled(Entry e) { return e.Note != null && e.Note.Contains("disabled"); }

        /// <summary>Whether the entry is a control: a button, toggle, grid or toolbar cell, or field.</summary>
        public static bool IsControl(Entry e)
        {
            return e.Kind == "button" || e.Kind == "toggle" || e.Kind == "grid" || e.Kind == "toolbar" || e.Kind == "field";
        }
    }
}
