/*
 * Wraps an in-process cache so database query results can be recorded during one test run and
 * replayed in a later one. The instance starts in REC when mockingSET.json exists in the working
 * directory, otherwise in NONE; in NONE, a TestName set loads that test's data file and switches
 * to PLAY. While recording, each CACHE_DB Set is queued and a TestExecutionEnded set writes the
 * queue out; while playing, CACHE_DB Gets are answered in order from the head of the loaded queue,
 * and TestExecutionEnded returns to NONE. Other cache ids go to the in-process cache in every
 * mode, and CACHE_DB entries never do.
 */
using GeneXus;
using EldeRen.Cache;
using GeneXus.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Evvidex.GXtest
{
    /// <summary>
    /// Both interfaces are implemented here; only the Set and Get methods carry the record and
    /// replay logic, and the remaining members forward straight to gxCache.
    /// </summary>
    public class TestCache : ICacheService, ICacheService2
    {
        /// <summary>
        /// Backing store for every cache id except CACHE_DB; GetAll, SetAll and the Clear methods
        /// reach only this store, so they neither see nor change the recorded queue.
        /// </summary>
        private InProcessCache gxCache = new InProcessCache();
        private const string TestCacheName = "TESTCACHE"; //The cacheId used to start/stop mocking process

        /// <summary>
        /// REC is set only by the constructor and no code path leaves it, while NONE and PLAY
        /// alternate once per test.
        /// </summary>
        enum MODE { REC, PLAY, NONE }
        /// <summary>
        /// Holds key and CacheItem pairs in the order the DB results were set; playback consumes
        /// them in that same order, so the replayed test must issue its queries in the recorded
        /// sequence.
        /// </summary>
        private Queue<KeyValuePair<string, CacheItem> > mocking_cache = new Queue<KeyValuePair<string, CacheItem> >();
        /// <summary>
        /// Relative path, resolved against the process's working directory; its existence at
        /// construction turns recording on, and SaveData overwrites it.
        /// </summary>
        private readonly String CacheFileSET = "mockingSET.json";
        /// <summary>
        /// Receives the number of recorded entries each time SaveData succeeds, including zero when
        /// nothing was queued.
        /// </summary>
        private readonly String CacheCount = "lastMockingRecordingCacheCount.txt";
        private MODE _mode = MODE.NONE;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(TestCache));

        public TestCache()
        {
            GXLogging.Debug(log, "Start TestCache.Ctr");
            // Checked once, so creating the file after construction does not switch this instance
            // into recording.
            if (File.Exists(CacheFileSET))
            {
                _mode = MODE.REC;
                //Recording to mocking_cache
            }
        }

        //GX Calls to SET() and GET()
        //First data is saved to mocking_cache, then it's called to save to DB
        //SET returns "1 row affected"
        //first calls recv SET, then SET for DB
        public void Set<T>(string cacheid, string keyValue, T tvalue, int duration)
        {
            GXLogging.Debug(log, $"Set: Cache id: {cacheid} Key: {keyValue} Duration: {duration}");
            // The mode only decides the extra work done here; the forwarding to gxCache after the
            // switch runs whatever the mode is.
            switch (_mode)
            {
                case MODE.REC:
                    //On the first SET, we llave the original DB row. Then, GX saves to DB and calls us again with the copy
                    if (string.Equals(cacheid, CacheFactory.CACHE_DB) && tvalue is CacheItem ci)
                    {
                        // The key is stored with the item so Get can check that playback asks for
                        // the same query at the same position.
                        mocking_cache.Enqueue(new KeyValuePair<string, CacheItem> (keyValue, ci));
                    }
                    else if (string.Equals(cacheid, TestCacheName) && string.Equals(keyValue, "TestExecutionEnded"))
                    {
                        //If we are recording, write mocking_cache to file to use on next test run
                        SaveData();
                    }
                    break;
                case MODE.PLAY:
                    //Just finish only when TestExecutionEnded is called.
                    //This ensures cache is used in all query evaluations
                    if (string.Equals(cacheid, TestCacheName) && string.Equals(keyValue, "TestExecutionEnded"))
                    {
                        // Clearing drops entries the test did not consume, so they cannot leak
                        // into the next test's playback.
                        mocking_cache.Clear();
                        _mode = MODE.NONE;
                    }
                    break;
                case MODE.NONE:
                    //Test start!
                    //Read the data file AFTER Test has been defined with the property 
                    //WAC Internal TestCache Name Query Variable containing the test's name
                    if (string.Equals(cacheid, TestCacheName) && string.Equals(keyValue, "TestName"))
                    {
                        // The value's ToString() supplies the test name for the data file; for
                        // example, a value of Login makes LoadData read Login_mockingData.json. A
                        // TestName set that arrives in REC or PLAY is ignored.
                        LoadData(tvalue.ToString());
                    }
                    break;
            }

            // Keeping CACHE_DB out of gxCache means every CACHE_DB Get that is not served from the
            // playback queue returns false.
            if (!CacheFactory.CACHE_DB.Equals(cacheid))
                gxCache.Set(cacheid, keyValue, tvalue, duration);
        }
        /// <summary>
        /// Same state machine as the timed overload above; only the forwarded call differs, passing
        /// -1 as the duration.
        /// </summary>
        public void Set<T>(string cacheid, string keyValue, T tvalue)
        {
            GXLogging.Debug(log, $"Set: Cache id: {cacheid} Key: {keyValue}");
            switch (_mode)
            {
                case MODE.REC:
                    if (string.Equals(cacheid, CacheFactory.CACHE_DB) && tvalue is CacheItem ci)
                    {
                        mocking_cache.Enqueue(new KeyValuePair<string, CacheItem>(keyValue, ci));
                    }
                    else if (string.Equals(cacheid, TestCacheName) && string.Equals(keyValue, "TestExecutionEnded"))
                    {
                        SaveData();
                    }
                    break;
                case MODE.PLAY:
                    if (string.Equals(cacheid, TestCacheName) && string.Equals(keyValue, "TestExecutionEnded"))
                    {
                        mocking_cache.Clear();
                        _mode = MODE.NONE;
                    }
                    break;
                case MODE.NONE:
                    if (string.Equals(cacheid, TestCacheName) && string.Equals(keyValue, "TestName"))
                    {
                        LoadData(tvalue.ToString());
                    }
                    break;
            }
            if (!CacheFactory.CACHE_DB.Equals(cacheid))
                gxCache.Set(cacheid, keyValue, tvalue, -1);
        }
        //Get() returns "You received x rows."
        public bool Get<T>(string cacheid, string keyvalue, out T result)
        {
            GXLogging.Debug(log, $"Get: Cache id: {cacheid} Key: {keyvalue}");
            if (_mode == MODE.PLAY)
            {
                if (string.Equals(cacheid, CacheFactory.CACHE_DB) && mocking_cache.Count > 0)
                {
                    // Only the head is inspected; for example, with keys A then B queued, a Get
                    // for B returns false and leaves A in place, so an out-of-order query holds
                    // playback until A is requested.
                    KeyValuePair<string, CacheItem>  v = mocking_cache.Peek();
                    object data = v.Value;
                    if (string.Equals(v.Key, keyvalue))
                    {
                        //Dequeue only if keys match
                        mocking_cache.Dequeue();
                        // The stored CacheItem is cast to the caller's T; a null item is still
                        // dequeued but falls through and is reported as a miss.
                        result = (T)data;
                        if (result != null)
                        {
                            GXLogging.Debug(log, $"Returned from mocking cache: {keyvalue}");
                            return true;
                        }
                    }
                }
            }

            // Non-DB ids are answered by gxCache in every mode, while DB ids not served from the
            // queue end as a miss with default(T).
            if (!CacheFactory.CACHE_DB.Equals(cacheid))
            {
                GXLogging.Debug(log, $"Get: Return from InProcessCache: {cacheid} Key: {keyvalue}");
                return gxCache.Get(cacheid, keyvalue, out result);
            }
            result = default(T);
            return false;
        }

        /// <summary>
        /// The bulk and clear members skip mode handling, so CACHE_DB data passed to SetAll does
        /// land in gxCache.
        /// </summary>
        public IDictionary<string, T> GetAll<T>(string cacheid, IEnumerable<string> keys)
        {
            return gxCache.GetAll<T>(cacheid, keys);
        }
        public void SetAll<T>(string cacheid, IEnumerable<string> keys, IEnumerable<T> values, int duration = 0)
        {
            gxCache.SetAll(cacheid, keys, values, duration);
        }

        public void Clear(string cacheid, string keyValue)
        {
            gxCache.Clear(cacheid, keyValue);
        }


        public void ClearKey(string key)
        {
            gxCache.ClearKey(key);
        }

        public void ClearCache(string cacheid)
        {
            gxCache.ClearCache(cacheid);
        }

        public void ClearAllCaches()
        {
            gxCache.ClearAllCaches();
        }

        private void SaveData()
        {
            try
            {
                // An empty queue writes an empty file instead of a JSON array, so the previous
                // recording is overwritten in both cases.
                if (mocking_cache.Count>0)
                {
                    // The serialized queue is reformatted with tabs and newlines before writing;
                    // DBNull goes into the type list here and in LoadData, so both sides hand the
                    // serializer the same types.
                    string json = Utils.FormatJson(JSONHelper.Serialize(mocking_cache, Encoding.Default, new Type[] { typeof(DBNull) }));
                    File.WriteAllText(CacheFileSET, json);
                }
                else
                    File.WriteAllText(CacheFileSET, string.Empty);
                File.WriteAllText(CacheCount, mocking_cache.Count.ToString());
            }
            catch (Exception e)
            {
                GXLogging.Debug(log, "Error saving mocking data: " + e.Message);
                Utils.Log("Error saving mocking data: " + e.Message);
            }
            // This runs outside the try, so the queue is emptied even when writing failed, and
            // recording continues from an empty queue while the mode stays REC.
            mocking_cache.Clear();
        }
        private void LoadData(string testName)
        {
            try
            {
                // Resolved against the working directory, like the recording files.
                String file = $"{testName}_mockingData.json";
                if (File.Exists(file))
                {
                    // The whole queue is replaced by the file's contents, discarding whatever it
                    // held before.
                    mocking_cache = JSONHelper.Deserialize<Queue<KeyValuePair<string, CacheItem>>>(File.ReadAllText(file), Encoding.Default, new Type[] { typeof(DBNull) });
                    _mode = MODE.PLAY;
                    Utils.Log($"Data for test {testName} loaded from file '{file}' successfully. Queries: {mocking_cache?.Count}");
                }
                else
                    _mode = MODE.NONE;
            }
            catch (Exception e)
            {
                GXLogging.Debug(log, $"Error loading mocking data for test '{testName}': " + e.Message);
                Utils.Log($"Error loading mocking data for test '{testName}': " + e.Message);
                // Any read or parse failure leaves the instance in NONE, so DB queries get no
                // playback and the next TestName set tries loading again.
                _mode = MODE.NONE;
            }
        }
    }
}
