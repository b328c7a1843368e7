/*
 * Holds, as nested static classes grouped by area, the fixed strings used as property keys and
 * their human-readable labels. Each private constant is exposed only through a read-only static
 * property that returns it unchanged, so callers get a key by name rather than repeating the
 * literal. Most keys come with a matching display string, though a few (GeneratedObject,
 * TestsBuildType, the domain test values and the mobile version) have no label here. The classes
 * keep no state and need no call order.
 */
namespace Evvidex.GXtest.BL.Package
{
    /// <summary>
    /// Nested classes marked internal, such as Web, Rest, Domain and Mobile, can be reached only
    /// from inside this assembly even though their properties are public; the others are visible to
    /// any referencing assembly.
    /// </summary>
    public static class Properties
    {
        /// <summary>
        /// Mock data keys come in three families, NetFwk, Net and Java, each with a plain key and
        /// an Object key, plus two switches that each come with a label.
        /// </summary>
        public static class Mocking
        {
            private const string MockDataNetFwk = "MockDataNetFwk";
            /// <summary>
            /// The stored text here is "MockDataObjectNetFwk", with Object before NetFwk, while the
            /// constant's name puts it after; code that matches keys sees only the text.
            /// </summary>
            private const string MockDataNetFwkObject = "MockDataObjectNetFwk";
            private const string MockDataNet = "MockDataNet";
            private const string MockDataNetObject = "MockDataObjectNet";
            private const string MockDataJava = "MockDataJava";
            private const string MockDataJavaObject = "MockDataObjectJava";
            /// <summary>
            /// This switch and UseMockData below each pair a key with the label shown for it; of
            /// all the keys in this class, only UseMockData carries a GXtest_ prefix.
            /// </summary>
            private const string IsMockingEnabled = "MockingEnabled";
            private const string IsMockingEnabledDisplay = "Display mock commands";
            private const string UseMockData = "GXtest_UseMockData";
            private const string UseMockDataDisplay = "Use Mock Data";

            /// <summary>
            /// Each getter returns its constant as is, so every call yields the same string;
            /// changing a constant's text changes the key every caller passes.
            /// </summary>
            public static string MockDataNetPropertyName
            {
                get { return MockDataNet; }
            }

            public static string MockDataNetObjectPropertyName
            {
                get { return MockDataNetObject; }
            }

            public static string MockDataNetFwkPropertyName
            {
                get { return MockDataNetFwk; }
            }

            public static string MockDataNetFwkObjectPropertyName
            {
                get { return MockDataNetFwkObject; }
            }

            public static string MockDataJavaPropertyName
            {
                get { return MockDataJava; }
            }

            public static string MockDataJavaObjectPropertyName
            {
                get { return MockDataJavaObject; }
            }

            /// <summary>
            /// In this class the enabled switch's property ends in PropName, while the others end
            /// in PropertyName; callers must use the names as declared.
            /// </summary>
            public static string IsMockingEnabledPropName
            {
                get { return IsMockingEnabled; }
            }

            public static string IsMockingEnabledPropDisplayName
            {
                get { return IsMockingEnabledDisplay; }
            }

            public static string UseMockDataPropertyName
            {
                get { return UseMockData; }
            }

            public static string UseMockDataPropDisplay
            {
                get { return UseMockDataDisplay; }
            }
        }

        /// <summary>
        /// Of the four keys here only RunTestsAfterBuild has a display label; GeneratedObject and
        /// TestsBuildType are exposed as bare keys.
        /// </summary>
        public static class General
        {
            private const string RunTestsAfterBuild = "RunTestsAfterBuild";
            private const string RunTestsAfterBuildDisplay = "Run Tests after build";
            private const string GeneratedObject = "GXtestGeneratedObject";
            private const string TestsBuildType = "TestsBuildType";

            public static string RunTestsAfterBuildPropertyName
            {
                get { return RunTestsAfterBuild; }
            }

            public static string RunTestsAfterBuildPropertyDisplayName
            {
                get { return RunTestsAfterBuildDisplay; }
            }

            public static string GeneratedObjectPropertyName
            {
                get { return GeneratedObject; }
            }

            public static string TestsBuildTypePropertyName
            {
                get { return TestsBuildType; }
            }
        }

