// Stand-in for the GeneXus .NET runtime cache-provider interfaces (EldeRen.Cache.ICacheService / ICacheService2).
using System.Collections.Generic;

namespace EldeRen.Cache
{
    public interface ICacheService
    {
        bool Get<T>(string cacheid, string key, out T value);

        void Set<T>(string cacheid, string key, T value);

        void Set<T>(string cacheid, string key, T value, int durationMinutes);

        void Clear(string cacheid, string key);

        void ClearKey(string key);

        void ClearCache(string cacheid);

        void ClearAllCaches();
    }

    public interface ICacheService2
    {
        IDictionary<string, T> GetAll<T>(string cacheid, IEnumerable<string> keys);

        void SetAll<T>(string cacheid, IEnumerable<string> keys, IEnumerable<T> values, int duration = 0);
    }
}
