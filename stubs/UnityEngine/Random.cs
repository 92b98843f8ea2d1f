// Stand-in for the Unity engine's Random (max-exclusive int range).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive < maxExclusive ? _random.Next(minInclusive, maxExclusive) : minInclusive;
        }
    }
}
