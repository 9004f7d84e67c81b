// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents { get { return size * 0.5f; } }
    }
}
