using System;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// An inclusive range of whole numbers, read and written by IntRangeConverter.
    /// </summary>
    [Serializable]
    public struct IntRange
    {
        public int Min;
        public int Max;

        public IntRange(int min, int max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Both ends count as inside.
        /// </summary>
        public bool IsInRange(int value)
        {
            return value >= Min && value <= Max;
        }

        public override string ToString()
        {
            return Min + "-" + Max;
        }
    }
}
