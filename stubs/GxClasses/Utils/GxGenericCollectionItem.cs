// Stand-in for GeneXus.Utils.GxGenericCollectionItem of the GeneXus .NET runtime (REST wrapper of one SDT).
using System.Runtime.Serialization;

namespace GeneXus.Utils
{
    public interface IGxGenericCollectionItem
    {
        GxUserType Sdt { get; set; }
    }

    [DataContract]
    public class GxGenericCollectionItem<T> : IGxGenericCollectionItem where T : GxUserType
    {
        public GxGenericCollectionItem()
        {
        }

        public GxGenericCollectionItem(T psdt)
        {
            Sdt = psdt;
        }

        /// <summary>The wrapped SDT.</summary>
        public GxUserType Sdt { get; set; }
    }
}
