/*
 * Records and replays database cache traffic so a test run can be served the same "DB" query
 * results in the same order. A MockCacheClient starts recording when mockingSET.json exists in the
 * working directory. Otherwise it idles until a Set on TESTCACHE with key "TestName" loads that
 * test's queue and switches to playback. While recording, each "DB" CacheItem is appended to a
 * FIFO queue, which "TestExecutionEnded" writes out as indented JSON; during playback each "DB"
 * Get must match the key at the head of the queue. TestCache exposes the client as an
 * ICacheService, forwarding Get and Set and ignoring clearing calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;
using System.Dynamic;
using EldeRen.Cache;

namespace Evvidex.GXtest.Cache
{
    public class MockCacheClient
    {
        enum MODE { REC, PLAY, NONE }
        const string _testCacheName = "TESTCACHE";
        /// <summary>
        /// Playback compares only against the head, so entries are consumed strictly in the order
        /// they were recorded or loaded.
        /// </summary>
        Queue<KeyValuePair<string, CacheItem>> _cache = new Queue<KeyValuePair<string, CacheItem>>();
        readonly string _cacheFileSET = "mockingSET.json";
        readonly string _testCacheLog = "testCache.log";
        readonly string _cacheCount = "lastMockingRecordingCacheCount.txt";
        /// <summary>
        /// PLAY returns to NONE on "TestExecutionEnded", while REC has no way out in this class.
        /// </summary>
        MODE _mode = MODE.NONE;

        public MockCacheClient()
        {
            if (File.Exists(_cacheFileSET))
                _mode = MODE.REC;
        }

        /// <summary>
        /// On a match the head is dequeued and returned; on a mismatch it stays in place, so a
        /// later query with the expected key can still consume it. Other cache ids or modes return
        /// false with value null.
        /// </summary>
        public bool Get(string cacheId, string key, out object value)
        {
            value = null;
            switch (_mode)
            {
                case MODE.PLAY:
                    // Test
                    if (!string.Equals(cacheId, "DB"))
                        return false;
                    // Peek on an empty queue throws InvalidOperationException, and this overload
                    // has no catch.
                    var query = _cache.Peek();
                    if (string.Equals(query.Key, key))
                    {
                        _cache.Dequeue();
                        value = query.Value;
                        return true;
                    }
                    else
                    {
                        Utils.Log($"Missed. \nUnexpected query '{key}'.\nExpecting query '{query.Key}'");
                        return false;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same matching rule as the non-generic Get, with the stored CacheItem cast to T. Any
        /// exception, such as Peek on an empty queue or a failed cast, is caught and reported as a
        /// miss with default(T).
        /// </summary>
        public bool Get<T>(string cacheId, string key, out T value)
        {
            try
            {
                switch (_mode)
                {
                    case MODE.PLAY:
                        // Test
                        if (!string.Equals(cacheId, "DB"))
                        {
                            value = default(T);
                            return false;
                        }
                        var queryKeyValue = _cache.Peek();
                        object queryValue = queryKeyValue.Value;
                        
                            if (string.Equals(queryKeyValue.Key, key))
                            {
                                _cache.Dequeue();
                                // The entry is dequeued before this cast, so if the cast throws
                                // the pair is gone even though the caller gets false.
                                value = (T)queryValue;
                                // A stored null counts as a miss, yet its entry is still consumed.
                                if (value == null)
                                {
                                    value = default(T);
                                    return false;
                                }
                                return true;
                            }
                            else
                            {
                                Utils.Log($"Missed. \nUnexpected query '{key}'.\nExpecting query '{queryKeyValue.Key}'");
                                value = default(T);
                                return false;
                            }

                    default:
                        value = default(T);
                        return false;
                }
            }
            catch
            {
                value = default(T);
                return false;
            }
        }

        /// <summary>
        /// In REC, "DB" CacheItems are queued and the TESTCACHE key "TestExecutionEnded" flushes
        /// and empties the queue; in PLAY that key ends playback; in NONE the "TestName" key starts
        /// playback using value.ToString() as the test name. Exceptions are appended to
        /// testCache.log as bare messages.
        /// </summary>
        public void Set<T>(string cacheid, string key, T value)
        {
            try
            {
                switch (_mode)
                {
                    case MODE.REC:
                        // The as cast yields null for values that are not CacheItems, so those are
                        // dropped silently.
                        if (string.Equals(cacheid, "DB") && (value as CacheItem) != null)
                        {
                            CacheItem v = (value as CacheItem);

                            _cache.Enqueue(new KeyValuePair<string, CacheItem>(key, v));
                        }
                        else if(string.Equals(cacheid, _testCacheName) && string.Equals(key, "TestExecutionEnded"))
                        {
                            SaveData();
                            _cache.Clear();
                        }

                        break;
                    case MODE.PLAY:
                        // Test
                        if(string.Equals(cacheid, _testCacheName) && string.Equals(key, "TestExecutionEnded"))
                        {
                            _cache.Clear();
                            // Back in NONE, a following "TestName" Set can load the next test's
                            // data.
                            _mode = MODE.NONE;
                        }

                        break;
                    case MODE.NONE:
                        // Start
                        if (string.Equals(cacheid, _testCacheName) && string.Equals(key, "TestName"))
                        {
                            LoadData(value.ToString());
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                File.AppendAllText(_testCacheLog, ex.Message);
            }
        }

        public void SaveData()
        {
            try
            {
                // An empty queue leaves the JSON file untouched, but the count file is still
                // written with "0".
                if (_cache.Count > 0)
                {
                    // The output goes to mockingSET.json, the same file whose presence turns
                    // recording on.
                    string json = Utils.FormatJson(GeneXus.Utils.JSONHelper.Serialize(_cache, Encoding.Default, new Type[] { typeof(DBNull) }));
                    File.WriteAllText(_cacheFileSET, json);
                }

                File.WriteAllText(_cacheCount, _cache.Count.ToString());
            }
            catch (Exception ex)
            {
                File.AppendAllText(_testCacheLog, ex.Message);
            }
        }

        public void LoadData(string testName)
        {
            try
            {
                // For a test named "Login" this reads "Login_mockingData.json". A missing file or
                // a load error leaves the mode at NONE, so every Get returns false.
                string filename = $"{testName}_mockingData.json";

                if (File.Exists(filename))
                {
                    // Replaces the whole queue, dropping anything queued before.
                    _cache = GeneXus.Utils.JSONHelper.Deserialize<Queue<KeyValuePair<string, CacheItem>>>(File.ReadAllText(filename), Encoding.Default, new Type[] { typeof(DBNull) });
                    _mode = MODE.PLAY;

                    Utils.Log($"Data for test {testName} loaded from file '{filename}' successfully. Queries: {_cache?.Count}");
                }
                else
                    _mode = MODE.NONE;
            }
            catch (Exception ex)
            {
                File.AppendAllText(_testCacheLog, ex.Message);
                _mode = MODE.NONE;
            }
        }
    }

    static class Extensions
    {
        /// <summary>
        /// Runs the action on every element at once, unlike a lazy LINQ operator, and returns the
        /// same sequence; FormatJson uses it only to append tabs.
        /// </summary>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> act)
        {
            foreach (T element in source) act(element);
            return source;
        }
    }

    class Utils
    {
        const string INDENT_STRING = "\t";
        /// <summary>
        /// Pretty-prints JSON in one pass without parsing: an unquoted brace, bracket or comma
        /// starts a new line indented with one tab per level, and an unquoted colon gets a trailing
        /// space. For example, {"a":1} becomes "{", then a tab and "a": 1, then "}".
        /// </summary>
        internal static string FormatJson(string str)
        {
            var indent = 0;
            // True inside a string literal, so structural characters within values are copied
            // unchanged.
            var quoted = false;
            var sb = new StringBuilder();
            for (var i = 0; i < str.Length; i++)
            {
                var ch = str[i];
                switch (ch)
                {
                    case '{':
                    case '[':
                        sb.Append(ch);
                        if (!quoted)
                        {
                            sb.AppendLine();
                            // Indent is raised before Range reads it, so the new line is one level
                            // deeper.
                            Enumerable.Range(0, ++indent).ForEach(item => sb.Append(INDENT_STRING));
                        }
                        break;
                    case '}':
                    case ']':
                        if (!quoted)
                        {
                            sb.AppendLine();
                            // Lowered first, so the closing character lines up with its opening
                            // line.
                            Enumerable.Range(0, --indent).ForEach(item => sb.Append(INDENT_STRING));
                        }
                        sb.Append(ch);
                        break;
                    case '"':
                        sb.Append(ch);
                        bool escaped = false;
                        // Counts the backslashes just before the quote: one, as in \", means the
                        // quote is escaped and quoted stays as it is; two, as in \\", means they
                        // escape each other and the quote toggles.
                        var index = i;
                        while (index > 0 && str[--index] == '\\')
                            escaped = !escaped;
                        if (!escaped)
                            quoted = !quoted;
                        break;
                    case ',':
                        sb.Append(ch);
                        if (!quoted)
                        {
                            sb.AppendLine();
                            Enumerable.Range(0, indent).ForEach(item => sb.Append(INDENT_STRING));
                        }
                        break;
                    case ':':
                        sb.Append(ch);
                        if (!quoted)
                            sb.Append(" ");
                        break;
                    default:
                        sb.Append(ch);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Hit and miss reports go to standard output with a "Mock: " prefix.
        /// </summary>
        internal static void Log(string message)
            => Console.WriteLine("Mock: " + message);
    }
}

namespace EldeRen.Cache
{
    public sealed class TestCache :
        ICacheService
    {
		/// <summary>
		/// Each TestCache gets its own client, so the recording-file check runs when the TestCache
		/// is created.
		/// </summary>
		private readonly Evvidex.GXtest.Cache.MockCacheClient _cache = new Evvidex.GXtest.Cache.MockCacheClient();

		/// <summary>
		/// Clearing does nothing, so the queue changes only through Set and Get.
		/// </summary>
		public void Clear(string cacheid, string key)
        {
        }

        public void ClearAllCaches()
        {
        }

        public void ClearCache(string cacheid)
        {
        }

        public void ClearKey(string key)
        {
        }

        public bool Get<T>(string cacheid, string key, out T value)
        {
			return _cache.Get(cacheid, key, out value);
        }

        public void Set<T>(string cacheid, string key, T value)
        {
			_cache.Set(cacheid, key, value);

        }

        /// <summary>
        /// The duration is ignored; the value takes the same path as an undated Set.
        /// </summary>
        public void Set<T>(string cacheid, string key, T value, int durationMinutes)
        {
            Set(cacheid, key, value);
        }
    }
}
