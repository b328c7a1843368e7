// Stand-in for the observable collection of the GeneXus SDK (Artech.Common.Collections).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Artech.Common.Collections
{
    public class BaseCollection<T> : IList<T>
    {
        private readonly List<T> items = new List<T>();

        /// <summary>Raised after every change of the collection's content.</summary>
        public event EventHandler DataChanged;

        public T this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; OnDataChanged(); }
        }

        public int Count => items.Count;
        public bool IsReadOnly => false;

        public void Add(T item) { items.Add(item); OnDataChanged(); }
        public void Clear() { items.Clear(); OnDataChanged(); }
        public bool Contains(T item) => items.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public int IndexOf(T item) => items.IndexOf(item);
        public void Insert(int index, T item) { items.Insert(index, item); OnDataChanged(); }
        public bool Remove(T item) { bool removed = items.Remove(item); if (removed) OnDataChanged(); return removed; }
        public void RemoveAt(int index) { items.RemoveAt(index); OnDataChanged(); }
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        protected virtual void OnDataChanged()
        {
            DataChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public static class EnumerableExtensions
    {
        public static IEnumerable<T> FindAll<T>(this IEnumerable<T> source, Predicate<T> match)
        {
            return source.Where(x => match(x));
        }
    }
}
