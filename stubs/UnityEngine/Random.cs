// Stand-in for UnityEngine.Random: written from the scripts' calls.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Seeded pseudo-random numbers; reseeded with 0 when the engine resets.
    /// </summary>
    public static class Random
    {
        const int Steps = 1 << 24;
        /// <summary>
        /// Seed 0 at start and after each reset, and System.Random's algorithm, so a given seed
        /// yields other numbers than Unity's own generator does.
        /// </summary>
        static System.Random generator = new System.Random(0);

        static Random()
        {
            Engine.Resetting += () => InitState(0);
        }

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// 0..1, both inclusive.
        /// </summary>
        public static float value => generator.Next(Steps + 1) / (float)Steps;

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return generator.Next(minInclusive, maxExclusive);
            }
            return minInclusive == maxExclusive ? minInclusive : maxExclusive + 1 + generator.Next(minInclusive - maxExclusive);
        }

        /// <summary>
        /// A uniformly distributed rotation (Shoemake's method).
        /// </summary>
        public static Quaternion rotation
        {
            get
            {
                double u1 = generator.NextDouble(), u2 = generator.NextDouble() * 2 * Math.PI, u3 = generator.NextDouble() * 2 * Math.PI;
                double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }
}
