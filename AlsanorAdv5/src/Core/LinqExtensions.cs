using System;
using System.Collections.Generic;
using System.Linq;
using Random = Alsanor.Coroutines.Random;

namespace Alsanor.Adv5.Core {
    public static class LinqExtensions {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) {
            foreach (var enumerator in source) {
                action.Invoke(enumerator);
            }
        }

        public static void ForEachWithIndex<T>(this IEnumerable<T> source, Action<T, int> action) {
            int index = 0;

            foreach (var item in source) {
                action.Invoke(item, index);
                index++;
            }
        }

        /// <summary>
        /// A list is indexed directly. Other sequences are copied into a list first. An empty
        /// sequence gives default(T), and a null one throws.
        /// </summary>
        public static T RandomOrDefault< T >(this IEnumerable< T > enumerable) {
            if(enumerable == null) {
                throw new ArgumentNullException();
            }

            var list = enumerable as IList< T > ?? enumerable.ToList();
            return list.Count == 0 ? default(T) : list[Random.Next(list.Count)];
        }

        /// <summary>
        /// Appends an item to this <see cref="IEnumerable{T}"/>.<br/>
        /// The related enumerable gets lazy evaluated, so no new structures are created until the enumerable is evaluated entirely.
        /// </summary>
        /// <param name="enumerable">The relation enumerable that will receive append</param>
        /// <param name="item">The item to append</param>
        public static IEnumerable<T> Append<T>(this IEnumerable<T> enumerable, T item) {
            return enumerable.Concat(new[] {item});
        }

        /// <summary>
        /// Keeps the first item of each key, in the order the keys first appear.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> property) {
            return items.GroupBy(property).Select(group => group.First());
        }
    }
}
