// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        IPhonePlayer = 8,
        Android = 11
    }
}
