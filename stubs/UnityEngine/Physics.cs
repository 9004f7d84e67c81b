// Stand-in for the Unity engine: only the members the game calls (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// There is no physics world: casts hit nothing. Nothing to stand on either, so gravity is
    /// zero and a CharacterController does not sink. Triggers work: each physics step, a
    /// CharacterController that comes to overlap a trigger collider, or leaves it, sends
    /// OnTriggerEnter / OnTriggerExit to the scripts on both objects.
    /// </summary>
    public static class Physics
    {
        // (controller, trigger) pairs that overlapped at the last step.
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void StepTriggers()
        {
            List<Collider> movers = new List<Collider>(), triggers = new List<Collider>();
            foreach (GameObject g in Host.objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (c is CharacterController && Live((Collider)c)) movers.Add((Collider)c);
                    else if (c is Collider && ((Collider)c).isTrigger && Live((Collider)c)) triggers.Add((Collider)c);
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider m in movers)
                foreach (Collider t in triggers)
                    if (m.gameObject != t.gameObject && ((CharacterController)m).Overlaps(t)) now.Add((m, t));
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach (var p in now)
                if (!before.Contains(p)) Send(p.Item1, p.Item2, "OnTriggerEnter");
            // As in Unity, a collider that was disabled, deactivated or destroyed sends no exit.
            foreach (var p in before)
                if (!now.Contains(p) && Live(p.Item1) && Live(p.Item2)) Send(p.Item1, p.Item2, "OnTriggerExit");
        }

        static bool Live(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        static void Send(Collider a, Collider b, string message)
        {
            foreach (Component c in b.gameObject.components.ToArray())
                if (c is MonoBehaviour && c.awoken && Live(a) && Live(b)) Host.Call(c, message, a, true);
            foreach (Component c in a.gameObject.components.ToArray())
                if (c is MonoBehaviour && c.awoken && Live(a) && Live(b)) Host.Call(c, message, b, true);
        }

        public static Vector3 gravity { get; set; } = Vector3.zero;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return new RaycastHit[0];
        }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
    }
}
