// Stand-in for EldeRen.Cache.CacheItem of the GeneXus .NET runtime (a DB query result put into cache CACHE_DB).
using System;

namespace EldeRen.Cache
{
    /// <summary>The payload of a cached DB query; the runtime's data layer (not part of this stand-in) creates it.</summary>
    [Serializable]
    public class CacheItem
    {
    }
}
