// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The state of the frame comes from the input the host queued for it (GUIRecord). A click is a
    // press and release of mouse button 0 in that frame, a key press likewise; a tap is a touch that
    // begins in one frame and ends in the next; a press holds button 0 down from its frame until the
    // frame of the release, with the finger of a phone on it (a touch that begins, stays, ends there);
    // a release away from the finger first moves it there (GUIRecord.FrameInput): a touch that moves.
    // A tap's touch is also mouse button 0, as with Unity's simulateMouseWithTouches.
    // mousePosition has y up and stays at the last click, press, move or release.
    public static class Input
    {
        static readonly bool[] pressed = new bool[3];
        internal static bool held;  // button 0 and the finger down, from a press until its release
        static bool down, up;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 mouse;
        static readonly List<Touch> touches = new List<Touch>();

        internal static void SetFrame(List<GUIRecord.Queued> input)
        {
            Array.Clear(pressed, 0, pressed.Length);
            keys.Clear();
            touches.Clear();
            pressed[0] = held;
            down = up = false;
            bool moved = false;
            foreach (GUIRecord.Queued q in input)
            {
                if (q.kind == GUIRecord.QueuedKind.Click)
                {
                    pressed[0] = down = up = true;
                    mouse = new Vector3(q.x, Screen.height - q.y, 0f);
                }
                else if (q.kind == GUIRecord.QueuedKind.Press || q.kind == GUIRecord.QueuedKind.Release)
                {
                    held = pressed[0] = down = q.kind == GUIRecord.QueuedKind.Press;
                    up = !held;
                    mouse = new Vector3(q.x, Screen.height - q.y, 0f);
                    touches.Add(new Touch { fingerId = touches.Count, position = mouse, phase = held ? TouchPhase.Began : TouchPhase.Ended });
                }
                else if (q.kind == GUIRecord.QueuedKind.Move)
                {
                    Vector3 from = mouse;
                    mouse = new Vector3(q.x, Screen.height - q.y, 0f);
                    touches.Add(new Touch { fingerId = touches.Count, position = mouse, deltaPosition = mouse - from, phase = TouchPhase.Moved });
                    moved = true;
                }
                else if (q.kind == GUIRecord.QueuedKind.Key) keys.Add(q.key);
                else if (q.kind == GUIRecord.QueuedKind.Touch)
                {
                    // As Unity's Input.simulateMouseWithTouches (on by default), the finger is also
                    // mouse button 0: down where the touch begins, up where it ends.
                    mouse = new Vector3(q.x, Screen.height - q.y, 0f);
                    touches.Add(new Touch { fingerId = touches.Count, position = mouse, phase = q.phase });
                    if (q.phase == TouchPhase.Began) pressed[0] = down = true;
                    else up = true;
                }
            }
            if (held && !down && !moved) touches.Add(new Touch { fingerId = touches.Count, position = mouse, phase = TouchPhase.Stationary });
        }

        public static Vector3 mousePosition { get { GUIRecord.FrameInput(); return mouse; } }

        public static bool GetMouseButton(int button) { GUIRecord.FrameInput(); return button >= 0 && button < 3 && pressed[button]; }
        public static bool GetMouseButtonDown(int button) { GUIRecord.FrameInput(); return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { GUIRecord.FrameInput(); return button == 0 && up; }

        public static bool GetKey(KeyCode key)
        {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2) return GetMouseButton(key - KeyCode.Mouse0);
            GUIRecord.FrameInput();
            return keys.Contains(key);
        }
        public static bool GetKeyDown(KeyCode key) { return GetKey(key); }
        public static bool GetKeyUp(KeyCode key) { return GetKey(key); }

        public static float GetAxis(string axisName) { return 0f; }

        public static int touchCount { get { GUIRecord.FrameInput(); return touches.Count; } }
        public static Touch GetTouch(int index)
        {
            GUIRecord.FrameInput();
            if (index < 0 || index >= touches.Count) throw new ArgumentException("Index out of bounds.");
            return touches[index];
        }
    }
}
