/*
 * Turns a test selection into runner-ready execution data. It collects SD test names, builds
 * runner suites from suite objects in the design model, and records the KB object keys that need
 * building. Settings for namespace, REST and web tests are then filled from model properties,
 * except where a value is marked fixed. LoadFromTestsSelection should run before
 * LoadDefaultProperties, because the latter only fills web and REST settings when the loaded
 * runner data contains such tests. ExecutionUtils assembles the command-line arguments that launch
 * the Java, .NET Framework or .NET runner with an execution data file.
 */
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Execution;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.Common.Utils;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Entities;
using Artech.Udm.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Evvidex.GXtest.BL.TestExecution
{
    /// <summary>
    /// Holds one run's design and target models, its operation context, the runner data, the SD
    /// test names and the set of keys to build. Constructors either receive a context or create one
    /// from the design model.
    /// </summary>
    public class ExecutionData
    {

        /// <summary>
        /// Throws when context or design is null. The target model comes from the design model's
        /// environment and stays null if that chain is null. No tests are loaded here.
        /// </summary>
        public ExecutionData(OperationContext context, KBModel design)
        {
            if (context == null || design == null)
            {
                throw new InvalidOperationException(UntranslatedMsgs.ContextDesignTargetNull);
            }
            OperationContext = context;
            DesignModel = design;
            TargetModel = design?.Environment?.TargetModel;
        }

        /// <summary>
        /// Unlike the other constructors, this one does no null check before creating the context
        /// and loading the selection.
        /// </summary>
        public ExecutionData(KBModel design, TestsSelection testsSelection)
        {
            DesignModel = design;
            TargetModel = design?.Environment?.TargetModel;
            OperationContext = new OperationContext(design);
            LoadFromTestsSelection(testsSelection);
        }
        /// <summary>
        /// Takes the target model explicitly instead of deriving it, so all three models and
        /// context are required.
        /// </summary>
        public ExecutionData(OperationContext context, KBModel design, KBModel target, TestsSelection testsSelection)
        {
            if (context == null || design == null || target == null)
            {
                throw new InvalidOperationException(UntranslatedMsgs.ContextDesignTargetNull);
            }
            OperationContext = context;
            DesignModel = design;
            TargetModel = target;            
            LoadFromTestsSelection(testsSelection);
        }
        
        public ExecutionData(OperationContext context, KBModel design, TestsSelection testsSelection)
        {
            if (context == null || design == null)
            {
                throw new InvalidOperationException(UntranslatedMsgs.ContextDesignTargetNull);
            }
            OperationContext = context;
            DesignModel = design;
            TargetModel = design?.Environment?.TargetModel;
            LoadFromTestsSelection(testsSelection);
        }

        /// <summary>
        /// Only the design model is needed; the context is built from it and no tests are loaded.
        /// </summary>
        public ExecutionData(KBModel design)
        {
            if (design == null)
            {
                throw new InvalidOperationException(UntranslatedMsgs.DesignModelNull);
            }
            OperationContext = new OperationContext(design);
            DesignModel = design;
            TargetModel = design?.Environment?.TargetModel;
        }

        public OperationContext OperationContext { get; set; }

        public KBModel DesignModel { get; set; }
        public KBModel TargetModel { get; set; }

        public RunnerExecutionData RunnerExecData { get; set; } = new RunnerExecutionData();

        /// <summary>
        /// A set, so a key reached through a test, a setup or teardown object and AllKeys is stored
        /// once.
        /// </summary>
        public HashSet<EntityKey> KeysToBuild { get; set; } = new HashSet<EntityKey>();

        public List<string> SDTests { get; set; } = new List<string>();

        public bool RunnerNeeded
        {
            get
            {
                // Lifted nullable addition: if Tests or Suites is null the sum is null and the
                // comparison below is false. Example: 0 tests and 2 suites give 2, so true; null
                // tests and 3 suites give null, so false.
                int? testsCount = RunnerExecData?.Tests?.Count + RunnerExecData.Suites?.Count;
                return testsCount > 0;
            }
        }

        public bool ThereIsSomethingToRun
        {
            get
            {
                return RunnerNeeded || SDTests?.Count > 0;
            }
        }
        /// <summary>
        /// KB location, then the target path, then "web". SetDefaultFilesLocations places the
        /// internal results file here.
        /// </summary>
        public string TargetEnvWebDir => System.IO.Path.Combine(DesignModel.KB.Location, TargetModel.TargetPath, "web");

        public bool UseMockData { get; set; } = true;

        public bool IsUseMockDataFixed { get; set; } = false;


        /// <summary>
        /// Mobile test names go first, then runner tests and suites are loaded. Each suite's tests
        /// are split into SD names for SDTests and other tests whose KB objects are added to
        /// KeysToBuild. Suites with only SD tests are dropped from the runner, and finally every
        /// parseable key in the selection is added.
        /// </summary>
        public void LoadFromTestsSelection(TestsSelection testsSelection)
        {
            if (testsSelection.MobileTestsNames?.Count > 0)
            {
                SDTests.AddRange(testsSelection.MobileTestsNames);
            }
            LoadRunnerExecData(DesignModel, testsSelection);
            List<string> suiteNamesToRemove = new List<string>();
            foreach (Suite testSuite in RunnerExecData.Suites)
            {
                foreach (Test test in testSuite.Tests)
                {
                    if (test.TestType == Common.Misc.Enums.TestType.SD)
                    {
                        // An SD test is queued once per iteration. Example: Iterations 3 adds its
                        // name three times, and 0 or less adds nothing.
                        for (int i = 0; i < test.Iterations; i++)
                        {
                            SDTests.Add(test.Name);
                        }
                    }
                    else
                    {
                        // Resolves the test by qualified name in the design model so its key can
                        // be built before running.
                        KBObject testObject = DesignModel.Objects.Get(string.Empty, new QualifiedName(test.Name));
                        KeysToBuild.Add(testObject.Key);
                    }
                }
                // True only for a non-empty suite with at least one non-SD test. An empty suite
                // gives false but is not removed, because the else branch checks the count again.
                bool thereIsAnyNonMobileTest = testSuite.Tests?.Count > 0 && !testSuite.Tests.TrueForAll(t => t.TestType == Common.Misc.Enums.TestType.SD);
                if (thereIsAnyNonMobileTest)
                {
                    // Setup and teardown objects are built only when the suite still runs non-SD
                    // tests; empty names, which CreateFromSuiteObject uses for absent objects, are
                    // skipped.
                    if (!string.IsNullOrEmpty(testSuite.SetUpObjectName))
                    {
                        KBObject setUpProcObject = DesignModel.Objects.Get(string.Empty, new QualifiedName(testSuite.SetUpObjectName));
                        KeysToBuild.Add(setUpProcObject.Key);
                    }
                    if (!string.IsNullOrEmpty(testSuite.TearDownObjectName))
                    {
                        KBObject tearDownProcObject = DesignModel.Objects.Get(string.Empty, new QualifiedName(testSuite.TearDownObjectName));
                        KeysToBuild.Add(tearDownProcObject.Key);
                    }
                }
                else
                {
                    // Suites made only of SD tests are marked for removal, with warnings that
                    // their setup and teardown will not run. Empty suites are kept without any
                    // warning.
                    if (testSuite.Tests?.Count > 0)
                    {
                        suiteNamesToRemove.Add(testSuite.Name);
                        ConsoleLog.AddWarningMessage(string.Format(Messages.TestSuiteOnlyMobileTests, testSuite.Name));
                        if (!string.IsNullOrEmpty(testSuite.SetUpObjectName))
                        {
                            ConsoleLog.AddWarningMessage(string.Format(Messages.SetUpProcWontExecute, testSuite.SetUpObjectName, testSuite.Name));
                        }
                        if (!string.IsNullOrEmpty(testSuite.TearDownObjectName))
                        {
                            ConsoleLog.AddWarningMessage(string.Format(Messages.TearDownProcWontExecute, testSuite.TearDownObjectName, testSuite.Name));
                        }
                    }
                }
            }
            // Removal happens after the loop because changing Suites while enumerating it would
            // break the foreach. Matching is by name, so every suite with a marked name is
            // removed.
            RunnerExecData.Suites.RemoveAll(s => suiteNamesToRemove.Contains(s.Name));
            foreach (string key in testsSelection.AllKeys)
            {
                // Strings that are not valid entity keys are skipped silently; a new key built
                // from the parsed one is stored.
                if (EntityKey.TryParse(key, out EntityKey entityKey))
                {
                    KeysToBuild.Add(new EntityKey(entityKey));
                }
            }
        }

        /// <summary>
        /// Runner tests are copied as given. Suite names that do not resolve to a TestSuite object
        /// in the model are skipped without a message.
        /// </summary>
        private void LoadRunnerExecData(KBModel model, TestsSelection testsSelection)
        {
            RunnerExecData.Tests.AddRange(testsSelection.RunnerTests);
            foreach (string testSuiteName in testsSelection.Suites)
            {
                TestSuite testSuiteObject = TestSuite.Get(model, testSuiteName);
                if (testSuiteObject != null)
                {
                    RunnerExecData.Suites.Add(CreateFromSuiteObject(testSuiteObject));
                }
            }
        }

        /// <summary>
        /// Fills the namespace, then REST settings, then web settings; each step reads the current
        /// target model.
        /// </summary>
        public void LoadDefaultProperties(GeneratorType generatorType)
        {
            LoadKBNamespace(generatorType);
            LoadRestTestProperties();
            LoadWebTestProperties();
        }

        internal void LoadWebTestProperties()
        {
            // Nothing is loaded unless the runner data holds a web test.
            if (RunnerExecData.AnyWebTest())
            {
                // The base URL is refreshed when it is not fixed, and also when it is fixed but
                // empty.
                if (!RunnerExecData.WebSettings.BaseURLIsFixed || string.IsNullOrEmpty(RunnerExecData.WebSettings.BaseURL))
                {
                    string baseURL = TargetModel.GetPropertyValueString(Properties.Web.BaseURLPropertyName);
                    if (string.IsNullOrEmpty(baseURL))
                    {
                        // Falls back to the generator's WebRoot and writes it back to the target
                        // model, so the base URL property holds a value from then on.
                        baseURL = TargetModel.GetAs<GxModel>().Generator.Properties.GetPropertyValueString("WebRoot");
                        TargetModel.SetPropertyValue(Properties.Web.BaseURLPropertyName, baseURL);
                    }
                    RunnerExecData.WebSettings.BaseURL = baseURL;
                }
                if (!RunnerExecData.WebSettings.ScreenshotModeIsFixed)
                {
                    RunnerExecData.WebSettings.ScreenshotMode = (Common.Misc.Enums.CommandsSaveMode)TargetModel.GetPropertyValue(Properties.Web.ScreenshotModePropertyName);
                }
                if (!RunnerExecData.WebSettings.FullPageScreenshotIsFixed)
                {
                    RunnerExecData.WebSettings.FullPageScreenshot = (bool)TargetModel.GetPropertyValue(Properties.Web.FullPageScreenshotPropertyName);
                }
                if (!RunnerExecData.WebSettings.HtmlModeIsFixed)
                {
                    RunnerExecData.WebSettings.HtmlMode = (Common.Misc.Enums.CommandsSaveMode)TargetModel.GetPropertyValue(Properties.Web.HtmlModePropertyName);
                }
                if (!RunnerExecData.WebSettings.LogLevelIsFixed)
                {
                    RunnerExecData.WebSettings.LogLevel = (Common.Misc.Enums.WebLogLevel)TargetModel.GetPropertyValue(Properties.Web.WebLogLevelPropertyName);
                }
                if (!RunnerExecData.WebSettings.BrowserIsFixed)
                {
                    // Browser and arguments are read from the design model, while the other web
                    // settings come from the target model.
                    RunnerExecData.WebSettings.Browser = (Common.Misc.Enums.Browser)DesignModel.GetPropertyValue(Properties.Web.DefaultBrowserPropertyName);
                }
                if (!RunnerExecData.WebSettings.ArgumentsIsFixed)
                {
                    RunnerExecData.WebSettings.Arguments = DesignModel.GetPropertyValueString(Properties.Web.WebArgsPropertyName);
                }
                if (!RunnerExecData.WebSettings.VerifyStopsExecutionIsFixed)
                {
                    RunnerExecData.WebSettings.VerifyStopsExecution = TargetModel.GetPropertyValue<bool>(Properties.Web.VerifyStopsExecutionPropertyName);
                }
                // Same rule as the base URL: a fixed but empty upload path is still replaced.
                if (!RunnerExecData.WebSettings.FileUploadBasePathIsFixed || string.IsNullOrEmpty(RunnerExecData.WebSettings.FileUploadBasePath))
                {
                    RunnerExecData.WebSettings.FileUploadBasePath = TargetModel.GetPropertyValueString(Properties.Web.FileUploadBasePathPropertyName);
                }
            }
        }
        /// <summary>
        /// The results file goes to the KB location unless it is fixed. The internal results file
        /// is always reset under the target web directory.
        /// </summary>
        internal void SetDefaultFilesLocations()
        {
            if (!RunnerExecData.IsTargetResultsFileFixed())
            {
                RunnerExecData.TargetResultsFile = Path.Combine(DesignModel.KB.Location, Settings.ConfigSettings.TestResultFileName);
            }
            RunnerExecData.InternalResultsFile = Path.Combine(TargetEnvWebDir, "gxtest4");
        }

        /// <summary>
        /// Java generators take the namespace from PACKAGE; .NET Core and .NET generators both take
        /// it from CSHARP_NAME_SPACE. Any other generator leaves KBNamespace unchanged.
        /// </summary>
        internal void LoadKBNamespace(GeneratorType generatorType)
        {
            if (KBManager.IsJavaGenerator(generatorType))
            {
                RunnerExecData.KBNamespace = TargetModel.GetAs<GxModel>().Generator.Properties.GetPropertyValueString("PACKAGE");
            }
            else if (KBManager.IsNetCoreGenerator(generatorType))
            {
                RunnerExecData.KBNamespace = TargetModel.GetAs<GxModel>().Generator.Properties.GetPropertyValueString("CSHARP_NAME_SPACE");
            }
            else if (KBManager.IsDotNetGenerator(generatorType))
            {
                RunnerExecData.KBNamespace = TargetModel.GetAs<GxModel>().Generator.Properties.GetPropertyValueString("CSHARP_NAME_SPACE");
            }
        }

        public void SetRunnerExecutionDataForDeploy()
        {
            // For the deploy, the execution data file is created in the same directory where it's executed, we set the results file in the same path, so we clean all the other paths specified in the property.
            RunnerExecData.TargetResultsFile = Settings.ConfigSettings.TestResultFileName;
            // Both paths become bare file names, overriding even a fixed results file, unlike
            // SetDefaultFilesLocations.
            RunnerExecData.InternalResultsFile = "gxtest4";
        }

        internal void LoadRestTestProperties()
        {
            // Runs only for REST tests with an unfixed base URL; a fixed empty URL is kept, unlike
            // the web base URL.
            if (RunnerExecData.AnyRestTest() && !RunnerExecData.RestSettings.BaseURLIsFixed)
            {
                string baseURL = TargetModel.GetPropertyValue<string>(Properties.Rest.RESTBaseURLPropertyName);

                if (string.IsNullOrEmpty(baseURL))
                {
                    // The computed URL is stored on the target model and logged, so later runs
                    // read it from the property.
                    baseURL = Helper.GetRestBaseURL(TargetModel);
                    TargetModel.SetPropertyValue(Properties.Rest.RESTBaseURLPropertyName, baseURL);
                    ConsoleLog.AddInfoMessage(string.Format(Messages.RestBaseURLSetAuto, baseURL));
                }
                RunnerExecData.RestSettings.BaseURL = baseURL;
            }
        }

        /// <summary>
        /// Setup and teardown names become full qualified names, or an empty string when absent,
        /// which the IsNullOrEmpty checks in LoadFromTestsSelection rely on. Steps become tests in
        /// their defined order.
        /// </summary>
        private Suite CreateFromSuiteObject(TestSuite testSuite)
        {
            Suite suite = new Suite()
            {
                Name = testSuite.QualifiedNameString,
                ContinueOnError = testSuite.ContinueOnError,
                RetriesOnError = testSuite.RetriesOnError,
                SetUpObjectName = testSuite.SetupObject?.GetFullQualifiedName(testSuite.Model) ?? string.Empty,
                TearDownObjectName = testSuite.TeardownObject?.GetFullQualifiedName(testSuite.Model) ?? string.Empty
            };
            if (testSuite.Definition.Steps != null && testSuite.Definition.Steps.Count > 0)
            {
                foreach (TestSuiteStep suiteRow in testSuite.Definition.Steps)
                {
                    suite.Tests.Add(TestsManager.GetTestInfo(suiteRow));
                }
            }
            return suite;
        }
    }

    /// <summary>
    /// Holds the trace file names and builds the arguments that start the runner for each platform.
    /// </summary>
    internal static class ExecutionUtils
    {
        internal const string TraceFilePrefix = "gxtestTraceFile";
        internal const string TraceFileNameDefault = "gxperf.gxd";

        /// <summary>
        /// The extension version is read from the executing assembly, and the module version from
        /// the design model's installed module.
        /// </summary>
        internal static GXtestVersion GetCurrentVersions(KBModel designModel)
        {
            return new GXtestVersion
            {
                Extension = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                Module = ModuleManager.GetInstalledGXtestModuleVersion(designModel)
            };
        }

        /// <summary>
        /// Builds the Java arguments. The gxperf property pointing at the default trace file is
        /// added only with coverage on. The classpath lists "*", the generator classpath, the
        /// system classpath, the runner jar and the modules folder, followed by the runner class
        /// and the quoted data file. Null interpreter options become empty.
        /// </summary>
        internal static string GetJavaExecutionCommandParameters(GxGenerator generator, bool isCoverageEnabled, string executionDataFilePath, bool isSpringBoot)
        {
            string gxperfArg = isCoverageEnabled ? $" -Dgxperf={TraceFileNameDefault}" : string.Empty;
            string gxClasspath = generator.Properties.GetPropertyValueString("Classpath");
            // Ensures a trailing separator so appended entries do not merge with the last one.
            // Example: "a.jar" becomes "a.jar;", while "a.jar;" is unchanged.
            gxClasspath = !gxClasspath.EndsWith(";") ? gxClasspath + ";" : gxClasspath;
            if(isSpringBoot)
            {
                // Spring Boot builds also need the compiled classes folder and the dependency
                // folders on the classpath.
                gxClasspath += @".\build\classes\java\main;gxtestdependencies\*;GAMLibraries\*;";
            }

            string sysClasspath = generator.Properties.GetPropertyValueString("SystemClasspath");
            sysClasspath = !sysClasspath.EndsWith(";") ? sysClasspath + ";" : sysClasspath;
            string interpreterOptions = generator.Properties.GetPropertyValueString("InterpreterOptions") ?? string.Empty;
            return $@"{gxperfArg} {interpreterOptions} -cp """"*"";{gxClasspath}{sysClasspath}"
            + $@"GXtestRunner.jar;.\modules\*"" GXtestRunner ""{executionDataFilePath}""";
        }
        internal static string GetNetFrameworkCommandParameters(string executionDataFilePath)
        {
            // The .NET Framework runner takes only the quoted data file path.
            return $"\"{executionDataFilePath}\"";
        }
        internal static string GetDotNetCommandParameters(string executionDataFilePath, string targetEnvWebPath)
        {
            // The runner dll sits in the bin folder under the given web path. Example: web path
            // "C:\kb\t\web" and file "d.json" give "C:\kb\t\web\bin\GXtestRunner.dll" and
            // "d.json", each quoted and separated by a space.
            return $"\"{System.IO.Path.Combine(targetEnvWebPath, "bin", "GXtestRunner.dll")}\" \"{executionDataFilePath}\"";
        }
    }
}
