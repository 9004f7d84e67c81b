// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    /// <summary>A shape with no physics behind it: its bounds are real, a ray never hits it.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalExtents { get { return Vector3.zero; } }

        /// <summary>World box around the shape, through the transform's position, rotation and scale.</summary>
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 c = LocalCenter, e = LocalExtents;
                Vector3 wc = t.TransformPoint(c);
                Vector3 ax = Abs(t.TransformPoint(c + new Vector3(e.x, 0f, 0f)) - wc);
                Vector3 ay = Abs(t.TransformPoint(c + new Vector3(0f, e.y, 0f)) - wc);
                Vector3 az = Abs(t.TransformPoint(c + new Vector3(0f, 0f, e.z)) - wc);
                Bounds b = new Bounds();
                b.center = wc;
                b.extents = ax + ay + az;
                return b;
            }
        }

        private static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
