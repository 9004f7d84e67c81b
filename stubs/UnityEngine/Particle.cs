// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // A particle of the legacy ParticleEmitter.
    public struct Particle
    {
        public float energy;
        public float startEnergy;
        public float size;
    }
}
