/*
 * Runs a test execution for a knowledge base model. It checks that there is something to run and a
 * license. It prepares mocking and coverage, then launches an external runner process suited to
 * the model's generator type (Java, .NET Core or .NET Framework) and reads the XML results that
 * process writes. It attaches coverage percentages, then runs smart-device tests through the
 * platform's mobile runner and saves the merged result to a history folder. RunTests drives every
 * private step, and RunMockRecordingUnitTest sets recordingMock before delegating to it. Instance
 * fields carry state between the steps of one run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.Mock;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.Common.Utils;
using Artech.Architecture.Common.Objects;
using Artech.Common.Capabilities;
using Artech.Common.Collections;
using Artech.Common.Exceptions;
using Artech.Common.Helpers.IO;
using Artech.Debugx.Common.Coverage;
using Artech.Debugx.Common.Performance;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Capabilities;
using Artech.Genexus.Common.Entities;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Run;
using Artech.Genexus.Common.Services;
using Artech.Udm.Framework;

namespace Evvidex.GXtest.BL.TestExecution
{
    public class Executor
    {
        #region Fields
        /// <summary>
        /// Holds the runner process id from just after Start until it exits, and -1 otherwise;
        /// being public and static, it is readable without an Executor instance.
        /// </summary>
        public static int CurrentExecutionProcessId = -1;

        /// <summary>
        /// Matched against each generator's Generator value in RunSDTests to find the smart devices
        /// generator of the target model.
        /// </summary>
        private const int SmartDevicesGeneratorId = 26;

        private ExecutionData executionData;
        /// <summary>
        /// Starts as an empty result so RunTests can still add smart-device results and return a
        /// non-null value when no runner results file is read; reading the runner's XML replaces it
        /// wholesale.
        /// </summary>
        private ExecutionResult executionResult = new ExecutionResult();
        private CoverageData coverageData;
        private GeneratorType generatorType;
        /// <summary>
        /// Unique per Executor; it names the serialized execution data file and the Java runner's
        /// session variable, so executions sharing a KB folder get distinct files.
        /// </summary>
        private Guid guid = Guid.NewGuid();
        /// <summary>
        /// Set in SetUpCoverage and read when building runner arguments and when processing
        /// coverage afterwards.
        /// </summary>
        private bool runningWithCoverage;
        /// <summary>
        /// Set only by RunMockRecordingUnitTest and never cleared, so any later RunTests call on
        /// the same instance also runs in recording mode.
        /// </summary>
        private bool recordingMock;
        #endregion

        #region Constructor
        /// <summary>
        /// Resolves the generator type once from the design model; every later Java, .NET Core or
        /// .NET Framework decision uses this cached value.
        /// </summary>
        public Executor(ExecutionData data)
        {
            executionData = data;
            generatorType = KBManager.GetGeneratorType(data.DesignModel);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns at once when RunnerNeeded is false. Otherwise a false result from extension
        /// initialization throws before the UI objects files are prepared.
        /// </summary>
        public void SetUp()
        {
            if (!executionData.RunnerNeeded)
                return;

            ConsoleLog.AddInfoMessage(Messages.SettingUpTests, "");

            if (!ExtensionInitialization.Initialize(executionData.DesignModel))
                throw new Exception(Messages.TestsInitializationFailed);

            UIObjectsInitializer.InitializeUIObjectsFiles(executionData.DesignModel,
                                                          executionData.TargetModel.Environment.TargetModel);
            ConsoleLog.AddInfoMessage(Messages.SetUpSuccess, "");
        }
        /// <summary>
        /// Returns null without running when there are no runner tests or the basic license layer
        /// check fails; otherwise it marks recording mode and returns whatever RunTests returns.
        /// </summary>
        public ExecutionResult RunMockRecordingUnitTest()
        {
            if (executionData.RunnerExecData.Tests != null && executionData.RunnerExecData.Tests.Count > 0)
            {
                var licenseResult = LicenseManager.CheckLicense(executionData.OperationContext, LicenseLayer.BasicLayerId);
                if (!licenseResult.OK)
                {
                    ConsoleLog.AddErrorMessage(licenseResult.Message, true, true);
                    return null;
                }
                recordingMock = true;
                return RunTests();
            }
            return null;
        }
        /// <summary>
        /// Exceptions from any step are caught and logged, and show up only as a failed section
        /// status, so callers get the current, possibly partial, executionResult rather than an
        /// exception.
        /// </summary>
        public ExecutionResult RunTests()
        {
            // Stays empty unless mock play mode is set up below; the finally block hands it to
            // Mocking.DisableCache in every case.
            string currentMockDir = string.Empty;
            bool res = true;
            try
            {
                // Throwing sends the nothing-to-run case through the shared catch, so it is logged
                // and the section closes as failed.
                if (!executionData.ThereIsSomethingToRun)
                {
                    res = false;
                    throw new Exception(Messages.NoTestToRun);
                }

                var licenseResult = LicenseManager.CheckLicense(executionData);

                if (!licenseResult.OK)
                {
                    throw new Exception(licenseResult.Message);
                }

                ConsoleLog.StartSectionLog(Messages.RunTestsSectionName);

                if (executionData.RunnerNeeded)
                {
                    // Mock file names are loaded only for playback, never while recording mocks.
                    if (!recordingMock && ShouldUseMockData())
                        TestsManager.LoadMockFileNames(executionData.RunnerExecData, executionData.DesignModel);

                    executionData.LoadDefaultProperties(generatorType);
                    executionData.SetDefaultFilesLocations();

                    if (!recordingMock && Mocking.IsMockingAvailable(generatorType) && executionData.RunnerExecData.AnyMockedTest())
                        Mocking.SetUpPlayMode(executionData.DesignModel.KB.Location, executionData.TargetModel.TargetPath, generatorType, out currentMockDir);

                    SetUpCoverage();

                    // Removing a stale results file first means the File.Exists check after the
                    // runner only succeeds if this run wrote the file.
                    if (File.Exists(executionData.RunnerExecData.TargetResultsFile))
                    {
                        File.Delete(executionData.RunnerExecData.TargetResultsFile);
                    }
                    res = ExecuteTestsRunner();
                    // Coverage is processed only after results are read, because it writes
                    // percentages onto those test results.
                    if (File.Exists(executionData.RunnerExecData.TargetResultsFile))
                    {
                        executionResult = TestResultsReader.ReadResultsFromXML(executionData.RunnerExecData.TargetResultsFile);
                        ProcessCoverageData();
                    }

                    // After a runner failure the result may lack timestamps, so missing Start and
                    // End are set to the current time.
                    if (!res)
                    {
                        if (executionResult.Start == DateTime.MinValue)
                            executionResult.Start = DateTime.Now;
                        if (executionResult.End == DateTime.MinValue)
                            executionResult.End = DateTime.Now;
                    }

                    TestsManager.LoadCancelledObjects(executionData, executionResult);
                }

                // Smart-device tests run only if the steps before succeeded, and their results are
                // appended to the same TestResults list.
                if (res && executionData.SDTests != null && executionData.SDTests.Count > 0)
                {
                    ConsoleLog.AddInfoMessage(Messages.SDExecStarted, "");
                    bool sdTestRunResult;
                    executionResult.TestResults.AddRange(RunSDTests(executionData.SDTests, out sdTestRunResult));
                    ConsoleLog.AddInfoMessage(Messages.SDExecFinished, "");
                    // Missing start and end times are taken from the first and last entries in
                    // TestResults, each cast to RunnableResult.
                    if (executionResult.TestResults.Count > 0)
                    {
                        if (executionResult.Start == DateTime.MinValue)
                            executionResult.Start = ((RunnableResult)executionResult.TestResults[0]).Start;
                        if (executionResult.End == DateTime.MinValue)
                            executionResult.End = ((RunnableResult)executionResult.TestResults[executionResult.TestResults.Count - 1]).End;
                    }

                    res = res && sdTestRunResult;
                }
                // Inside the try, so no history file is written when an earlier step throws.
                SaveExecutionResultToHistory();
            }
            catch (Exception e)
            {
                res = false;
                ConsoleLog.AddErrorMessage(e.Message, false, true);
                ExceptionManager.LogException(e);
            }
            finally
            {
                // DisableCache runs whether or not the run succeeded, receiving an empty directory
                // when play mode was never set up.
                Mocking.DisableCache(currentMockDir);

                ConsoleLog.EndSectionLog(Messages.RunTestsSectionName, res);
            }

            return executionResult;
        }        
        #endregion

        #region Private methods
        /// <summary>
        /// When IsUseMockDataFixed is set, the execution data's UseMockData decides; otherwise the
        /// target model's mocking property does.
        /// </summary>
        private bool ShouldUseMockData()
        {
            return executionData.IsUseMockDataFixed ? executionData.UseMockData : executionData.TargetModel.GetPropertyValue<bool>(Package.Properties.Mocking.UseMockDataPropertyName);
        }
        /// <summary>
        /// Writes under "&lt;KB location&gt;/&lt;target path&gt;/TestResults", creating the folder
        /// if needed. The file name is stamped from the result's start time, e.g. a start at
        /// 14:05:09 yields a name ending in "--14-05-09.xml".
        /// </summary>
        private void SaveExecutionResultToHistory()
        {
            var resultDir = Path.Combine(executionData.DesignModel.KB.Location, executionData.TargetModel.TargetPath, "TestResults");
            if (!Directory.Exists(resultDir))
            {
                Directory.CreateDirectory(resultDir);
            }
            ResultsUtils.SaveExecutionResultToFile(executionResult, Path.Combine(resultDir, $"TestResults--{executionResult.Start:yyyy-MM-dd--HH-mm-ss}.xml"));
        }
        /// <summary>
        /// Prepares files and the command line for the generator type, runs the runner to
        /// completion and returns false on a nonzero exit code, true otherwise. An unsupported
        /// generator throws, which RunTests catches.
        /// </summary>
        private bool ExecuteTestsRunner()
        {
            string targetEnvWebPath = executionData.TargetEnvWebDir;
            Process process = new Process();
            // Output redirection requires UseShellExecute to be false; stdout and stderr both go
            // to OutputHandler.
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.WorkingDirectory = targetEnvWebPath;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.OutputDataReceived += OutputHandler;
            process.ErrorDataReceived += OutputHandler;
            // The runner's input is serialized to JSON in the KB folder, under the configured
            // prefix plus this executor's guid; each branch passes this path in the runner
            // arguments.
            string executionDataFilePath = Path.Combine(executionData.DesignModel.KB.Location, $"{ConfigSettings.ExecutionDataFileName}_{guid}.json");
            File.WriteAllText(executionDataFilePath, GeneXus.Utils.JSONHelper.Serialize(executionData.RunnerExecData));
            Mocking.CopyMockFiles(targetEnvWebPath, generatorType);
            // For Java, the runner jar is copied only when it differs. Spring Boot generators also
            // get the Gradle script and run the cleanGXtestDeps then getGXtestDeps tasks, waiting
            // on each, before java.exe from the generator's JDK directory is launched.
            if (KBManager.IsJavaGenerator(generatorType))
            {
                FileReaderUtils.CopyIfNotEqual(Path.Combine(Artech.Common.Helpers.IO.PathHelper.PackagesPath, "GXtestFiles", "java", "GXtestRunner.jar"),
                                               Path.Combine(targetEnvWebPath, "GXtestRunner.jar"));
                GxModel targetGeneXusModel = executionData.TargetModel.GetAs<GxModel>();
                GxGenerator generator = targetGeneXusModel.Generator;
                bool useGradle = KBManager.IsJavaSpringBoot(generator);
                if (useGradle)
                {
                    FileReaderUtils.CopyIfNotEqual(Path.Combine(Artech.Common.Helpers.IO.PathHelper.PackagesPath, "GXtestFiles", "java", "gxtest.gradle"),
                                                   Path.Combine(targetEnvWebPath, "gxtest.gradle"));
                    Evvidex.GXtest.Common.Utils.ProcessUtils.StartProcess("gradlew", "cleanGXtestDeps", targetEnvWebPath, true);
                    Evvidex.GXtest.Common.Utils.ProcessUtils.StartProcess("gradlew", "getGXtestDeps", targetEnvWebPath, true);
                }
                process.StartInfo.FileName = Path.Combine(generator.Properties.GetPropertyValueString("JDK_DIR_JAVA"), @"bin\java.exe");
                process.StartInfo.Arguments = ExecutionUtils.GetJavaExecutionCommandParameters(generator, runningWithCoverage, executionDataFilePath, useGradle);
                // The session id variable reuses the guid, so it matches the execution data file
                // name.
                process.StartInfo.Environment.Add(Constants.SessionIdEnvName, $"{Constants.SessionRunnerPrefix}_{guid}");
            }
            else if (KBManager.IsNetCoreGenerator(generatorType))
            {
                string targetBinDir = Path.Combine(targetEnvWebPath, "bin");
                // The execution environment is initialized only when web or REST tests are
                // present.
                if (executionData.RunnerExecData.AnyWebTest() || executionData.RunnerExecData.AnyRestTest())
                {
                    GenexusBLServices.Run.InitializeExecutionEnvironment(executionData.TargetModel, null);
                }
                FileReaderUtils.CopyFolderContents(Path.Combine(PathHelper.PackagesPath, "GXtestFiles", "netcore"), targetBinDir, true);
                FileReaderUtils.CopyFolderContents(Path.Combine(PathHelper.PackagesPath, "GXtestFiles", "UIObjects"), targetBinDir, false);
                FileReaderUtils.CopyFolderContents(Path.Combine(PathHelper.PackagesPath, "GXtestFiles", "UIObjects", "selenium-manager"), Path.Combine(targetBinDir, "selenium-manager"), true);
                // Adjusts GeneXus configuration inside this process, not the runner's command
                // line.
                LoadCoverageParameterIfEnabled();
                process.StartInfo.FileName = "dotnet";
                process.StartInfo.Arguments = ExecutionUtils.GetDotNetCommandParameters(executionDataFilePath, targetEnvWebPath);
            }
            else if (KBManager.IsDotNetGenerator(generatorType))
            {
                string targetBinDir = Path.Combine(targetEnvWebPath, "bin");
                // Only logs an error when the build mode is not msbuild; execution continues.
                CheckBuildModeProperty();

                FileReaderUtils.CopyFolderContents(Path.Combine(PathHelper.PackagesPath, "GXtestFiles", "dotnet"), targetBinDir, true);
                FileReaderUtils.CopyFolderContents(Path.Combine(PathHelper.PackagesPath, "GXtestFiles", "UIObjects"), targetBinDir, true);
                // Must follow the dotnet folder copy so that a 32-bit runner overwrites the
                // GXtestRunner.exe placed by that copy.
                Copy32BitsRunnerIfAppropriate(targetEnvWebPath);

                // Este dll se trata aparte porque necesitamos asegurarnos de que si se está ejecutando, se sobreescriba igual
                FileReaderUtils.CopyIfNotEqual(Path.Combine(PathHelper.StartupPath, "Evvidex.GXtest.Common.dll"), Path.Combine(targetBinDir, "Evvidex.GXtest.Common.dll"));

                LoadCoverageParameterIfEnabled();
                process.StartInfo.FileName = Path.Combine(targetBinDir, "GXtestRunner.exe");
                process.StartInfo.Arguments = ExecutionUtils.GetNetFrameworkCommandParameters(executionDataFilePath);
                // On Unix the runner is launched through mono, with the original executable path
                // becoming its first argument.
                if (System.Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    process.StartInfo.Arguments = $"\"{process.StartInfo.FileName}\" {process.StartInfo.Arguments}";
                    process.StartInfo.FileName = "mono";
                }
            }
            else
            {
                throw new Exception(string.Format(Messages.UnsupportedGenerator, generatorType));
            }
            ConsoleLog.AddInfoMessage(ExecutionUtils.GetCurrentVersions(executionData.DesignModel).ToString(), "");
            ConsoleLog.AddInfoMessage("Command: " + process.StartInfo.FileName + " " + process.StartInfo.Arguments, "");

            process.Start();
            // Asynchronous reading must start after Start; it keeps both pipes drained while
            // WaitForExit blocks.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            CurrentExecutionProcessId = process.Id;
            process.WaitForExit();
            CurrentExecutionProcessId = -1;
            // A nonzero exit returns before cleanup, so the JSON execution data file stays on
            // disk.
            if (process.ExitCode != 0)
                return false;

            // A file named KeepExecutionFiles.gxtest in the current working directory keeps the
            // execution data file; a failed delete is only logged.
            if (File.Exists(executionDataFilePath) && !File.Exists("KeepExecutionFiles.gxtest"))
            {
                try
                {
                    File.Delete(executionDataFilePath);
                }
                catch (Exception e)
                {
                    ConsoleLog.AddErrorMessage($"deleting execution data file '{executionDataFilePath}': {e.Message}", true, true);
                }
            }

            return true;
        }
        /// <summary>
        /// Receives lines from both streams; the null Data that marks end of stream is passed on
        /// unchanged.
        /// </summary>
        private void OutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            ConsoleLog.AddInfoMessage(outLine.Data, "");
        }
        /// <summary>
        /// Case-insensitive substring test on the MSBuild options, so "/p:PlatformTarget=x86"
        /// selects the 32-bit runner, which overwrites the default executable.
        /// </summary>
        private void Copy32BitsRunnerIfAppropriate(string targetEnvWebPath)
        {
            var msbuildParameters = executionData.TargetModel.GetAs<GxModel>().Generator.Properties.GetPropertyValueString("MSBUILD_COMPILER_OPTIONS");
            if (msbuildParameters.ToLower().Contains("/p:platformtarget=x86"))
            {
                File.Copy(Path.Combine(PathHelper.PackagesPath, "GXtestFiles", "dotnet32", "GXtestRunner.exe"),
                          Path.Combine(targetEnvWebPath, "bin", "GXtestRunner.exe"), true);
            }
        }
        private void CheckBuildModeProperty()
        {            
            string buildModeValue =  executionData.TargetModel.GetAs<GxModel>().Generator.Properties.GetPropertyValueString("PROTOTYPE_BUILD");
            if (!buildModeValue.ToLower().Equals("msbuild"))
                ConsoleLog.AddErrorMessage(Messages.BuildModeNotMSBuild, false, true);
        }
        /// <summary>
        /// Resets coverage state for each run and reads from the target model whether coverage is
        /// on. When it is, the coverage file gets a timestamped name in the web folder, and an
        /// existing default trace file is backed up and removed so the runner starts a new one.
        /// </summary>
        private void SetUpCoverage()
        {
            coverageData = new CoverageData();
            runningWithCoverage = Helper.IsCoverageEnabled(executionData.TargetModel);
            string webDir = Path.Combine(executionData.DesignModel.KB.Location, executionData.TargetModel.TargetPath, "web");
            if (runningWithCoverage)
            {
                // Generate unique file name for coverage
                string covFile = string.Format("{0}_{1:yyyyMMdd_hhmmss}.gxd", ExecutionUtils.TraceFilePrefix, DateTime.Now);
                coverageData.CoverageFilePath = Path.Combine(webDir, covFile);
                coverageData.DefaultTraceFilePath = Path.Combine(webDir, ExecutionUtils.TraceFileNameDefault);
                // The default file is deleted only if the backup succeeded; otherwise it stays and
                // RestoreDefaultFile remains false.
                if (File.Exists(coverageData.DefaultTraceFilePath) && FileReaderUtils.BackupFile(coverageData.DefaultTraceFilePath, FileReaderUtils.BackUpFilePath))
                {
                    File.Delete(coverageData.DefaultTraceFilePath);
                    coverageData.RestoreDefaultFile = true;
                }
            }
        }
        /// <summary>
        /// Feeds "/gxperf:" with the default trace file name to GeneXus argument parsing; only the
        /// two .NET branches call it.
        /// </summary>
        private void LoadCoverageParameterIfEnabled()
        {
            if (runningWithCoverage)
            {
                string[] parms = { $"/gxperf:{ExecutionUtils.TraceFileNameDefault}" };
                GeneXus.Configuration.Config.ParseArgs(ref parms);
            }
        }
        /// <summary>
        /// Copies the default trace file to the timestamped coverage file and restores the
        /// backed-up default. It then matches test results to design-model procedures and scores
        /// each from the last debug session. Any exception is logged, and percentages not yet
        /// assigned stay unset.
        /// </summary>
        private void ProcessCoverageData()
        {
            if (coverageData == null || !runningWithCoverage) return;
            try
            {
                if (File.Exists(coverageData.DefaultTraceFilePath))
                {
                    File.Copy(coverageData.DefaultTraceFilePath, coverageData.CoverageFilePath);
                }
                if (coverageData.RestoreDefaultFile)
                {
                    if (File.Exists(FileReaderUtils.BackUpFilePath))
                    {
                        File.Copy(FileReaderUtils.BackUpFilePath, coverageData.DefaultTraceFilePath, true);
                    }
                }

                if (ThereIsCoverageDataToProcess())
                {
                    ConsoleLog.AddInfoMessage(string.Format(Messages.CvgDataFileSavedIn, coverageData.CoverageFilePath), "");
                    // Top-level results and those inside suites are collected alike; a result
                    // whose name resolves to no procedure gets no coverage value.
                    List<KeyValuePair<EntityKey, TestResult>> testsWithCoverage = new List<KeyValuePair<EntityKey, TestResult>>();
                    foreach (TestResult result in executionResult.TestResults)
                    {
                        Procedure proc = Procedure.Get(executionData.DesignModel, new Artech.Architecture.Common.Objects.QualifiedName(result.Name));
                        if (proc != null)
                            testsWithCoverage.Add(new KeyValuePair<EntityKey, TestResult>(proc.Key, result));
                    }
                    foreach (SuiteResult suite in executionResult.SuiteResults)
                    {
                        foreach (TestResult result in suite.Tests)
                        {
                            Procedure proc = Procedure.Get(executionData.DesignModel, new Artech.Architecture.Common.Objects.QualifiedName(result.Name));
                            if (proc != null)
                                testsWithCoverage.Add(new KeyValuePair<EntityKey, TestResult>(proc.Key, result));
                        }
                    }
                    GXDebugReader reader = new GXDebugReader(coverageData.CoverageFilePath);
                    var sessions = reader.Dump(out _);
                    reader.Dispose();
                    // Only the last recorded session in the coverage file is measured.
                    GXDebugSession lastSession = sessions[sessions.Count - 1];
                    PerformanceData perfData = new PerformanceData();
                    perfData.Load(lastSession.Items, executionData.DesignModel);
                    foreach (var test in testsWithCoverage)
                    {
                        int totalLines = 0;
                        int coveredLines = 0;
                        bool withCoverage = false;

                        // Only objects called from the test procedure's slots count: their
                        // ObjectLines sum to the total and their LinesCount to the covered lines,
                        // while the procedure's own lines are left out.
                        foreach (var slot in new List<ObjectDataSlot>(perfData.Objects.FindAll(slot => slot.Object.Equals(test.Key))))
                        {
                            foreach (var called in slot.Called)
                            {
                                withCoverage = true;
                                foreach (var s in new List<ObjectDataSlot>(perfData.Objects.FindAll(s => s.Object.Equals(called.Key))))
                                {
                                    totalLines += s.ObjectLines;
                                    coveredLines += s.LinesCount;
                                }
                            }
                        }

                        // E.g. 45 covered of 60 total gives 75; 1 of 3 gives 33.3, rounded to 33.
                        // Called objects with no lines score 100, and a test with no calls scores
                        // -1.
                        if (totalLines > 0)
                        {
                            test.Value.CoverageInt = (int)Math.Round((double)coveredLines / totalLines * 100);
                        }
                        else if (withCoverage)
                        {
                            test.Value.CoverageInt = 100;
                        }
                        else
                        {
                            test.Value.CoverageInt = -1;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(string.Format(UntranslatedMsgs.ErrReadingCvgInfo, e.Message), false, true);
                ExceptionManager.LogException(e);
            }
        }
        /// <summary>
        /// Requires read results, coverage still enabled on the target model, and the coverage file
        /// copied from the trace.
        /// </summary>
        private bool ThereIsCoverageDataToProcess()
        {
            return (executionResult != null && executionResult.ResultsCount > 0) &&
                Helper.IsCoverageEnabled(executionData.TargetModel) &&
                File.Exists(coverageData.CoverageFilePath);
        }
        /// <summary>
        /// Groups the requested tests by main object and runs each group through the smart devices
        /// runner, writing "&lt;KB&gt;/&lt;name&gt;_TestResult.out" and parsing it with the reader
        /// for the main mobile platform. A missing generator returns an empty list with runResult
        /// true. Any exception returns an empty list with runResult false, dropping results already
        /// parsed.
        /// </summary>
        private List<SDTestResult> RunSDTests(List<string> uiTestsSD, out bool runResult)
        {
            try
            {
                runResult = true;
                List<SDTestResult> executedTestResults = new List<SDTestResult>();
                GxGenerator generator = executionData.TargetModel.GetAs<GxModel>().Generators.FirstOrDefault(e => e.Generator == SmartDevicesGeneratorId);
                if (generator == null)
                {
                    ConsoleLog.AddInfoMessage(Messages.SDGeneratorNotFound, "");
                    return executedTestResults;
                }

                Dictionary<KBObjectReference, List<string>> mainObjectsInfo = TestsManager.GetMainObjectsForTests(executionData.TargetModel, uiTestsSD);
                string mobilePlatform = (generator.Properties.GetPropertyValue<string>("idMainMobilePlatform"))?.ToUpper();
                if (string.IsNullOrEmpty(mobilePlatform))
                    throw new Exception("No mobile platform has been set");
                // Each platform counts only when it is the main platform and its own generator
                // property is true.
                bool iosRun = mobilePlatform == "IOS" && generator.Properties.GetPropertyValue<bool>("IOS");
                bool androidRun = mobilePlatform == "ANDROID" && generator.Properties.GetPropertyValue<bool>("ANDROID");
                Artech.Generator.SmartDevices.Run.RunSmartDevices sdRunner = new Artech.Generator.SmartDevices.Run.RunSmartDevices(generator);
                foreach (KeyValuePair<KBObjectReference, List<string>> mainObjInfo in mainObjectsInfo)
                {
                    KBObjectReference mainObject = mainObjInfo.Key;
                    string mainTestFullName = mainObject.GetFullQualifiedName(executionData.TargetModel);
                    string outputFile = Path.Combine(executionData.TargetModel.KB.Location, mainTestFullName + "_TestResult.out");
                    ConsoleLog.AddInfoMessage(string.Format(Messages.MainTestsStarted, mainTestFullName), "");
                    // Test names for one main object are passed comma-separated in the runner's
                    // parameter string.
                    string testNames = string.Join(",", mainObjInfo.Value);
                    // The non-short-circuit & keeps Test running for every main object after an
                    // earlier failure.
                    runResult = runResult & sdRunner.Test(executionData.TargetModel, mainObject.EntityKey,
                        "outputFormat=xcode;outputFilePath=" + outputFile + ";testNames=" + testNames);
                    ICustomOutputReader outputReader = null;
                    // This check follows Test, so an unsupported platform throws only after the
                    // first main object has already run.
                    if (iosRun)
                    {
                        outputReader = new XcodeOutputReader();
                    }
                    else if (androidRun)
                    {
                        outputReader = new AndroidOutputReader();
                    }
                    else
                    {
                        throw new PlatformNotSupportedException(string.Format(Messages.PlatformNotSupported, mobilePlatform));
                    }
                    if (outputFile != null && outputReader != null)
                    {
                        // A missing output file is logged and the loop moves on to the next main
                        // object.
                        if (!File.Exists(outputFile))
                        {
                            ConsoleLog.AddErrorMessage(string.Format(Messages.FileNotFound, outputFile), true, true);
                        }
                        else
                        {
                            using (StreamReader readerFile = File.OpenText(outputFile))
                            {
                                List<SDTestResult> sdTestResults = outputReader.ProcessOutput(readerFile);
                                executedTestResults.AddRange(sdTestResults);
                            }
                        }
                    }
                    ConsoleLog.AddInfoMessage(string.Format(Messages.MainTestsEnded, mainTestFullName), "");
                }
                return executedTestResults;
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.Message, true, true);
                ExceptionManager.LogException(e);
                runResult = false;
                return new List<SDTestResult>();
            }
        }
        #endregion
    }
}
