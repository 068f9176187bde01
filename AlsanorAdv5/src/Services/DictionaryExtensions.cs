using System;
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Look-ups on dictionaries (and the game state's dictionaries) that the state services use.
    /// (ToDistinctDictionary is in Core's CollectionsExtension.)
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The mapped value of the key, or defaultValue when the key is absent.
        /// </summary>
        public static TResult MapValueOrDefault<TKey, TValue, TResult>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue, TResult> map, TResult defaultValue = default(TResult))
        {
            return dictionary.TryGetValue(key, out var value) ? map(value) : defaultValue;
        }
    }
}
