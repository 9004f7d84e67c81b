// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4
    }
}
