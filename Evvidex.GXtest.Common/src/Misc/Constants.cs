/*
 * Gathers string literals used across the library: file names and suffixes, property and
 * capability names, an element tag, object names and session values. Most values are private
 * constants exposed through read-only static properties. Two are public constants, and the two
 * session values are static readonly fields.
 */
using Evvidex.GXtest.Common.Misc;

namespace Evvidex.GXtest.Common.Misc
{
    public static class Constants
    {
        /// <summary>
        /// Three pairs hold identical text: MockDataFileSuffix and MockingDataFileSuffix,
        /// MockRecFlagFile and MockingSetFile, MockCountFile and CacheCountFile. The properties of
        /// each pair therefore return the same string.
        /// </summary>
        private const string MockDataFileSuffix = "_mockingData.json";
        private const string MockRecFlagFile = "mockingSET.json";
        private const string MockCountFile = "lastMockingRecordingCacheCount.txt";
        private const string MockingDataFileSuffix = "_mockingData.json";
        private const string MockingSetFile = "mockingSET.json";
        private const string CacheCountFile = "lastMockingRecordingCacheCount.txt";
        private const string WebDriversPathCapability = "webdriverspath";
        private const string BaseURLProperty = "BaseURL";
        private const string DefaultBrowserProperty = "DefaultBrowser";
        private const string FileUploadBasePathProperty = "FileUploadBasePath";
        private const string HtmlModeProperty = "HtmlMode";
        private const string ScreenshotModeProperty = "ScreenshotMode";
        private const string WebArgsProperty = "TestWebArgs";
        private const string RunAfterBuildProperty = "RunTestsAfterBuild";
        private const string MockDataProperty = "GXtest_UseMockData";
        private const string ErrorElementTag = "a";
        private const string ExternalObjectNameWeb = "Webdriver";
        private const string ExternalObjectNameSD = "UITestSD";
        private const string RestSettingsSDT = "RestSettings";
        /// <summary>
        /// Because these two are public const, their values are copied into calling assemblies at
        /// compile time, unlike the property-backed values, which are read at run time.
        /// </summary>
        public const string TestCaseID = "TestCaseId";
        public const string ExpectedStatusCode = "ExpectedStatusCode";

        public static string MockDataFileNameSuffix => MockDataFileSuffix;
        public static string MockRecFlagFileName => MockRecFlagFile;
        public static string MockCountFileName => MockCountFile;
        public static string MockingDataFileNameSuffix => MockingDataFileSuffix;
        public static string MockingSetFileName => MockingSetFile;
        public static string CacheCountFileName => CacheCountFile;
        public static string WebDriversPath => WebDriversPathCapability;
        public static string ErrorElementTagName => ErrorElementTag;
        
        public static string EXONameWeb => ExternalObjectNameWeb;
        public static string EXONameSD => ExternalObjectNameSD;
        /// <summary>
        /// EXONameSD and EXOName_SD return the same value.
        /// </summary>
        public static string EXOName_SD => ExternalObjectNameSD;
        public static string RestSettingsSDTName => RestSettingsSDT;

        public static string BaseURLPropertyName => BaseURLProperty;
        public static string DefaultBrowserPropName => DefaultBrowserProperty;
        public static string FileUploadBasePathPropName => FileUploadBasePathProperty;
        public static string HtmlMode => HtmlModeProperty;
        public static string ScreenshotMode => ScreenshotModeProperty;
        public static string WebArgsPropName => WebArgsProperty;
        public static string RunAfterBuildPropName => RunAfterBuildProperty;
        public static string MockDataPropName => MockDataProperty;

        /// <summary>
        /// These are static readonly rather than const, so referencing assemblies read the current
        /// value at run time.
        /// </summary>
        public static readonly string SessionRunnerPrefix = "gxtest4";
        public static readonly string SessionIdEnvName = "GXTEST_SESSION_ID";
    }
}
