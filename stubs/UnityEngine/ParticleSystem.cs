// Stand-in for the Unity engine: only the members the game calls (see README).
using System;

namespace UnityEngine
{
    // Nothing is simulated: a system holds the particles last set on it (none at first). It plays from
    // the start, as one set to play on awake does.
    public sealed class ParticleSystem : Component
    {
        Particle[] m_Particles = new Particle[0];

        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public bool enableEmission { get; set; } = true;
        public bool isPlaying { get { return true; } }

        public int GetParticles(Particle[] particles)
        {
            int count = Math.Min(particles.Length, m_Particles.Length);
            Array.Copy(m_Particles, particles, count);
            return count;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            m_Particles = new Particle[size];
            Array.Copy(particles, m_Particles, size);
        }

        public struct Particle
        {
            public float size;
            public Vector3 velocity;
        }
    }
}
