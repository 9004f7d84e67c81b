// Stand-in for the Unity engine: only the members the game calls (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    // The keys, kept in time order.
    public sealed class AnimationCurve
    {
        internal readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            AnimationCurve curve = new AnimationCurve();
            curve.AddKey(timeStart, valueStart);
            curve.AddKey(timeEnd, valueEnd);
            return curve;
        }

        // The index of the new key, or -1 when a key already sits at that time.
        public int AddKey(float time, float value)
        {
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < time) i++;
            if (i < m_Keys.Count && m_Keys[i].time == time) return -1;
            m_Keys.Insert(i, new Keyframe(time, value));
            return i;
        }
    }
}
