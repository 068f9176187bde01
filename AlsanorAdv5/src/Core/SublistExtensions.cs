using System.Collections.Generic;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Random picks from a list for the scene modes: a shuffle in place, a random sublist, and a
    /// sublist that is the same for the same seed.
    /// </summary>
    public static class SublistExtensions
    {
        /// <summary>
        /// Shuffles the list in place and returns it.
        /// </summary>
        public static List<T> Shuffle<T>(this List<T> list)
        {
            return Shuffle(list, new System.Random(UnityEngine.Random.Range(int.MinValue, int.MaxValue)));
        }

        /// <summary>
        /// Up to count distinct elements, in random order; the list itself is left as it is.
        /// </summary>
        public static List<T> GetRandomSublist<T>(this List<T> list, int count)
        {
            return Take(new List<T>(list).Shuffle(), count);
        }

        /// <summary>
        /// Like GetRandomSublist, but the same seed always picks the same elements from the same
        /// list.
        /// </summary>
        public static List<T> GetDeterministicRandomSublist<T>(this List<T> list, int count, int seed)
        {
            return Take(Shuffle(new List<T>(list), new System.Random(seed)), count);
        }

        private static List<T> Shuffle<T>(List<T> list, System.Random random)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
            return list;
        }

        private static List<T> Take<T>(List<T> list, int count)
        {
            if (count < list.Count)
            {
                list.RemoveRange(count, list.Count - count);
            }
            return list;
        }
    }
}
