// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
    }
}
