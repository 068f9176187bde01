/*
 * Instance wrapper over the static Random whose methods are virtual, so a subclass can override
 * them to return other values while callers keep depending on this type.
 */
namespace Alsanor.Adv5.Core
{
    public class RandomService
    {
        /// <inheritdoc cref="IRandomGenerator.Next(int)"/>
        public virtual int Next(int maxValue)
        {
            return Random.Next(maxValue);
        }

        /// <inheritdoc cref="IRandomGenerator.Next(int,int)"/>
        public virtual int Next(int minValue, int maxValue)
        {
            return Random.Next(minValue, maxValue);
        }

        /// <inheritdoc cref="IRandomGenerator.NextFloat"/>
        public virtual float NextFloat()
        {
            return Random.NextFloat();
        }

        /// <inheritdoc cref="IRandomGenerator.NextFloat(float,float)"/>
        public virtual float NextFloat(float minValue, float maxValue)
        {
            return Random.NextFloat(minValue, maxValue);
        }
    }
}
