// Stand-in for EldeRen.Cache.CacheItem of the GeneXus .NET runtime (a DB query result put into cache CACHE_DB).
using System;
using System.Collections.Generic;

namespace EldeRen.Cache
{
    /// <summary>The result of a cached DB query; the generated code's data access creates it.</summary>
    [Serializable]
    public class CacheItem
    {
        /// <summary>The rows of the result, each row its column values.</summary>
        public List<object[]> Data { get; set; }
    }
}
