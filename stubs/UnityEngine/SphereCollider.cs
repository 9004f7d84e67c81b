// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents { get { return new Vector3(radius, radius, radius); } }
    }
}
