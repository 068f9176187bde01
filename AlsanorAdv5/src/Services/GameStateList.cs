using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// A list inside the saved game state. It wraps the list that is serialised, so the state
    /// classes hand the live data to callers while the backing field is refreshed from ToList()
    /// before each save. Changes are only meant to happen inside a GameStateService.Save block.
    /// </summary>
    public class GameStateList<T> : IList<T>, IReadOnlyList<T>
    {
        private readonly List<T> items;

        public GameStateList()
        {
            items = new List<T>();
        }

        public GameStateList(IEnumerable<T> items)
        {
            // A copy, so the backing field of the state and the live list never share changes
            // by accident; the state copies the live list back when it is saved.
            this.items = items == null ? new List<T>() : new List<T>(items);
        }

        public int Count => items.Count;

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get => items[index];
            set
            {
                Core.Assert.InWriteMode();
                items[index] = value;
            }
        }

        public void Add(T item)
        {
            Core.Assert.InWriteMode();
            items.Add(item);
        }

        public void Insert(int index, T item)
        {
            Core.Assert.InWriteMode();
            items.Insert(index, item);
        }

        public bool Remove(T item)
        {
            Core.Assert.InWriteMode();
            return items.Remove(item);
        }

        public void RemoveAt(int index)
        {
            Core.Assert.InWriteMode();
            items.RemoveAt(index);
        }

        public int RemoveAll(Predicate<T> match)
        {
            Core.Assert.InWriteMode();
            return items.RemoveAll(match);
        }

        public void Clear()
        {
            Core.Assert.InWriteMode();
            items.Clear();
        }

        public bool Contains(T item) => items.Contains(item);

        public int IndexOf(T item) => items.IndexOf(item);

        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);

        /// <summary>
        /// A copy of the items; changing it leaves the state as it is.
        /// </summary>
        public List<T> ToList() => new List<T>(items);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
