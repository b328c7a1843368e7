/*
 * Implements the MSBuild test-running task, turning string task parameters into ExecutionData
 * settings and then building and running the selected tests. ExecuteTests first gathers tests from
 * TestObjects, then Module, then Type. If nothing needs the runner, it stops before the license
 * check. Otherwise it overrides web, REST, results-file and mock settings, marking each supplied
 * one as fixed. It then initializes the extension, sets up the Executor, optionally builds, and
 * runs. The base class's Execute calls ExecuteTests and turns the returned ExecutionResult into
 * counts and a pass/fail verdict.
 */
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.Utils;
using static Evvidex.GXtest.Common.Misc.Enums;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common.Exceptions;
using Artech.Genexus.Common.Objects;
using Artech.Udm.Framework;
using System;
using Microsoft.Build.Framework;
using Evvidex.GXtest.Tasks.Helpers;
using Artech.Common.Helpers.Encoding;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.Common.Execution;

namespace Evvidex.GXtest.Tasks
{
    /// <summary>
    /// Most parameters are strings so that an empty value means "not supplied". Settings are
    /// overridden only when a value is given.
    /// </summary>
    public class RunTests : RunTestsBase
    {
        public string Browser { get; set; }

        public string BaseURL { get; set; }

        public string FileUploadBasePath { get; set; }

        public string ScreenshotMode { get; set; }

        public string VerifyStopsExecution { get; set; }

        public string FullPageScreenshot { get; set; }

        public string HtmlMode { get; set; }

        public string Arguments { get; set; }

        public string LogLevel { get; set; }

        public string RESTBaseURL { get; set; }

        /// <summary>
        /// Defaults to true, so tests are built before running unless the caller sets it to false.
        /// </summary>
        public bool Build { get; set; } = true;

        /// <summary>
        /// Only matters when Build is true. If it is set, a failed build still lets the tests run.
        /// </summary>
        public bool ContinueOnFailedBuild { get; set; } = false;

        public string UseMock { get; set; }

        public string Module { get; set; }

        /// <summary>
        /// If given, this is the requested results path. After the run it is overwritten with the
        /// path the runner actually used.
        /// </summary>
        [Output]
        public string ResultsFile { get; set; }

        protected override string TaskSectionName => Evvidex.GXtest.Common.Messages.RunTestsTask;

        /// <summary>
        /// Each non-empty property overrides one web setting and sets its matching IsFixed flag.
        /// Values that fail to parse are logged as errors and leave that setting untouched, and
        /// execution continues.
        /// </summary>
        private void LoadWebTestProperties(ExecutionData data)
        {
            if (!string.IsNullOrEmpty(Browser))
            {
                // Enum.TryParse without ignoreCase is case-sensitive, so a name must match the
                // enum member exactly. Numeric strings are also accepted.
                if (Enum.TryParse(Browser, out Evvidex.GXtest.Common.Misc.Enums.Browser browser))
                {
                    data.RunnerExecData.WebSettings.Browser = browser;
                    data.RunnerExecData.WebSettings.BrowserIsFixed = true;
                }
                else
                {
                    ConsoleLog.AddErrorMessage($"Could not recognize '{ Browser }' as a valid web browser");
                }
            }

            if(!string.IsNullOrEmpty(BaseURL))
            {
                data.RunnerExecData.WebSettings.BaseURL = BaseURL;
                data.RunnerExecData.WebSettings.BaseURLIsFixed = true;
            }

            if (!string.IsNullOrEmpty(VerifyStopsExecution))
            {
                // Any value other than "true" in any casing, for example "yes", sets false and
                // still marks the setting fixed.
                data.RunnerExecData.WebSettings.VerifyStopsExecution = VerifyStopsExecution.ToLower() == "true";
                data.RunnerExecData.WebSettings.VerifyStopsExecutionIsFixed = true;
            }

            if (!string.IsNullOrEmpty(FullPageScreenshot))
            {
                data.RunnerExecData.WebSettings.FullPageScreenshot = FullPageScreenshot.ToLower() == "true";
                data.RunnerExecData.WebSettings.FullPageScreenshotIsFixed = true;
            }

            if (!string.IsNullOrEmpty(FileUploadBasePath))
            {
                data.RunnerExecData.WebSettings.FileUploadBasePath = FileUploadBasePath;
                data.RunnerExecData.WebSettings.FileUploadBasePathIsFixed = true;
            }

            if (!string.IsNullOrEmpty(ScreenshotMode))
            {
                // ScreenshotMode and HtmlMode parse into the same CommandsSaveMode enum.
                if (Enum.TryParse(ScreenshotMode, out CommandsSaveMode commandsSaveMode))
                {
                    data.RunnerExecData.WebSettings.ScreenshotMode = commandsSaveMode;
                    data.RunnerExecData.WebSettings.ScreenshotModeIsFixed = true;
                }
                else
                {
                    ConsoleLog.AddErrorMessage($"Could not recognize '{ ScreenshotMode }' as a valid screenshot mode");
                }
            }

            if (!string.IsNullOrEmpty(HtmlMode))
            {
                if (Enum.TryParse(HtmlMode, out CommandsSaveMode htmlSaveMode))
                {
                    data.RunnerExecData.WebSettings.HtmlMode = htmlSaveMode;
                    data.RunnerExecData.WebSettings.HtmlModeIsFixed = true;
                }
                else
                {
                    ConsoleLog.AddErrorMessage($"Could not recognize '{ HtmlMode }' as a valid HTML mode");
                }
            }

            if (!string.IsNullOrEmpty(LogLevel))
            {
                if (Enum.TryParse(LogLevel, out WebLogLevel logLevel))
                {
                    data.RunnerExecData.WebSettings.LogLevel = logLevel;
                    data.RunnerExecData.WebSettings.LogLevelIsFixed = true;
                }
                else
                {
                    ConsoleLog.AddErrorMessage($"Could not recognize '{ LogLevel }' as a valid log level");
                }
            }

            if (!string.IsNullOrEmpty(Arguments))
            {
                data.RunnerExecData.WebSettings.Arguments = Arguments;
                data.RunnerExecData.WebSettings.ArgumentsIsFixed = true;
            }
        }

