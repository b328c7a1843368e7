// Stand-in for GeneXus.Utils.GxSimpleCollection of the GeneXus .NET runtime (collection of simple values, 1-based).
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GeneXus.Utils
{
    public class GxSimpleCollection<T> : IEnumerable<T>
    {
        readonly List<T> items = new List<T>();

        public GxSimpleCollection()
        {
        }

        public int Count => items.Count;

        public void Add(T item)
        {
            items.Add(item);
        }

        /// <summary>1-based position of <paramref name="item"/>; 0 when it is not in the collection.</summary>
        public int IndexOf(T item)
        {
            return items.IndexOf(item) + 1;
        }

        /// <summary>Item at the 1-based <paramref name="index"/>.</summary>
        public T Item(int index)
        {
            return items[index - 1];
        }

        /// <summary>The items as a list; setting it replaces the items with those of the given list.</summary>
        public IList ExternalInstance
        {
            get { return items; }
            set
            {
                items.Clear();
                if (value != null)
                    foreach (object item in value)
                        items.Add((T)item);
            }
        }

        public string ToJSonString(bool includeState)
        {
            return JsonConvert.SerializeObject(items);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
