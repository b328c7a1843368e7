/*
 * Runs tests inside the GeneXus IDE. SetUp initializes the extension, marks the runner procedure
 * as main and writes test references into its source; TearDown undoes both, so callers bracket
 * RunTests with the two. RunTests writes the runner execution data as JSON in the KB folder and
 * calls the runner procedure with that file's path. After a successful call it reads the XML
 * results file back. Around that call it may switch on mock playback and set up a timestamped
 * coverage trace, which is later matched to test procedures to give each result a coverage figure.
 * SD tests run afterward, one call per main object, and their parsed output is appended to the
 * same result.
 */
using System;
using Artech.Architecture.Common.Objects;
using System.Linq;
using System.Collections.Generic;
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Artech.Udm.Framework;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Suite;
using System.IO;
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.BL.Mocking;
using System.Reflection;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.BL.Settings;
using GeneXus.Utils;
using Artech.Generator.SmartDevices.Run;
using Artech.Genexus.Common.Entities;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.BL.Utils;
using Artech.Common.Collections;
using Artech.Debugx.Common.Performance;
using Artech.Debugx.Common.Coverage;
using Artech.Common.Exceptions;
using Evvidex.GXtest.BL.License;

namespace Evvidex.GXtest.BL.Tests
{
    public class Executor
    {
        private const string RunTestsSectionName = "Run Tests";
        /// <summary>
        /// Prefix of the timestamped trace file chosen for each coverage-enabled run; the file name
        /// is the prefix, an underscore, the run's date and time, and .gxd.
        /// </summary>
        private const string TraceFilePrefix = "gxtestTraceFile";
        /// <summary>
        /// Name under which a trace file is found by default in the target's web folder; a file
        /// already there is backed up and deleted before the run and put back after it.
        /// </summary>
        private const string TraceFileNameDefault = "gxperf.gxd";
        /// <summary>
        /// Generator id searched for among the target model's generators to find the smart devices
        /// generator; when none matches, SD tests are skipped with an info message.
        /// </summary>
        private const int SmartDevicesGeneratorId = 26;

        /// <summary>
        /// Prepares the KB for a run and throws on each failure. It fails when there is no runner
        /// work and no execution data file, when the extension does not initialize, or when the
        /// runner cannot be made main. Execute mode rebuilds test references from the file at
        /// filePath, Generate mode from data itself, and any other mode leaves sources unchanged.
        /// </summary>
        public static void SetUp(ExecutionData data, ExecutionMode executionMode, string filePath = null)
        {
            ConsoleLog.ClearOutput();
            if (!data.RunnerNeeded && string.IsNullOrEmpty(filePath))
                throw new Exception(Common.Messages.NoTestToRun);

            bool extensionIsInitialized = ExtensionInitialization.Initialize(data.DesignModel, true);

            if (extensionIsInitialized)
            {
                if (!Framework.SetRunnerMainProperty(data.DesignModel, true))
                    throw new Exception(string.Format(Common.Messages.CouldNotSetRunnerAsMain, Settings.ConfigSettings.TestsRunnerName));

                switch (executionMode)
                {
                    case ExecutionMode.Execute:
                        Framework.UpdateTestsReferencesSourceCodeFromExecutionDataFile(data.DesignModel, filePath);
                        break;
                    case ExecutionMode.Generate:
                        Framework.UpdateTestsReferencesSourceCode(data);
                        break;
                    default:
                        break;
                }
            }
            else
                throw new Exception(Common.Messages.TestsInitializationFailed);
        }
        /// <summary>
        /// Undoes SetUp; failing to unset the runner's main property only logs a warning, so test
        /// references are still cleaned afterward.
        /// </summary>
        public static void TearDown(KBModel model)
        {
            if (!Framework.SetRunnerMainProperty(model, false))
                ConsoleLog.AddWarningMessage(string.Format(Common.Messages.CouldNotSetRunnerAsNoMain, Settings.ConfigSettings.TestsRunnerName));

            //Remove references to test in sources
            Framework.CleanTestReferences(model);
        }

