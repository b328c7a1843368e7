// Stand-in for GeneXus.Utils.CollectionUtils of the GeneXus .NET runtime (external-object collections to GeneXus ones).
using System;
using System.Collections;

namespace GeneXus.Utils
{
    public static class CollectionUtils
    {
        /// <summary>Copies the items of an external collection of type <paramref name="externalType"/> into a list a GeneXus collection takes.</summary>
        public static object ConvertToInternal(Type externalType, object externalCollection)
        {
            ArrayList items = new ArrayList();
            if (externalCollection is IEnumerable enumerable)
                foreach (object item in enumerable)
                    items.Add(item);
            return items;
        }
    }
}
