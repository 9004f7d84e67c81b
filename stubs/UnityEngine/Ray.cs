// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get { return o; } }
        public Vector3 direction { get { return d; } }
    }
}
