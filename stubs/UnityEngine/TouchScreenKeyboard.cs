// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // The on-screen keyboard: the host's typed text fills the open one and marks it done.
    public class TouchScreenKeyboard
    {
        static TouchScreenKeyboard open;
        bool m_Active;

        TouchScreenKeyboard(string text)
        {
            this.text = text;
            active = true;
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            return new TouchScreenKeyboard(text);
        }

        public string text { get; set; }
        public bool done { get; private set; }

        public bool active
        {
            get { return m_Active; }
            set
            {
                m_Active = value;
                if (value)
                {
                    done = false;
                    open = this;
                }
                else if (open == this) open = null;
            }
        }

        // Typed text goes to the open keyboard, if there is one; false if none takes it.
        internal static bool Take(string typed)
        {
            TouchScreenKeyboard k = open;
            if (k == null) return false;
            k.text += typed;
            k.active = false;
            k.done = true;
            return true;
        }
    }
}
