// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    /// <summary>Every point counts as on the mesh.</summary>
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            return true;
        }
    }
}
