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

    /// <summary>An upright capsule that moves without touching anything.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public CollisionFlags collisionFlags { get; private set; }

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents { get { return new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius); } }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            collisionFlags = CollisionFlags.None;
            return collisionFlags;
        }
    }
}