        /// <summary>
        /// Web UI test settings as nine key and label pairs, each label starting with "Web UI Test"
        /// except the one for WebArgs.
        /// </summary>
        internal static class Web
        {
            private const string BaseURL = "BaseURL";
            private const string BaseURLDisplay = "Web UI Test base URL";
            private const string VerifyStopsExecution = "VerifyStopsExecution";
            private const string VerifyStopsExecutionDisplay = "Web UI Test verify stops execution";
            private const string FileUploadBasePath = "FileUploadBasePath";
            private const string FileUploadBasePathDisplay = "Web UI Test file upload base path";
            private const string ScreenshotMode = "ScreenshotMode";
            private const string ScreenshotModeDisplay = "Web UI Test screenshot saving mode";
            private const string FullPageScreenshot = "FullPageScreenshot";
            private const string FullPageScreenshotDisplay = "Web UI Test full page screenshot";
            private const string HtmlMode = "HtmlMode";
            private const string HtmlModeDisplay = "Web UI Test HTML saving mode";
            private const string DefaultBrowser = "DefaultBrowser";
            private const string DefaultBrowserDisplay = "Web UI Test default browser";
            /// <summary>
            /// The key is "TestWebArgs" and the label is just "Arguments", unlike its neighbours,
            /// so the label alone does not show that it belongs to the web settings.
            /// </summary>
            private const string WebArgs = "TestWebArgs";
            private const string WebArgsDisplay = "Arguments";
            /// <summary>
            /// Only this key in Web carries the GXtest prefix; the others are unprefixed names such
            /// as "BaseURL".
            /// </summary>
            private const string WebLogLevel = "GXtestWebLogLevel";
            private const string WebLogLevelDisplay = "Web UI Test log level";

            public static string BaseURLPropertyName
            {
                get { return BaseURL; }
            }

            public static string BaseURLPropertyDisplayName
            {
                get { return BaseURLDisplay; }
            }

            public static string VerifyStopsExecutionPropertyName
            {
                get { return VerifyStopsExecution; }
            }

            public static string VerifyStopsExecutionPropertyDisplayName
            {
                get { return VerifyStopsExecutionDisplay; }
            }

            public static string FileUploadBasePathPropertyName
            {
                get { return FileUploadBasePath; }
            }

            public static string FileUploadBasePathPropertyDisplayName
            {
                get { return FileUploadBasePathDisplay; }
            }

            public static string ScreenshotModePropertyName
            {
                get { return ScreenshotMode; }
            }

            public static string ScreenshotModePropertyDisplayName
            {
                get { return ScreenshotModeDisplay; }
            }

            public static string FullPageScreenshotPropertyName
            {
                get { return FullPageScreenshot; }
            }

            public static string FullPageScreenshotPropertyDisplayName
            {
                get { return FullPageScreenshotDisplay; }
            }

            public static string HtmlModePropertyName
            {
                get { return HtmlMode; }
            }

            public static string HtmlModePropertyDisplayName
            {
                get { return HtmlModeDisplay; }
            }

            public static string DefaultBrowserPropertyName
            {
                get { return DefaultBrowser; }
            }

            public static string DefaultBrowserPropertyDisplayName
            {
                get { return DefaultBrowserDisplay; }
            }

            public static string WebArgsPropertyName
            {
                get { return WebArgs; }
            }

            public static string WebArgsPropertyDisplayName
            {
                get { return WebArgsDisplay; }
            }

            public static string WebLogLevelPropertyName
            {
                get { return WebLogLevel; }
            }

            public static string WebLogLevelPropertyDisplayName
            {
                get { return WebLogLevelDisplay; }
            }
        }

        /// <summary>
        /// Holds one key and label for a REST test base URL; its key, unlike the Web base URL key,
        /// has the GXtest prefix, so the two key strings differ.
        /// </summary>
        internal static class Rest
        {
            private const string RESTBaseURL = "GXtestRESTBaseURL";
            private const string RESTBaseURLDisplay = "Rest Test base URL";

            public static string RESTBaseURLPropertyName
            {
                get { return RESTBaseURL; }
            }

            public static string RESTBaseURLPropertyDisplayName
            {
                get { return RESTBaseURLDisplay; }
            }
        }

