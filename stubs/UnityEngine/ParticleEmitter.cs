// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // The legacy emitter. Nothing is simulated, so no particle is ever alive; the array is handed out
    // and taken in as a copy, as in Unity.
    public class ParticleEmitter : Component
    {
        Particle[] m_Particles = new Particle[0];

        public bool emit { get; set; } = true;

        public Particle[] particles
        {
            get { return (Particle[])m_Particles.Clone(); }
            set { m_Particles = (Particle[])value.Clone(); }
        }

        public void Emit() { }
    }
}
