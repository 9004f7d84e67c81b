// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
