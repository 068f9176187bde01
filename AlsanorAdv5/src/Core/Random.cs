/*
 * Process-wide random source that wraps one SystemRandomGenerator, created and seeded once from
 * Environment.TickCount in the static constructor. Results therefore differ between runs, and all
 * callers share a single sequence.
 */
using System;

namespace Alsanor.Adv5.Core
{
    public static class Random
    {
        static readonly IRandomGenerator Instance;

        static Random()
        {
            Instance = new SystemRandomGenerator();
            Instance.Init(Environment.TickCount);
        }

        /// <inheritdoc cref="IRandomGenerator.Next(int)"/>
        public static int Next(int maxValue)
        {
            return Instance.Next(maxValue);
        }

        /// <inheritdoc cref="IRandomGenerator.Next(int,int)"/>
        public static int Next(int minValue, int maxValue)
        {
            return Instance.Next(minValue, maxValue);
        }

        /// <inheritdoc cref="IRandomGenerator.NextFloat"/>
        public static float NextFloat()
        {
            return Instance.NextFloat();
        }

        /// <inheritdoc cref="IRandomGenerator.NextFloat(float,float)"/>
        public static float NextFloat(float minValue, float maxValue)
        {
            return Instance.NextFloat(minValue, maxValue);
        }
    }
}
