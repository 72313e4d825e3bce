// Stand-in of the Unity engine: Random (int Range excludes max, float Range and value include it).
namespace UnityEngine
{
    public static class Random
    {
        private const int Steps = 1 << 24;
        private static int s_Seed = System.Environment.TickCount;
        private static System.Random s_Rng = new System.Random(s_Seed);

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Rng = new System.Random(seed);
        }

        public static int seed
        {
            get { return s_Seed; }
            set { InitState(value); }
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value
        {
            get { return s_Rng.Next(Steps + 1) / (float)Steps; }
        }

        public static int Range(int min, int max)
        {
            if (min < max)
                return s_Rng.Next(min, max);
            if (min == max)
                return min;
            // Reversed bounds give (max, min], as in Unity.
            return max + 1 + s_Rng.Next(min - max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
