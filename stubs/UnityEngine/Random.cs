// Stand-in for the Unity engine: Random with Unity's bounds (int max exclusive, float max inclusive), reseeded by InitState.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) { return generator.Next(minInclusive, maxExclusive); }
            if (minInclusive == maxExclusive) { return minInclusive; }
            return generator.Next(maxExclusive + 1, minInclusive + 1);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = generator.Next(0, 16777217) / 16777216f;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }
    }
}
