// Stand-in for EldeRen.Cache.InProcessCache of the GeneXus .NET runtime (the default in-memory cache provider).
using System;
using System.Collections.Generic;
using System.Linq;

namespace EldeRen.Cache
{
    /// <summary>In-memory cache: values by cache id and key, with an optional duration in minutes (0 or less: no expiry).</summary>
    public class InProcessCache : ICacheService, ICacheService2
    {
        readonly Dictionary<string, Dictionary<string, Entry>> caches = new Dictionary<string, Dictionary<string, Entry>>();
        readonly object sync = new object();

        class Entry
        {
            public object Value;
            public DateTime Expires;
        }

        public bool Get<T>(string cacheid, string key, out T value)
        {
            lock (sync)
            {
                if (caches.TryGetValue(cacheid, out var cache) && cache.TryGetValue(key, out Entry entry))
                {
                    if (entry.Expires > DateTime.UtcNow)
                    {
                        value = (T)entry.Value;
                        return true;
                    }
                    cache.Remove(key);
                }
            }
            value = default(T);
            return false;
        }

        public void Set<T>(string cacheid, string key, T value)
        {
            Set(cacheid, key, value, 0);
        }

        public void Set<T>(string cacheid, string key, T value, int durationMinutes)
        {
            lock (sync)
            {
                if (!caches.TryGetValue(cacheid, out var cache))
                    caches[cacheid] = cache = new Dictionary<string, Entry>();
                cache[key] = new Entry
                {
                    Value = value,
                    Expires = durationMinutes > 0 ? DateTime.UtcNow.AddMinutes(durationMinutes) : DateTime.MaxValue
                };
            }
        }

        public IDictionary<string, T> GetAll<T>(string cacheid, IEnumerable<string> keys)
        {
            Dictionary<string, T> result = new Dictionary<string, T>();
            foreach (string key in keys)
                if (Get(cacheid, key, out T value))
                    result[key] = value;
            return result;
        }

        public void SetAll<T>(string cacheid, IEnumerable<string> keys, IEnumerable<T> values, int duration = 0)
        {
            foreach (var pair in keys.Zip(values, (k, v) => new { k, v }))
                Set(cacheid, pair.k, pair.v, duration);
        }

        public void Clear(string cacheid, string key)
        {
            lock (sync)
                if (caches.TryGetValue(cacheid, out var cache))
                    cache.Remove(key);
        }

        /// <summary>Removes <paramref name="key"/> from every cache.</summary>
        public void ClearKey(string key)
        {
            lock (sync)
                foreach (var cache in caches.Values)
                    cache.Remove(key);
        }

        public void ClearCache(string cacheid)
        {
            lock (sync)
                caches.Remove(cacheid);
        }

        public void ClearAllCaches()
        {
            lock (sync)
                caches.Clear();
        }
    }
}
