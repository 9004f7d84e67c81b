// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }
}
