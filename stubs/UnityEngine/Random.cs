// Stand-in for UnityEngine's Random: one seedable System.Random behind Unity's ranges (int max excluded, float max included).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>
        /// A seed gives System.Random's sequence here, not the numbers Unity's own generator yields
        /// for that seed.
        /// </summary>
        public static void InitState(int seed) => rng = new System.Random(seed);

        public static float value => rng.Next(16777217) / 16777216f;

        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        public static float Range(float min, float max) => min + (max - min) * value;

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
