// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public class NavMeshObstacle : Behaviour
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
    }
}
