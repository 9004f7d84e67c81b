// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    [System.Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        CollidedSides = 1,
        CollidedAbove = 2,
        CollidedBelow = 4
    }

    /// <summary>An upright capsule that moves without touching anything; it does enter triggers (Physics).</summary>
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public CollisionFlags collisionFlags { get; private set; }

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents { get { return new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius); } }

        // Whether the capsule overlaps the sphere or box collider given (other shapes are never met as triggers).
        internal bool Overlaps(Collider other)
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(center);
            float r = Scaled(t, center, radius, 0, 2);
            float half = Mathf.Max(Scaled(t, center, height * 0.5f, 1) - r, 0f);
            Vector3 a = c - t.up * half, b = c + t.up * half;
            if (other is SphereCollider)
            {
                SphereCollider s = (SphereCollider)other;
                Vector3 sc = s.transform.TransformPoint(s.center);
                return (ClosestOnSegment(a, b, sc) - sc).magnitude <= r + Scaled(s.transform, s.center, s.radius, 0, 1, 2);
            }
            if (other is BoxCollider)
            {
                // The distance from the box to a point of the segment is convex along it: its least is found by narrowing in thirds.
                BoxCollider box = (BoxCollider)other;
                float lo = 0f, hi = 1f;
                for (int i = 0; i < 40; i++)
                {
                    float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                    if (FromBox(box, a + (b - a) * m1) <= FromBox(box, a + (b - a) * m2)) hi = m2; else lo = m1;
                }
                return FromBox(box, a + (b - a) * lo) <= r;
            }
            return false;
        }

        // A length along the local axes given, through the transform's scale (the largest).
        static float Scaled(Transform t, Vector3 c, float length, params int[] axes)
        {
            Vector3 wc = t.TransformPoint(c);
            float max = 0f;
            foreach (int i in axes)
            {
                Vector3 axis = i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward;
                max = Mathf.Max(max, (t.TransformPoint(c + axis * length) - wc).magnitude);
            }
            return max;
        }

        static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float l = Vector3.Dot(ab, ab);
            return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        // Distance from the point to the (world, oriented) box.
        static float FromBox(BoxCollider box, Vector3 p)
        {
            Transform t = box.transform;
            Vector3 wc = t.TransformPoint(box.center), e = box.size * 0.5f, closest = wc;
            for (int i = 0; i < 3; i++)
            {
                Vector3 axis = i == 0 ? new Vector3(e.x, 0f, 0f) : i == 1 ? new Vector3(0f, e.y, 0f) : new Vector3(0f, 0f, e.z);
                Vector3 h = t.TransformPoint(box.center + axis) - wc;
                float l = h.magnitude;
                if (l > 1e-6f) closest = closest + h / l * Mathf.Clamp(Vector3.Dot(p - wc, h / l), -l, l);
            }
            return (p - closest).magnitude;
        }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            collisionFlags = CollisionFlags.None;
            return collisionFlags;
        }
    }
}
