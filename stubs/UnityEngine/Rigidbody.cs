// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    /// <summary>Holds its settings only: nothing moves it.</summary>
    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
    }
}
