/*
 * Converts between a bare JSON array and an object holding it under an "items" key. Wrap builds
 * the object text, and Unwrap returns the first element of a node's collection.
 */
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using Enumerable = System.Linq.Enumerable;

namespace Alsanor.Adv5.Core {
    public static class JSONExtensions {

        public static JSONNode Unwrap(this JSONNode node) {
            return node.AsCollection()[0];
        }

        public static string Wrap(this string jsonArray) {
            return $"{{\"items\":{jsonArray}}}";
        }
    }
}
