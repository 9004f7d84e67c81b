// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    /// <summary>Seeded the same each run so runs repeat.</summary>
    public static class Random
    {
        private static System.Random rng = new System.Random(12345);

        /// <summary>Between 0 and 1, both included.</summary>
        public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

        /// <summary>The upper bound is included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>The upper bound is excluded; min when max is not above it.</summary>
        public static int Range(int min, int max) { return max > min ? min + rng.Next(max - min) : min; }
    }
}
