// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    /// <summary>
    /// Walks straight to its destination at its speed, turned to face the way it walks; there is
    /// no navigation mesh to route around.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        private bool walking;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public Vector3 destination { get; private set; }
        /// <summary>The path has no corners, so the next one is the destination.</summary>
        public Vector3 steeringTarget { get { return destination; } }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            walking = true;
            return true;
        }

        public void Stop() { walking = false; }

        private void Update()
        {
            if (!walking)
                return;
            Vector3 pos = transform.position;
            Vector3 d = destination - pos;
            float step = speed * Time.deltaTime;
            if (d.magnitude <= step)
            {
                transform.position = destination;
                walking = false;
                return;
            }
            transform.position = pos + d.normalized * step;
            d.y = 0f;
            if (d.sqrMagnitude > 1e-6f)
                transform.rotation = Quaternion.LookRotation(d);
        }
    }
}
