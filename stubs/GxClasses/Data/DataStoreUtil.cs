// Stand-in for GeneXus.Data.NTier.DataStoreUtil of the GeneXus .NET runtime (data-store set-up of generated objects).
using GeneXus.Application;

namespace GeneXus.Data.NTier
{
    public static class DataStoreUtil
    {
        /// <summary>Sets up the data stores of a context: the stand-in has none (the GXtest module uses no database).</summary>
        public static void LoadDataStores(IGxContext context)
        {
        }
    }
}
