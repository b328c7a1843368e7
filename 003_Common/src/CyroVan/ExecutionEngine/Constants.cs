using Evvidex.GXtest.Common.Misc;

namespace Evvidex.GXtest.Common.Misc
{
    public static class Constants
    {
        private const string MockDataFileSuffix = "_mockData.gxtest";
        private const string MockRecFlagFile = "mockFlag.gxtest";
        private const string MockCountFile = "lastMockRecCount.gxtest";
        private const string ErrorElementTag = "a";
        private const string ExternalObjectNameWeb = "Webdriver";
        private const string ExternalObjectNameSD = "UITestSD";
        private const string RestSettingsSDT = "RestSettings";
        public const string TestCaseID = "TestCaseId";
        public const string ExpectedStatusCode = "ExpectedStatusCode";

        public static string MockDataFileNameSuffix => MockDataFileSuffix;
        public static string MockRecFlagFileName => MockRecFlagFile;
        public static string MockCountFileName => MockCountFile;
        public static string ErrorElementTagName => ErrorElementTag;
        
        public static string EXONameWeb => ExternalObjectNameWeb;
        public static string EXONameSD => ExternalObjectNameSD;
        public static string RestSettingsSDTName => RestSettingsSDT;

        public static readonly string SessionRunnerPrefix = "gxtest4";
        public static readonly string SessionIdEnvName = "GXTEST_SESSION_ID";
    }
}
