// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The state of the frame comes from the input the host queued for it (GUIRecord). A click is a
    // press and release of mouse button 0 in that frame, a key press likewise; there are no touches,
    // so the game takes its mouse path. mousePosition has y up and stays at the last click.
    public static class Input
    {
        static readonly bool[] pressed = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 mouse;

        internal static void SetFrame(List<GUIRecord.Queued> input)
        {
            Array.Clear(pressed, 0, pressed.Length);
            keys.Clear();
            foreach (GUIRecord.Queued q in input)
            {
                if (q.kind == GUIRecord.QueuedKind.Click)
                {
                    pressed[0] = true;
                    mouse = new Vector3(q.x, Screen.height - q.y, 0f);
                }
                else if (q.kind == GUIRecord.QueuedKind.Key) keys.Add(q.key);
            }
        }

        public static Vector3 mousePosition { get { GUIRecord.FrameInput(); return mouse; } }

        public static bool GetMouseButton(int button) { GUIRecord.FrameInput(); return button >= 0 && button < 3 && pressed[button]; }
        public static bool GetMouseButtonDown(int button) { return GetMouseButton(button); }
        public static bool GetMouseButtonUp(int button) { return GetMouseButton(button); }

        public static bool GetKey(KeyCode key)
        {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2) return GetMouseButton(key - KeyCode.Mouse0);
            GUIRecord.FrameInput();
            return keys.Contains(key);
        }
        public static bool GetKeyDown(KeyCode key) { return GetKey(key); }
        public static bool GetKeyUp(KeyCode key) { return GetKey(key); }

        public static float GetAxis(string axisName) { return 0f; }

        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
    }
}
