// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        ClampForever = 8
    }
}