        /// <summary>
        /// Returns false on hard failures: no KB, no license, an unparsable UseMock, failed
        /// initialization, a failed build, or an empty run. Returns true with empty results when
        /// there is nothing to run.
        /// </summary>
        protected override bool ExecuteTests(out ExecutionResult results)
        {
            results = new ExecutionResult();

            // KB must be checked before GetTestsSelection, which reads KB.DesignModel.
            if (KB == null)
            {
                CommonServices.Output.AddErrorLine(Evvidex.GXtest.Common.Messages.OpenKBFirst);
                return false;
            }

            var data = new ExecutionData(Context, KB.DesignModel, GetTestsSelection());

            // An unknown module name is only reported. Execution continues with whatever
            // TestObjects selected.
            if (!string.IsNullOrEmpty(Module))
            {
                if (!(ObjectHandler.GetObject(KB.DesignModel, "Module", Module) is Artech.Architecture.Common.Objects.Module module))
                    CommonServices.Output.AddErrorLine(String.Format(Evvidex.GXtest.Common.Messages.KBObjectNotFound, Module));
                else
                    data.LoadFromTestsSelection(TestsManager.GetAllEnabledTestsSelection(module));
            }

            // Type is applied when no tests were chosen yet or when it is given explicitly. With
            // nothing chosen and no Type, LoadTestsOfType("") loads nothing, and the next check
            // ends the task.
            if (!data.ThereIsSomethingToRun || !string.IsNullOrEmpty(Type))
                data.LoadTestsOfType(Type);

            // This happens before the license check, so a run with no tests succeeds without a
            // premium license.
            if (!data.RunnerNeeded)
            {
                CommonServices.Output.AddLine(Evvidex.GXtest.Common.Messages.NoTests);
                return true;
            }

            if (!CheckLicense(LicenseLayer.PremiumLayerId, out string errorMessage))
            {
                CommonServices.Output.AddErrorLine(errorMessage);
                return false;
            }
            
            LoadWebTestProperties(data);

            if (!string.IsNullOrEmpty(RESTBaseURL))
            {
                data.RunnerExecData.RestSettings.BaseURL = RESTBaseURL;
                data.RunnerExecData.RestSettings.BaseURLIsFixed = true;
            }

            if(!string.IsNullOrEmpty(ResultsFile))
            {
                data.RunnerExecData.TargetResultsFile = ResultsFile;
                data.RunnerExecData.SetTargetResultsFileAsFixed(true);
            }

            if (!string.IsNullOrEmpty(UseMock))
            {
                // The value is lowercased before bool.TryParse, so "TRUE" parses. Anything that is
                // not true or false aborts the task.
                if(bool.TryParse(UseMock.ToLower(), out var useMock))
                {
                    data.UseMockData = useMock;
                    data.IsUseMockDataFixed = true;
                }
                else
                {
                    CommonServices.Output.AddErrorLine(String.Format(Evvidex.GXtest.Common.Messages.ParseUseMockValueError, UseMock));
                    return false;
                }
            }

            if (!ExtensionInitialization.Initialize(KB.DesignModel))
                return false;

            var executor = new Executor(data);

            // SetUp runs before the build, so data.KeysToBuild is built after the executor has
            // been prepared from the same data.
            executor.SetUp();

            if (Build)
            {
                // A failed build aborts only when ContinueOnFailedBuild is false.
                if (!Builder.Build(KB.DesignModel, data.KeysToBuild, TestsBuildType.Build) && !ContinueOnFailedBuild)
                    return false;
            }

            results = executor.RunTests();
            // The [Output] ResultsFile reports the path the runner ended with, which may differ
            // from what was passed in.
            ResultsFile = data.RunnerExecData.TargetResultsFile;

            // A run that yields zero results counts as failure. The base class then reports the
            // task as failed and does not totalize.
            return (results != null && results.ResultsCount > 0);
        }
    }
}