        /// <summary>
        /// Key and label named for ignoring an object in test coverage; the key uses a lower-case
        /// gxtest_ prefix, so code comparing keys case-sensitively must use this exact text.
        /// </summary>
        public static class KBObjects
        {
            private const string IgnoreForTestCoverage = "gxtest_ignoreForTestCoverage";
            private const string IgnoreForTestCoverageDisplay = "Ignore for Test Coverage";

            public static string IgnoreForTestCoveragePropertyName
            {
                get { return IgnoreForTestCoverage; }
            }

            public static string IgnoreForTestCoverageDisplayName
            {
                get { return IgnoreForTestCoverageDisplay; }
            }
        }

        /// <summary>
        /// Exposes a single key, "TestValues", with no display label, and only inside this
        /// assembly.
        /// </summary>
        internal static class Domain
        {
            private const string DomainTestValues = "TestValues";

            public static string DomainTestValuesPropertyName
            {
                get { return DomainTestValues; }
            }
        }

        /// <summary>
        /// Keys for running and showing unit tests, each with a label, plus a nested Generation
        /// class for data-set generation settings.
        /// </summary>
        public static class Unit
        {
            /// <summary>
            /// This key carries the GXtest prefix while ShowTestsAsObjectsChildren below does not,
            /// so the two follow different naming in the stored text.
            /// </summary>
            private const string RunUnitTestsTreeLevel = "GXtestRunUnitTestsTreeLevel";
            private const string RunUnitTestsTreeLevelDisplay = "Run Unit Tests level";
            private const string ShowTestsAsObjectsChildren = "ShowTestsAsObjectsChildren";
            private const string ShowTestsAsObjectsChildrenDisplay = "Display Unit Tests as children";

            public static string RunUnitTestsTreeLevelPropName
            {
                get { return RunUnitTestsTreeLevel; }
            }

            public static string RunUnitTestsTreeLevelPropDisplayName
            {
                get { return RunUnitTestsTreeLevelDisplay; }
            }

            public static string ShowTestsAsObjectsChildrenPropertyName
            {
                get { return ShowTestsAsObjectsChildren; }
            }

            public static string ShowTestsAsObjectsChildrenDisplayName
            {
                get { return ShowTestsAsObjectsChildrenDisplay; }
            }

            /// <summary>
            /// Three key and label pairs for generating unit test data: the count of data sets, the
            /// algorithm and the source of parameter values.
            /// </summary>
            public static class Generation
            {
                /// <summary>
                /// These keys begin with an underscore, as in "_dataSetsGenCount"; the public
                /// property names drop the underscore, and DataSetsCountPropertyName also drops
                /// "Gen".
                /// </summary>
                private const string DataSetsGenCount = "_dataSetsGenCount";
                private const string DataSetsGenCountDisplay = "Data sets count";
                private const string GenerationAlgorithm = "_generationAlgorithm";
                private const string GenerationAlgorithmDisplay = "Algorithm";
                private const string ParameterValuesSource = "_parameterValuesSource";
                private const string ParameterValuesSourceDisplay = "Parameter values";

                public static string DataSetsCountPropertyName
                {
                    get { return DataSetsGenCount; }
                }

                public static string DataSetsCountPropertyDisplayName
                {
                    get { return DataSetsGenCountDisplay; }
                }

                public static string GenerationAlgorithmPropertyName
                {
                    get { return GenerationAlgorithm; }
                }

                public static string GenerationAlgorithmPropertyDisplayName
                {
                    get { return GenerationAlgorithmDisplay; }
                }

                public static string ParameterValuesSourcePropertyName
                {
                    get { return ParameterValuesSource; }
                }

                public static string ParameterValuesSourcePropertyDisplayName
                {
                    get { return ParameterValuesSourceDisplay; }
                }
            }
        }

        /// <summary>
        /// Exposes one key, "GXtest_UITestSDVersion", with no label, visible only inside this
        /// assembly.
        /// </summary>
        internal static class Mobile
        {
            private const string UITestSDVersion = "GXtest_UITestSDVersion";

            public static string UITestSDVersionPropertyName
            {
                get { return UITestSDVersion; }
            }
        }
    }
}
