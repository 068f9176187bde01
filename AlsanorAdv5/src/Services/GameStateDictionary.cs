/*
 * Keeps its own copy of a dictionary and passes every read straight to that copy. Each write (the
 * indexer's setter, both Add, both Remove and Clear) first calls Core.Assert.InWriteMode and only
 * then changes the copy. It implements both the mutable and the read-only dictionary interfaces,
 * so code that only looks values up can take it as IReadOnlyDictionary.
 */
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// A dictionary inside the saved game state, the counterpart of GameStateList: it wraps a copy
    /// of the serialised dictionary, which the state refreshes from it before each save. Changes
    /// are only meant to happen inside a GameStateService.Save block.
    /// </summary>
    public class GameStateDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IReadOnlyDictionary<TKey, TValue>
    {
        /// <summary>
        /// Owned by this instance alone: the constructor copies its argument, so later changes to
        /// the source do not show here, and changes made here do not reach the source.
        /// </summary>
        private readonly Dictionary<TKey, TValue> items;

        public GameStateDictionary()
        {
            items = new Dictionary<TKey, TValue>();
        }

        public GameStateDictionary(IDictionary<TKey, TValue> items)
        {
            // A null source gives an empty dictionary rather than an exception.
            this.items = items == null ? new Dictionary<TKey, TValue>() : new Dictionary<TKey, TValue>(items);
        }

        public int Count => items.Count;

        public bool IsReadOnly => false;

        public TValue this[TKey key]
        {
            // A key that is not there throws KeyNotFoundException, as Dictionary does; TryGetValue
            // is the way to probe.
            get => items[key];
            set
            {
                Core.Assert.InWriteMode();
                items[key] = value;
            }
        }

        /// <summary>
        /// This is the inner dictionary's live key view. Dictionary's key and value collections
        /// refuse changes, so no write can get round the write-mode check through them.
        /// </summary>
        public ICollection<TKey> Keys => items.Keys;

        public ICollection<TValue> Values => items.Values;

        IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => items.Keys;

        IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => items.Values;

        public void Add(TKey key, TValue value)
        {
            Core.Assert.InWriteMode();
            items.Add(key, value);
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            // Goes through Add(key, value), so it gets the same write-mode check, and a key
            // already present throws ArgumentException.
            Add(item.Key, item.Value);
        }

        public bool Remove(TKey key)
        {
            Core.Assert.InWriteMode();
            return items.Remove(key);
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            Core.Assert.InWriteMode();
            // Through the collection interface the pair is removed only when both key and value
            // match; a matching key with another value stays.
            return ((ICollection<KeyValuePair<TKey, TValue>>) items).Remove(item);
        }

        public void Clear()
        {
            Core.Assert.InWriteMode();
            items.Clear();
        }

        public bool ContainsKey(TKey key) => items.ContainsKey(key);

        public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>) items).Contains(item);

        public bool TryGetValue(TKey key, out TValue value) => items.TryGetValue(key, out value);

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>) items).CopyTo(array, arrayIndex);

        /// <summary>
        /// This is Dictionary's own enumerator, so a write during enumeration makes its next
        /// MoveNext throw InvalidOperationException.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