        /// <summary>
        /// Runs only the tests listed in the runner execution data, with recordingMock set so
        /// RunTests does not switch on mock playback while mocks are recorded. Returns null when
        /// there are no tests, or when the premium license check fails, which is logged first.
        /// </summary>
        public static ExecutionResult RunMockRecordingUnitTest(ExecutionData data)
        {
            if (data.RunnerExecData.Tests != null && data.RunnerExecData.Tests.Count > 0)
            {
                LicenseCheckResult licenseCheckResult = LicenseManager.CheckLicense(data.OperationContext, LicenseLayer.PremiumLayerId);
                if (!licenseCheckResult.OK)
                {
                    ConsoleLog.AddErrorMessage(licenseCheckResult.Message, false);
                    return null;
                }
                return RunTests(data, "GXtest", true);
            }
            return null;
        }

        /// <summary>
        /// Returns the results read from the runner, or an empty ExecutionResult when the runner
        /// fails or an exception ends the run early. Errors are logged, not thrown, and allOk only
        /// decides how the console section is closed. Unit tests, web tests and suites all go
        /// through the runner procedure; SD tests go through RunSDTests.
        /// </summary>
        public static ExecutionResult RunTests(ExecutionData data, string consoleOutputId = "GXtest", bool recordingMock = false)
        {
            string devConfigFilePath = "";
            bool allOk = true;
            ExecutionResult executionResult = new ExecutionResult();
            try
            {
                // A null list counts as zero; for example 2 unit tests, null web test and SD lists
                // and an empty suite list give a total of 2, so the run goes on.
                int uiUTToRunCount = data.UnitTestsNames?.Count ?? 0;
                int uiWTToRunCount = data.WebTestsNames?.Count ?? 0;
                int sdTestsToRunCount = data.SDTests?.Count ?? 0;
                int suitesToRunCount = data.RunnerExecData.Suites?.Count ?? 0;
                if (uiUTToRunCount + uiWTToRunCount + sdTestsToRunCount + suitesToRunCount == 0)
                    throw new Exception(Common.Messages.NoTestToRun);

                // Without a license, web tests are removed from the runner data and the run
                // continues with a warning. It throws only if no unit or SD test remains; suites
                // are not part of that check.
                LicenseCheckResult licenseCheckResult = LicenseManager.CheckLicense(data);
                if (!licenseCheckResult.OK)
                {
                    //Elimino WTs si no hay licencia
                    data.RunnerExecData.Tests?.RemoveAll(t => t.TestType == TestType.WebTest);
                    uiWTToRunCount = 0;
                    //Si tampoco hay UTs o SDs seleccionados, error.
                    if (uiUTToRunCount + sdTestsToRunCount == 0)
                        throw new Exception(licenseCheckResult.Message);

                    ConsoleLog.AddWarningMessage(licenseCheckResult.Message);
                }

                ConsoleLog.StartSectionLog(RunTestsSectionName);

                // Si tests de ui o suites, ejecuto main test runner
                if (uiUTToRunCount + uiWTToRunCount + suitesToRunCount > 0)
                {

                    FrameworkInitializer.AllFrameworkObjectsArePresent(data.DesignModel, true);

                    if (uiWTToRunCount > 0)
                    {
                        // When the execution data came from a file, only an empty base URL or
                        // upload path is filled in. Otherwise each web setting the caller did not
                        // fix takes the designer's value: screenshot and HTML modes from the
                        // target model, browser and arguments from the design model.
                        if (!data.RunnerExecData.GetFromFile())
                        {
                            //Configuro opciones para los WTs
                            //Si son defaults, eligen el valor de la propiedad del diseñador.
                            if (!data.RunnerExecData.WebSettings.IsScreenshotModeFixed())
                                data.RunnerExecData.WebSettings.ScreenshotMode = (CommandsSaveMode)data.TargetModel.GetPropertyValue(Constants.ScreenshotMode);
                            if (!data.RunnerExecData.WebSettings.IsHtmlModeFixed())
                                data.RunnerExecData.WebSettings.HtmlMode = (CommandsSaveMode)data.TargetModel.GetPropertyValue(Constants.HtmlMode);
                            if (!data.RunnerExecData.WebSettings.IsBrowserFixed())
                                data.RunnerExecData.WebSettings.Browser = (Browser)data.DesignModel.GetPropertyValue(Constants.DefaultBrowserPropName);
                            if (!data.RunnerExecData.WebSettings.IsArgumentsFixed())
                                data.RunnerExecData.WebSettings.Arguments = data.DesignModel.GetPropertyValueString(Constants.WebArgsPropName);
                            if (!data.RunnerExecData.WebSettings.IsBaseURLFixed())
                            {
                                // An empty base URL property falls back to the generator's
                                // WebRoot, and that value is stored in the property so the next
                                // lookup finds it set.
                                string url = data.TargetModel.GetPropertyValueString(Constants.BaseURLPropertyName);
                                if (string.IsNullOrEmpty(url)) //not sc or wizard specific property
                                {
                                    //obtenemos del target model.
                                    url = data.TargetModel.GetAs<GxModel>().Generator.Properties.GetPropertyValueString("WebRoot");
                                    //actualizamos la property
                                    data.TargetModel.SetPropertyValue(Constants.BaseURLPropertyName, url);
                                }
                                data.RunnerExecData.WebSettings.BaseURL = url;
                            }
                            if (!data.RunnerExecData.WebSettings.IsFileUploadBasePathFixed())
                            {
                                //Get path from target model
                                data.RunnerExecData.WebSettings.FileUploadBasePath = data.TargetModel.GetPropertyValueString(Constants.FileUploadBasePathPropName);
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(data.RunnerExecData.WebSettings.BaseURL))
                            {
                                string url = data.TargetModel.GetPropertyValueString(Constants.BaseURLPropertyName);
                                if (string.IsNullOrEmpty(url)) //not sc or wizard specific property
                                {
                                    //obtenemos del target model.
                                    url = data.TargetModel.GetAs<GxModel>().Generator.Properties.GetPropertyValueString("WebRoot");
                                    //actualizamos la property
                                    data.TargetModel.SetPropertyValue(Constants.BaseURLPropertyName, url);
                                }
                                data.RunnerExecData.WebSettings.BaseURL = url;

                            }
                            if (string.IsNullOrEmpty(data.RunnerExecData.WebSettings.FileUploadBasePath))
                            {
                                //Get path from target model
                                data.RunnerExecData.WebSettings.FileUploadBasePath = data.TargetModel.GetPropertyValueString(Constants.FileUploadBasePathPropName);
                            }
                        }
                    }

                    //Escritura del executionData que lee el test runner gxtest4
                    string path = Path.Combine(data.DesignModel.KB.Location, data.TargetModel.TargetPath, "web");
                    // The runner writes internal results under the target's web folder. Unless the
                    // caller fixed it, the target results file defaults to the KB folder; it is
                    // the XML read back after the run.
                    data.RunnerExecData.InternalResultsFile = Path.Combine(path, "gxtest4");
                    if (!data.RunnerExecData.IsTargetResultsFileFixed())
                        data.RunnerExecData.TargetResultsFile = Path.Combine(data.DesignModel.KB.Location, ConfigSettings.TestResultFileName);

                    // The JSON is written before the runner call because its path, wrapped in
                    // quotes so a path with spaces stays one argument, is the runner's only
                    // parameter.
                    string objectNamesFile = Path.Combine(data.DesignModel.KB.Location, ConfigSettings.ExecutionDataFileName + ".json");
                    File.WriteAllText(objectNamesFile, JSONHelper.Serialize(data.RunnerExecData));

                    //Escribe en el output version de todos los componentes.
                    ConsoleLog.AddInfoMessage(GetCurrentVersions(data.DesignModel).ToString(), consoleOutputId);
                    //Configuro los mock si corresponde
                    GeneratorType genType = data.TargetModel.GetAs<GxModel>().Generator.GeneratorType;
                    bool cacheEnabled = false;

                    // Playback is set up only when not recording, the generator supports mocking
                    // and the premium license passes; cacheEnabled records whether it was switched
                    // on, so the cache is disabled after the run.
                    if (!recordingMock && Mocking.Mocking.IsMockingAvailable(genType) && LicenseManager.CheckLicense(data.OperationContext, LicenseLayer.PremiumLayerId).OK)
                        cacheEnabled = Mocking.Mocking.SetUpPlayMode(data.DesignModel.KB.Location, data.TargetModel.TargetPath, genType, out devConfigFilePath);

                    //Habilitacion coverage antes de ejecucion
                    CoverageData cvgData = new CoverageData() { ExecutionData = data };
                    // Must come before the runner call, so that an existing default trace file is
                    // set aside and the timestamped path is fixed; the fields it fills on cvgData
                    // are what ProcessCoverageData reads afterward.
                    CoverageSetUp(ref cvgData);

                    //Ejecución
                    if (ProcedureHandler.RunProcedure(data.TargetModel, ConfigSettings.TestsRunnerName, "\"" + objectNamesFile + "\""))
                    {
                        // Results and coverage are read only when the runner procedure reports
                        // success; otherwise the run is marked failed and executionResult stays
                        // empty.
                        executionResult = Common.Results.TestResultsReader.ReadResultsFromXML(data.RunnerExecData.TargetResultsFile);
                        cvgData.TestResults = executionResult;
                        ProcessCoverageData(cvgData);
                    }
                    else
                        allOk = false;

                    //Desactivo mocks si estaban activados
                    if (cacheEnabled)
                        Mocking.Mocking.DisableCache(devConfigFilePath);
                }

                //Run sd tests
                if (data.SDTests != null && data.SDTests.Count > 0)
                {
                    ConsoleLog.AddInfoMessage(Common.Messages.SDExecStarted);
                    // A null from RunSDTests, which it returns on an exception, adds nothing to
                    // the results; sdResult is ANDed into allOk.
                    executionResult.TestResults.AddRange(RunSDTests(data.SDTests, data.TargetModel, out bool sdResult) ?? new List<SDTestResult>());
                    ConsoleLog.AddInfoMessage(Common.Messages.SDExecFinished);
                    allOk &= sdResult;
                }
            }
            catch (Exception ex)
            {
                // Any exception marks the run failed, and the mock cache is disabled with whatever
                // config path had been obtained so far.
                allOk = false;
                ConsoleLog.AddErrorMessage(ex.Message, false);
                ExceptionManager.LogException(ex);
                Mocking.Mocking.DisableCache(devConfigFilePath);
            }
            finally
            {
                // The run section is closed whether the run ended normally or by an exception,
                // reporting the combined outcome.
                ConsoleLog.EndSectionLog(RunTestsSectionName, allOk);
            }

            return executionResult;
        }


