// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A clip's length is the time of the last key of its curves (0 for a clip with none).
    public sealed class AnimationClip : Object
    {
        internal readonly List<AnimationCurve> m_Curves = new List<AnimationCurve>();
        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public WrapMode wrapMode { get; set; }

        public float length
        {
            get
            {
                float end = 0f;
                foreach (AnimationCurve c in m_Curves)
                    if (c.m_Keys.Count > 0) end = Math.Max(end, c.m_Keys[c.m_Keys.Count - 1].time);
                return end;
            }
        }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            m_Curves.Add(curve);
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
        }
    }
}
