using System.Collections.Generic;

namespace Alsanor.Adv5.Core
{
    public static class DictionaryExtension
    {
        /// <summary>
        /// Sets the value under the key, whether or not the key is there yet.
        /// </summary>
        public static void AddOrReplace<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }
    }
}
