// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    /// <summary>Axis-aligned box.</summary>
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }

        /// <summary>
        /// ClosestPoint is internal in this stub, whereas Unity's Bounds.ClosestPoint is public.
        /// </summary>
        internal Vector3 ClosestPoint(Vector3 p)
        {
            return new Vector3(Mathf.Clamp(p.x, center.x - extents.x, center.x + extents.x),
                               Mathf.Clamp(p.y, center.y - extents.y, center.y + extents.y),
                               Mathf.Clamp(p.z, center.z - extents.z, center.z + extents.z));
        }

        public float SqrDistance(Vector3 p) { return (ClosestPoint(p) - p).sqrMagnitude; }
    }
}
