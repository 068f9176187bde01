/*
 * Wraps System.Random, clamping bounds so that a reversed or negative range returns the lower
 * bound instead of making System.Random throw.
 */
using System;

namespace Alsanor.Adv5.Core
{

    /// <summary>
    /// Deterministic random generator implementation using the <c>System.Random</c> class.
    /// </summary>
    public class SystemRandomGenerator : IRandomGenerator
    {

        /// <summary>
        /// Starts unseeded so the generator works before Init is called.
        /// </summary>
        System.Random random = new System.Random();

        public void Init(int seed)
        {
            // Replaces the instance, so the sequence restarts from the given seed.
            random = new System.Random(seed);
        }

        public int Next(int maxValue)
        {
            // Next(-5) becomes Next(0), which returns 0.
            maxValue = Math.Max(maxValue, 0);
            return random.Next(maxValue);
        }

        public int Next(int minValue, int maxValue)
        {
            // Next(5, 3) becomes Next(5, 5), which returns 5.
            maxValue = Math.Max(maxValue, minValue);
            return random.Next(minValue, maxValue);
        }

        public float NextFloat()
        {
            return (float)random.NextDouble();
        }

        public float NextFloat(float minValue, float maxValue)
        {
            // When maxValue is less than minValue the range becomes 0, so the result is minValue.
            maxValue = Math.Max(maxValue, minValue);
            float range = maxValue - minValue;
            double next = random.NextDouble();
            return minValue + (float)(range * next);
        }
    }
}
