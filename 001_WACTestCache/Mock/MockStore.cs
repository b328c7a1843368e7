namespace Evvidex.GXtest.Mock
{
    /// <summary>
    /// Holds the data mocking context of the unit test that the runner is executing
    /// </summary>
    public class MockStore
    {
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
        }

        public void TestExecutionEnded()
        {
            TestName = string.Empty;
            MockFile = string.Empty;
        }
    }
}
