// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // Nothing is heard. While playing, the position in the clip runs with Time.time; a clip that does
    // not loop stops when the position passes its length.
    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_StartTime;   // Time.time when the position was m_Offset
        float m_Offset;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying { get { Position(); return m_Playing; } }

        public float time
        {
            get { return Position(); }
            set
            {
                m_Offset = value;
                m_StartTime = Time.time;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            m_Playing = true;
            m_Offset = 0f;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Offset = 0f;
        }

        float Position()
        {
            if (!m_Playing) return m_Offset;
            if (clip == null)
            {
                Stop();
                return 0f;
            }
            float t = m_Offset + (Time.time - m_StartTime);
            float length = clip.length;
            if (loop) return length > 0f ? t % length : 0f;
            if (t < length) return t;
            Stop();
            return 0f;
        }
    }
}
