// Stand-in for EldeRen.Cache.CacheFactory of the GeneXus .NET runtime (names of the runtime's caches).
namespace EldeRen.Cache
{
    public static class CacheFactory
    {
        /// <summary>Cache id under which the runtime caches DB query results.</summary>
        public const string CACHE_DB = "DB";
    }
}
