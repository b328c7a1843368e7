// Stand-in for GeneXus.Utils.GxGenericCollection of the GeneXus .NET runtime (REST list of wrapped SDTs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace GeneXus.Utils
{
    public class GxGenericCollection<T> : List<T> where T : IGxGenericCollectionItem, new()
    {
        public GxGenericCollection()
        {
        }

        /// <summary>Wraps each SDT of <paramref name="sdts"/> (a GXBaseCollection) in a <typeparamref name="T"/>.</summary>
        public GxGenericCollection(IEnumerable sdts)
        {
            foreach (GxUserType sdt in sdts)
            {
                T item = new T();
                item.Sdt = sdt;
                Add(item);
            }
        }

        /// <summary>Replaces the items of <paramref name="collection"/> with the SDTs wrapped here.</summary>
        public void LoadCollection<TSdt>(GXBaseCollection<TSdt> collection) where TSdt : GxUserType
        {
            collection.Clear();
            foreach (T item in this)
                collection.Add((TSdt)item.Sdt);
        }
    }
}
