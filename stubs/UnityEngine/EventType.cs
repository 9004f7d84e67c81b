// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        Repaint = 7,
        Layout = 8,
        Used = 12,
        repaint = 7
    }
}
