// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }
}
