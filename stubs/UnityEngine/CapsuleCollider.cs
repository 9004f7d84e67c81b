// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>Axis of the capsule: 0 x, 1 y, 2 z.</summary>
        public int direction { get; set; } = 1;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents
        {
            get
            {
                float h = Mathf.Max(height * 0.5f, radius);
                return new Vector3(direction == 0 ? h : radius, direction == 1 ? h : radius, direction == 2 ? h : radius);
            }
        }
    }
}
