// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
