using System.IO;
using EldeRen.Cache;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.Common.Utils;

namespace Evvidex.GXtest.Mock
{
    /// <summary>
    /// Holds the data mocking context of the unit test that the runner is executing, and signals the start and the end
    /// of the test to the runtime's cache service (the GXtest cache provider records or plays the test's DB queries)
    /// </summary>
    public class MockStore
    {
        private const string TestCacheName = "TESTCACHE";

        private static MockStore instance;

        public string TestName { get; private set; } = string.Empty;

        public string MockFile { get; private set; } = string.Empty;

        private MockStore()
        {
        }

        public static MockStore GetInstance()
        {
            if (instance == null)
            {
                instance = new MockStore();
            }
            return instance;
        }

        public void SetContext(string testName, string mockFile)
        {
            TestName = testName;
            MockFile = mockFile ?? string.Empty;
            // the cache provider plays the test's mock data file from the working folder
            string playFile = StringUtils.GetMockFileName(testName);
            if (MockFile != string.Empty && Path.GetFullPath(MockFile) != Path.GetFullPath(playFile))
            {
                File.Copy(MockFile, playFile, true);
            }
            CacheFactory.Instance.Set(TestCacheName, "TestName", testName);
        }

        public void TestExecutionEnded()
        {
            CacheFactory.Instance.Set(TestCacheName, "TestExecutionEnded", TestName);
            // when recording, the cache provider has written the test's queries to the record flag file
            if (File.Exists(Constants.MockRecFlagFileName) && new FileInfo(Constants.MockRecFlagFileName).Length > 0)
            {
                File.Copy(Constants.MockRecFlagFileName, StringUtils.GetMockFileName(TestName), true);
            }
            TestName = string.Empty;
            MockFile = string.Empty;
        }
    }
}
