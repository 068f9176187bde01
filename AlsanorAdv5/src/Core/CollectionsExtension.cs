using System;
using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Dictionary and list helpers that do not throw on missing or repeated keys.
    /// </summary>
    public static class CollectionsExtension
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// Adds the value, or replaces the one the key already has.
        /// </summary>
        public static void SafeAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }

        /// <summary>
        /// The key's value, or the default of TValue when the key (or the key itself) is missing.
        /// </summary>
        public static TValue SafeGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return key != null && dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }

        /// <summary>
        /// Runs the action on the key's value; does nothing when the key is missing.
        /// </summary>
        public static void ForValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Action<TValue> action)
        {
            TValue value;
            if (dictionary.TryGetValue(key, out value))
            {
                action(value);
            }
        }

        /// <summary>
        /// Adds the element to the key's list, making the list on the key's first element.
        /// </summary>
        public static void AddElementToList<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue element)
        {
            List<TValue> list;
            if (!dictionary.TryGetValue(key, out list) || list == null)
            {
                list = new List<TValue>();
                dictionary[key] = list;
            }

            list.Add(element);
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            return collection == null || !collection.Any();
        }

        /// <summary>
        /// A random element; the default of T for an empty list.
        /// </summary>
        public static T GetRandom<T>(this IList<T> list)
        {
            if (list == null || list.Count == 0)
            {
                return default(T);
            }

            lock (random)
            {
                return list[random.Next(list.Count)];
            }
        }

        /// <summary>
        /// Like ToDictionary, but a repeated key keeps its first value instead of throwing.
        /// </summary>
        public static Dictionary<TKey, TValue> ToDistinctDictionary<TSource, TKey, TValue>(this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector)
        {
            var result = new Dictionary<TKey, TValue>();
            foreach (var item in source)
            {
                var key = keySelector(item);
                if (!result.ContainsKey(key))
                {
                    result.Add(key, valueSelector(item));
                }
            }

            return result;
        }
    }
}
