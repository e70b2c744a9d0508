// Stand-in for Unity's Mathf and Random, written for this project. Random uses one System.Random.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180f;

        public static float Abs(float f) => Math.Abs(f);

        public static float Max(float a, float b) => a > b ? a : b;
    }

    public static class Random
    {
        private static readonly System.Random s_Rng = new System.Random();

        // Integer in [minInclusive, maxExclusive); min itself when the range is empty.
        public static int Range(int minInclusive, int maxExclusive)
        {
            lock (s_Rng)
            {
                return maxExclusive <= minInclusive ? minInclusive : s_Rng.Next(minInclusive, maxExclusive);
            }
        }

        // Float between min and max, both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            lock (s_Rng)
            {
                return minInclusive + (maxInclusive - minInclusive) * (s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v;
                    lock (s_Rng)
                    {
                        v = new Vector3((float)(s_Rng.NextDouble() * 2 - 1), (float)(s_Rng.NextDouble() * 2 - 1), (float)(s_Rng.NextDouble() * 2 - 1));
                    }
                    if (v.sqrMagnitude <= 1f && v.sqrMagnitude > 1e-4f)
                    {
                        return v.normalized;
                    }
                }
            }
        }
    }
}
