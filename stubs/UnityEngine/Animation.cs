// Stand-in for the Unity engine: only the members the game calls (see README).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // The legacy Animation component: which clips it holds and which of them play. Nothing is posed
    // or blended; a clip that neither loops nor clamps forever stops once its length has passed.
    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> m_States = new List<AnimationState>();
        List<string> m_Queued = new List<string>();
        WrapMode m_WrapMode;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;

        // Sets the wrap mode of every state held.
        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set
            {
                m_WrapMode = value;
                foreach (AnimationState s in States) s.wrapMode = value;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in States)
                    if (s.name == name) return s;
                return null;
            }
        }

        public bool isPlaying
        {
            get
            {
                Refresh();
                foreach (AnimationState s in m_States)
                    if (s.enabled) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            Refresh();
            AnimationState s = this[name];
            return s != null && s.enabled;
        }

        public int GetClipCount() { return States.Count; }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = this[newName];
            if (s == null)
            {
                s = new AnimationState { animation = this, name = newName };
                States.Add(s);
            }
            s.clip = clip;
            s.wrapMode = clip.wrapMode;
        }

        // Plays the state of the default clip.
        public bool Play()
        {
            foreach (AnimationState s in States)
                if (s.clip == clip && clip != null) return Play(s.name);
            return false;
        }

        // Stops the other states of its layer; a state already playing is not rewound.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in m_States)
                if (s != state && s.layer == state.layer) s.enabled = false;
            if (!state.enabled)
            {
                state.enabled = true;
                state.m_StartTime = Time.time;
            }
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }

        // Plays once nothing else plays.
        public void PlayQueued(string animation)
        {
            m_Queued.Add(animation);
            Refresh();
        }

        public void Stop()
        {
            foreach (AnimationState s in States) s.enabled = false;
            m_Queued.Clear();
        }

        public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

        List<AnimationState> States
        {
            get
            {
                // A copy made by Instantiate still holds the original's states: it takes its own.
                if (m_States.Count > 0 && m_States[0].animation != this)
                {
                    List<AnimationState> own = new List<AnimationState>();
                    foreach (AnimationState s in m_States) own.Add(s.CopyFor(this));
                    m_States = own;
                }
                return m_States;
            }
        }

        // Ends the states that have run out and starts the next queued clip when nothing plays.
        void Refresh()
        {
            bool playing = false;
            foreach (AnimationState s in States)
            {
                if (s.enabled && s.HasEnded()) s.enabled = false;
                playing |= s.enabled;
            }
            if (!playing && m_Queued.Count > 0)
            {
                string next = m_Queued[0];
                m_Queued.RemoveAt(0);
                Play(next);
            }
        }
    }
}
