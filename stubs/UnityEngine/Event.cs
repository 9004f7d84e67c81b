// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public class Event
    {
        internal static Event s_Current;
        // The position in screen GUI coordinates (y down); mousePosition is it relative to the
        // current group, scroll view or window, as in Unity.
        internal Vector2 screenPosition;
        // The text of a host `type` command, carried by one KeyDown event.
        internal string typed;

        // Setting it starts the OnGUI pass of that event (GUIRecord).
        public static Event current
        {
            get { return s_Current; }
            set { GUIRecord.SetCurrent(value); }
        }

        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public int button { get; set; }
        public Vector2 mousePosition { get { return GUI.ToLocal(screenPosition); } }

        public void Use() { type = EventType.Used; }
    }
}
