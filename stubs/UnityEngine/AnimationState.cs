// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // One clip of an Animation. While enabled its time runs with Time.time from when it was started.
    public sealed class AnimationState
    {
        internal Animation animation;
        internal bool enabled;
        internal float m_StartTime;

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }

        internal float time { get { return enabled ? (Time.time - m_StartTime) * speed : 0f; } }

        // A clip that does not loop or clamp forever stops at its end.
        internal bool HasEnded()
        {
            WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : animation.wrapMode;
            if (mode == WrapMode.Loop || mode == WrapMode.ClampForever) return false;
            return time >= length;
        }

        internal AnimationState CopyFor(Animation owner)
        {
            AnimationState s = (AnimationState)MemberwiseClone();
            s.animation = owner;
            return s;
        }

        public static implicit operator bool(AnimationState state) { return state != null; }
    }
}
