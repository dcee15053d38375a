// Stand-in for the engine's Random (UnityEngine): one seedable generator for the whole process.
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Unity's Random is a xorshift-based generator, while this stub draws from System.Random.
        /// Sequences from this stub therefore do not match the engine's for the same seed.
        /// </summary>
        private static System.Random rng = new System.Random();

        // 0..1, both ends included.
        public static float value
        {
            get { return (float)(rng.Next(0, 16777217) / 16777216.0); }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // The upper bound is excluded; with min > max the range runs downwards from min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return rng.Next(minInclusive, maxExclusive);
            }
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            return minInclusive - rng.Next(0, minInclusive - maxExclusive);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = insideUnitSphere;
                    float m = p.sqrMagnitude;
                    if (m > 1e-4f)
                    {
                        return p / MathF.Sqrt(m);
                    }
                }
            }
        }

    }
}
