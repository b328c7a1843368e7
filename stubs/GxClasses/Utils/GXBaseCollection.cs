// Stand-in for GeneXus.Utils.GXBaseCollection of the GeneXus .NET runtime (collection of SDT items; a List, with 1-based Item).
using System.Collections.Generic;
using GeneXus.Application;

namespace GeneXus.Utils
{
    public class GXBaseCollection<T> : List<T> where T : GxUserType
    {
        public GXBaseCollection()
        {
        }

        /// <summary>The item's XML name and namespace come from the item type's own XML attributes.</summary>
        public GXBaseCollection(IGxContext context, string itemTypeName, string itemNamespace)
        {
        }

        /// <summary>Adds <paramref name="item"/> at the 1-based <paramref name="index"/>; 0 appends it.</summary>
        public void Add(T item, int index)
        {
            if (index <= 0 || index > Count)
                Add(item);
            else
                Insert(index - 1, item);
        }

        /// <summary>Item at the 1-based <paramref name="index"/>.</summary>
        public T Item(int index)
        {
            return this[index - 1];
        }
    }
}
