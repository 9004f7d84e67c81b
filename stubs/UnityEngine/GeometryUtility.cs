// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far sides of the camera's view, normals inward.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Quaternion q = camera.transform.rotation;
            Vector3 pos = camera.transform.position, f = q * Vector3.forward;
            float th = camera.TanHalfFov, tw = th * camera.aspect;
            return new Plane[]
            {
                new Plane(q * new Vector3(1f, 0f, tw), pos),
                new Plane(q * new Vector3(-1f, 0f, tw), pos),
                new Plane(q * new Vector3(0f, 1f, th), pos),
                new Plane(q * new Vector3(0f, -1f, th), pos),
                new Plane(f, pos + f * camera.nearClipPlane),
                new Plane(-f, pos + f * camera.farClipPlane)
            };
        }

        /// <summary>False when the box lies wholly behind one of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 e = bounds.extents, n = p.normal;
                Vector3 far = bounds.center + new Vector3(n.x >= 0f ? e.x : -e.x, n.y >= 0f ? e.y : -e.y, n.z >= 0f ? e.z : -e.z);
                if (Vector3.Dot(n, far) + p.distance < 0f) return false;
            }
            return true;
        }
    }
}
