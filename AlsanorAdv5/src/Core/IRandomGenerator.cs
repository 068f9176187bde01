namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// A seedable source of random numbers; the same seed gives the same sequence.
    /// </summary>
    public interface IRandomGenerator
    {
        void Init(int seed);

        /// <summary>
        /// A number from 0 up to but not including maxValue.
        /// </summary>
        int Next(int maxValue);

        /// <summary>
        /// A number from minValue up to but not including maxValue.
        /// </summary>
        int Next(int minValue, int maxValue);

        /// <summary>
        /// A number from 0 up to but not including 1.
        /// </summary>
        float NextFloat();

        float NextFloat(float minValue, float maxValue);
    }
}
