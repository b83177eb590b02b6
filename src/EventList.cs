/*
 * Wraps a private List<T> and raises an event after each change made through IList<T>. Each
 * mutating member changes the inner list first, then raises its specific event (ItemAdded,
 * ItemRemoved, ItemSet or ItemsCleared), then Changed. Add and Remove go through Insert and
 * RemoveAt, so every add or remove reports the item and its index. Listeners such as Document use
 * the index to mirror the list in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GarviTo.MediaMaster
{
    /// <summary>
    /// A list that raises an event for every change
    /// </summary>
    public class EventList<T> : IList<T>
    {
        public delegate void ListEventHandler(object sender, ListEventArgs e);

        /// <summary>
        /// The item that was added, removed or set, and the index it had or gets
        /// </summary>
        public class ListEventArgs : EventArgs
        {
            public ListEventArgs(T item, int index)
            {
                Item = item;
                Index = index;
            }

            public T Item { get; private set; }
            public int Index { get; private set; }
        }

        private readonly List<T> items = new List<T>();

        public event ListEventHandler ItemAdded;
        public event ListEventHandler ItemRemoved;
        public event ListEventHandler ItemSet;
        public event EventHandler ItemsCleared;
        /// <summary>
        /// Raised after every change
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// When true, setting an item through the indexer raises ItemRemoved and ItemAdded at that
        /// index instead of ItemSet
        /// </summary>
        public bool AddAndRemoveOnSet { get; set; }

        public T this[int index]
        {
            get { return items[index]; }
            set
            {
                // The old item is read before it is overwritten so ItemRemoved can report it.
                // Setting index 2 from A to B with AddAndRemoveOnSet raises ItemRemoved(A, 2),
                // then ItemAdded(B, 2), then Changed.
                T old = items[index];
                items[index] = value;
                if (AddAndRemoveOnSet)
                {
                    Raise(ItemRemoved, old, index);
                    Raise(ItemAdded, value, index);
                }
                else
                    Raise(ItemSet, value, index);
                OnChanged();
            }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            // Adding is insertion at Count, so ItemAdded reports the new last index; adding to a
            // list of three items reports index 3.
            Insert(items.Count, item);
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
            Raise(ItemAdded, item, index);
            OnChanged();
        }

        public bool Remove(T item)
        {
            // Only the first equal item is removed. An item that is not in the list raises no
            // event and returns false.
            int index = items.IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            T item = items[index];
            items.RemoveAt(index);
            Raise(ItemRemoved, item, index);
            OnChanged();
        }

        public void Clear()
        {
            // Clear raises no ItemRemoved for each item, so a listener that undoes per-item work
            // on ItemRemoved must also handle ItemsCleared.
            items.Clear();
            if (ItemsCleared != null)
                ItemsCleared(this, EventArgs.Empty);
            OnChanged();
        }

        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        private void Raise(ListEventHandler handler, T item, int index)
        {
            // Handlers run synchronously after the inner list has changed, so they already see the
            // list in its new state.
            if (handler != null)
                handler(this, new ListEventArgs(item, index));
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