        #region CVG
        /// <summary>
        /// Acts only when coverage is enabled for the target model. It picks a timestamped trace
        /// path in the web folder. If a trace file with the default name exists, it backs that file
        /// up and deletes it, and sets RestoreDefaultFile only when the backup succeeded, so the
        /// original is put back only in that case.
        /// </summary>
        private static void CoverageSetUp(ref CoverageData data)
        {
            string path = Path.Combine(data.ExecutionData.DesignModel.KB.Location, data.ExecutionData.TargetModel.TargetPath, "web");
            if (GeneXusWrapper.Helper.IsCoverageEnabled(data.ExecutionData.TargetModel))
            {
                string fileName = $"{TraceFilePrefix}_{DateTime.Now:yyyyMMdd_hhmmss}.gxd";
                data.CoverageFilePath = Path.Combine(path, fileName);
                data.DefaultTraceFilePath = Path.Combine(path, TraceFileNameDefault);
                //Si hay un archivo de salida con nombre por defecto, lo salvo y lo remuevo
                if (File.Exists(data.DefaultTraceFilePath))
                {
                    if (FileReaderUtils.BackupFile(data.DefaultTraceFilePath, FileReaderUtils.BackUpFilePath))
                    {
                        File.Delete(data.DefaultTraceFilePath);
                        data.RestoreDefaultFile = true;
                    }
                }
            }
            return;
        }
        /// <summary>
        /// Puts back a default trace file that was set aside and turns the run's trace into a
        /// coverage figure for each test. When a file was set aside, the trace the run wrote under
        /// the default name is first copied to the timestamped path, then the backup overwrites the
        /// default name. Exceptions are logged, so coverage problems do not change the run's
        /// outcome.
        /// </summary>
        private static void ProcessCoverageData(CoverageData cvgData)
        {
            if (cvgData == null)
                return;

            try
            {
                //Me fijo si tenia un archivo con la ruta por defecto, para restaurarlo
                if (cvgData.RestoreDefaultFile)
                {
                    if (File.Exists(cvgData.DefaultTraceFilePath))
                        File.Copy(cvgData.DefaultTraceFilePath, cvgData.CoverageFilePath);
                    if (File.Exists(FileReaderUtils.BackUpFilePath))
                        File.Copy(FileReaderUtils.BackUpFilePath, cvgData.DefaultTraceFilePath, true);
                }

                if (cvgData.TestResults != null && cvgData.TestResults.ResultsCount > 0)
                {
                    if (GeneXusWrapper.Helper.IsCoverageEnabled(cvgData.ExecutionData.TargetModel) && File.Exists(cvgData.CoverageFilePath))
                    {
                        /* Calculo el coverage por test */
                        //asignar keys a test results
                        ConsoleLog.AddInfoMessage(string.Format(Common.Messages.CvgDataFileSavedIn, cvgData.CoverageFilePath));

                        // Each result, whether top-level or inside a suite, is paired with the
                        // design-model procedure whose qualified name matches the result name;
                        // results with no such procedure get no coverage value.
                        List<KeyValuePair<EntityKey, TestResult>> testResultsWithKeys = new List<KeyValuePair<EntityKey, TestResult>>();
                        foreach (TestResult res in cvgData.TestResults.TestResults)
                        {
                            Procedure procedure = Procedure.Get(cvgData.ExecutionData.DesignModel, new QualifiedName(res.Name));
                            if (procedure != null)
                                testResultsWithKeys.Add(new KeyValuePair<EntityKey, TestResult>(procedure.Key, res));
                        }
                        foreach (SuiteResult suiteRes in cvgData.TestResults.SuiteResults)
                        {
                            foreach (TestResult res in suiteRes.Tests)
                            {
                                Procedure procedure = Procedure.Get(cvgData.ExecutionData.DesignModel, new QualifiedName(res.Name));
                                if (procedure != null)
                                    testResultsWithKeys.Add(new KeyValuePair<EntityKey, TestResult>(procedure.Key, res));
                            }
                        }

                        GXDebugReader reader = new GXDebugReader(cvgData.CoverageFilePath);
                        IList<GXDebugSession> debugsessions = reader.Dump(out IList<GXDebugError> errors);
                        reader.Dispose();
                        // Coverage uses only the last session dumped from the trace file, loaded
                        // into performance data for the design model.
                        GXDebugSession gxdebugSession = debugsessions[debugsessions.Count - 1];
                        PerformanceData performanceData = new PerformanceData();
                        performanceData.Load(gxdebugSession.Items, cvgData.ExecutionData.DesignModel);
                        foreach (var test in testResultsWithKeys)
                        {
                            int objectLinesTotal = 0;
                            int linesCountTotal = 0;
                            bool anyCalled = false;
                            // A test's coverage is measured over the objects its procedure called,
                            // not over the procedure itself: executed lines and total lines are
                            // summed across every slot of each called object.
                            List<ObjectDataSlot> concreteEntityDataSlots = new List<ObjectDataSlot>(performanceData.Objects.FindAll((slot) => slot.Object.Equals(test.Key)));
                            foreach (var slot in concreteEntityDataSlots)
                            {
                                foreach (var called in slot.Called)
                                {
                                    anyCalled = true;
                                    List<ObjectDataSlot> concreteCalledDataSlots = new List<ObjectDataSlot>(performanceData.Objects.FindAll((s) => s.Object.Equals(called.Key)));
                                    foreach (var calledSlot in concreteCalledDataSlots)
                                    {
                                        objectLinesTotal += calledSlot.ObjectLines;
                                        linesCountTotal += calledSlot.LinesCount;
                                    }
                                }
                            }
                            // Example: called objects with 40 lines in total, of which 30 ran,
                            // give round(30 / 40 * 100) = 75, shown as 75%; 1 of 30 gives 3,
                            // padded by D2 to 03%. If calls were made but their objects report no
                            // lines, the value is 100%; a test that called nothing gets -.
                            if (objectLinesTotal > 0)
                                test.Value.Coverage = $"{(int) Math.Round((double) linesCountTotal / objectLinesTotal * 100):D2}%";
                            else if (anyCalled)
                                test.Value.Coverage = "100%";
                            else
                                test.Value.Coverage = "-";
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(string.Format(Common.UntranslatedMsgs.ErrReadingCvgInfo, ex.Message), false);
                ExceptionManager.LogException(ex);
            }
        }
        #endregion
        /// <summary>
        /// Groups the SD tests by main object and makes one test call per main object through the
        /// smart devices generator, passing the test names joined by commas. Each output file is
        /// parsed into results. runResult is the AND of every call's outcome. A missing generator
        /// returns an empty list with runResult true; an exception returns null with runResult
        /// false.
        /// </summary>
        private static List<SDTestResult> RunSDTests(List<string> uiTestsSD, KBModel model, out bool runResult)
        {
            try
            {
                runResult = true;
                List<SDTestResult> results = new List<SDTestResult>();
                GxGenerator sdGen = model.GetAs<GxModel>().Generators.FirstOrDefault(e => e.Generator == SmartDevicesGeneratorId);
                if (sdGen == null)
                {
                    ConsoleLog.AddInfoMessage(Common.Messages.SDGeneratorNotFound);
                    return results;
                }

                Dictionary<KBObjectReference, List<string>> mainObjectsForTests = TestsManager.GetMainObjectsForTests(model, uiTestsSD);

                string platform = sdGen.Properties.GetPropertyValue<string>("idMainMobilePlatform");
                // Output is parsed only for the generator's main mobile platform, and only when
                // that platform's own property is also true; otherwise the tests still run but
                // their output is not read.
                bool IOS = (platform == "IOS") && sdGen.Properties.GetPropertyValue<bool>("IOS");
                bool Android = (platform == "ANDROID") && sdGen.Properties.GetPropertyValue<bool>("ANDROID");
                RunSmartDevices rmd = new RunSmartDevices(sdGen);
                foreach (var mainObject in mainObjectsForTests)
                {
                    KBObjectReference mainObjRef = mainObject.Key;
                    string mainObjectName = mainObjRef.GetFullQualifiedName(model);
                    // The output file sits in the KB folder and is named after the main object;
                    // for example, a main object Home gives Home_TestResult.out.
                    string outputFile = Path.Combine(model.KB.Location, mainObjectName + "_TestResult.out");

                    ConsoleLog.AddInfoMessage(string.Format(Common.Messages.MainTestsStarted, mainObjectName));

                    string calls = string.Join(",", mainObject.Value);
                    runResult &= rmd.Test(model, mainObjRef.EntityKey, $"outputFormat=xcode;outputFilePath={outputFile};testNames={calls}");
                    ICustomOutputReader outputReader = null;
                    if (IOS)
                        outputReader = new XcodeOutputReader(); //No hay outputReader para iOS por ahora, leo xcode pero deberia generar su propio reader xq android maneja otros codigos de salida.
                    else if (Android)
                        outputReader = new AndroidOutputReader();

                    if (outputFile != null && outputReader != null)
                    {
                        // A missing output file is logged as an error but leaves runResult
                        // unchanged, so only the test call's return value decides it.
                        if (!File.Exists(outputFile))
                            ConsoleLog.AddErrorMessage(string.Format(Common.Messages.FileNotFound, outputFile), false);
                        else
                        {
                            using (StreamReader testOutput = File.OpenText(outputFile))
                            {
                                List<SDTestResult> testResults = outputReader.ProcessOutput(testOutput);
                                results.AddRange(testResults);
                            }
                        }
                    }
                    ConsoleLog.AddInfoMessage(string.Format(Common.Messages.MainTestsEnded, mainObjectName));
                }
                return results;

            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message, false);
                ExceptionManager.LogException(ex);
                runResult = false;
                return null;
            }

        }
        /// <summary>
        /// Collects the version strings written to the run's output: the executing assembly's
        /// version, the design model's framework version property, the installed module version and
        /// the UI objects version.
        /// </summary>
        private static GXtestVersion GetCurrentVersions(KBModel designModel)
        {
            return new GXtestVersion()
            {
                Extension = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                Framework = designModel.GetPropertyValueString(Constants.VersionPropName),
                Module = ModuleManager.GetInstalledGXtestModuleVersion(designModel),
                UIObjects = UIObjectsInitializer.GetCurrentVersion(designModel)
            };
        }
    }
}
