// Working replacement for UnityWeld's ObservableList<T>: a list that raises change events
// (CollectionChanged, CollectionItemAdded, CollectionItemRemoved, CollectionReset) when it is edited.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace UnityWeld.Binding
{
    public class ObservableList<T> : IList<T>, IList, IReadOnlyList<T>, INotifyCollectionChanged
    {
        private readonly List<T> inner;

        public ObservableList()
        {
            inner = new List<T>();
        }

        public ObservableList(IEnumerable<T> items)
        {
            inner = items == null ? new List<T>() : new List<T>(items);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event Action<object, T> CollectionItemAdded;
        public event Action<object, T> CollectionItemRemoved;
        public event Action<object> CollectionReset;

        public int Count => inner.Count;
        public bool IsReadOnly => false;

        public T this[int index]
        {
            get => inner[index];
            set
            {
                var old = inner[index];
                inner[index] = value;
                CollectionItemRemoved?.Invoke(this, old);
                CollectionItemAdded?.Invoke(this, value);
                CollectionChanged?.Invoke(this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, old, index));
            }
        }

        public void Add(T item)
        {
            inner.Add(item);
            RaiseAdded(item, inner.Count - 1);
        }

        public void AddRange(IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (var item in items)
                Add(item);
        }

        public void Insert(int index, T item)
        {
            inner.Insert(index, item);
            RaiseAdded(item, index);
        }

        public bool Remove(T item)
        {
            var index = inner.IndexOf(item);
            if (index < 0) return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            var item = inner[index];
            inner.RemoveAt(index);
            CollectionItemRemoved?.Invoke(this, item);
            CollectionChanged?.Invoke(this,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        public void Clear()
        {
            var old = inner.ToArray();
            inner.Clear();
            if (CollectionItemRemoved != null)
                foreach (var item in old)
                    CollectionItemRemoved(this, item);
            CollectionReset?.Invoke(this);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool Contains(T item) => inner.Contains(item);
        public int IndexOf(T item) => inner.IndexOf(item);
        public void CopyTo(T[] array, int arrayIndex) => inner.CopyTo(array, arrayIndex);
        public IEnumerator<T> GetEnumerator() => inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => inner.GetEnumerator();

        private void RaiseAdded(T item, int index)
        {
            CollectionItemAdded?.Invoke(this, item);
            CollectionChanged?.Invoke(this,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        // Non-generic IList, as bindings see the list.
        object IList.this[int index] { get => this[index]; set => this[index] = (T)value; }
        bool IList.IsFixedSize => false;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;
        int IList.Add(object value) { Add((T)value); return Count - 1; }
        bool IList.Contains(object value) => value is T t && Contains(t);
        int IList.IndexOf(object value) => value is T t ? IndexOf(t) : -1;
        void IList.Insert(int index, object value) => Insert(index, (T)value);
        void IList.Remove(object value) { if (value is T t) Remove(t); }
        void ICollection.CopyTo(Array array, int index) => ((ICollection)inner).CopyTo(array, index);
    }

    public static class ObservableListExtensions
    {
        public static ObservableList<T> ToObservableList<T>(this IEnumerable<T> source)
        {
            return new ObservableList<T>(source);
        }
    }
}
