/*
 * Integrates the test tooling into the IDE: it registers an editor, tool windows and commands, and
 * reacts to knowledge-base events so the tests explorer and results windows stay current. The
 * static members run tests, suites and mock recordings, and they share the IsExecutingTests flag,
 * which keeps runs from overlapping. Each run checks the license, sets up, builds, executes and
 * tears down, in that order. BuildRunner starts a build and then waits until the AfterBuild or
 * BuildCanceled handler sets BuildResultReady. Data-driven UI tests may first import an external
 * object on a background worker before the test is initialized.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

using Artech.Architecture.UI.Framework.Packages;
using Artech.Architecture.UI.Framework.Services;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Services;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Events;
using Artech.Architecture.Common;
using Artech.Common.Framework.Commands;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Common.Exceptions;
using Artech.Common.Location;
using Artech.Common.Properties;
using Artech.Common.Helpers.IO;
using Microsoft.Practices.CompositeUI.EventBroker;

using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.Mocking;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.UI.Editors.TestSuiteStructure;
using Evvidex.GXtest.UI.Utils;


namespace Evvidex.GXtest.UI.Package
{
    /// <summary>
    /// The fixed GUID becomes the package identity through typeof(GXTestPackage).GUID, which is
    /// read into the guid field below.
    /// </summary>
    [System.Runtime.InteropServices.Guid("C3FA0379-B89E-4E07-B680-C9D50508EE9D")]
    public sealed class GXTestPackage : AbstractPackageUI, IDisposable
    {
        public static Guid guid = typeof(GXTestPackage).GUID;

        /// <summary>
        /// These window references are static so the static run methods and the event handlers can
        /// reach them. CreateToolWindow fills them lazily, so they stay null until the IDE asks for
        /// each window.
        /// </summary>
        public static TestsExplorer TestsExplorerWindow;
        public static TestCasesResult TestResultsWindow;
        public static AssertionResultViewer ComparerDoc;

        /// <summary>
        /// The build handshake sets these values in the build event handlers and reads them in
        /// BuildRunner. LastBuildResult is meaningful only after BuildResultReady becomes true.
        /// </summary>
        internal static bool LastBuildResult = false;
        /// <summary>
        /// Each run method sets this inside its try block and clears it in finally, and new runs
        /// check it so they refuse to start while another run is active.
        /// </summary>
        internal static bool IsExecutingTests = false;
        /// <summary>
        /// This flag is volatile because BuildRunner polls it in a loop while the event handlers
        /// set it.
        /// </summary>
        internal static volatile bool BuildResultReady = false;
        /// <summary>
        /// This holds the newly created data-driven UI test between starting the import worker and
        /// its completion handler, which initializes the test.
        /// </summary>
        private Procedure LastUITest { get; set; }
        private BackgroundWorker ImportSD_ExtObj_BW;

        public override string Name
        {
            get { return "GXtest"; }
        }

        /// <summary>
        /// Wires the background worker so that its completion handler initializes the test only
        /// after the import in DoWork has finished.
        /// </summary>
        public override void Initialize(IGxServiceProvider services)
        {
            base.Initialize(services);

            AddEditor<TestSuiteStructureEditor>(typeof(TestSuiteStructurePart).GUID);

            ImportSD_ExtObj_BW = new BackgroundWorker();
            ImportSD_ExtObj_BW.DoWork += ImportSDExtObject;
            ImportSD_ExtObj_BW.RunWorkerCompleted += CreateDriverVarAndInitTest;

            LoadCommandTargets();
        }

        /// <summary>
        /// This relies on CreateToolWindow having already assigned TestsExplorerWindow. Otherwise
        /// the call throws on a null reference.
        /// </summary>
        public override void PostInitialize()
        {
            base.PostInitialize();
            TestsExplorerWindow.LoadIcons();
        }

        /// <summary>
        /// This runs on completion of the import worker. It uses LastUITest, which must be set
        /// before RunWorkerAsync is called.
        /// </summary>
        private void CreateDriverVarAndInitTest(object sender, RunWorkerCompletedEventArgs e)
        {
            TestTypeExtended testTypeExtended = TestObjectsHelper.GetTestTypeExtended(LastUITest);
            TestsManager.InitializeTest(LastUITest, testTypeExtended);
        }

        /// <summary>
        /// e.Argument is the KBModel passed to RunWorkerAsync in AfterCreateKBObject.
        /// </summary>
        private void ImportSDExtObject(object sender, DoWorkEventArgs e)
        {
            // Imports the SD ExtObj
            KBManager.Importfile((KBModel)e.Argument, Path.Combine(PathHelper.PackagesPath, ConfigSettings.UITestSD));
        }

        private void LoadCommandTargets()
        {
            AddCommandTarget(new CommandManager());
        }

        #region Events

        /// <summary>
        /// Initializes the extension in the design model only when the import brings in procedures
        /// typed as UnitTest or UITest, and only for supported generators.
        /// </summary>
        [EventSubscription("event://KnowledgeBase/BeforeImport")]
        public void BeforeImport(object sender, KMImportEventArgs args)
        {
            if (!Checker.IsGeneratorSupportedInModule(args.KB.DesignModel))
                return;

            KBComposableEntityDescriptor unitTestDesc = KBObjectDescriptor.Get("UnitTest");
            KBComposableEntityDescriptor uiTestWebDesc = KBObjectDescriptor.Get("UITest");

            if (args.Import.Items.Any(i => i.Type == ObjClass.Procedure
                    && (i.TypeDescriptor == unitTestDesc || i.TypeDescriptor == uiTestWebDesc)))
            {
                ExtensionInitialization.Initialize(args.KB.DesignModel, false);
            }
        }

        /// <summary>
        /// Switching versions changes which test objects exist, so the explorer tree is rebuilt.
        /// </summary>
        [EventSubscription("event://KnowledgeBase/AfterSetActiveVersion")]
        public void OnSetActiveVersion(object sender, KBEventArgs args)
        {
            TestsExplorerWindow.ReloadTestNodes();
        }

        /// <summary>
        /// Clears the explorer and results and closes the auxiliary viewers, so nothing from the
        /// closing KB stays displayed.
        /// </summary>
        [EventSubscription("event://KnowledgeBase/BeforeCloseKB")]
        public void OnBeforeCloseKB(object sender, KBEventArgs args)
        {
            TestsExplorerWindow.ClearTreeView();
            TestResultsWindow.ClearResults();
            TestResultsWindow.CloseComparerWindow();
            TestResultsWindow.CloseScreenshotWindow();
            TestResultsWindow.CloseExceptionsWindow();
        }

        [EventSubscription("event://UI/AfterDeleteKBObject")]
        public void OnAfterDeleteKBObject(object sender, KBObjectEventArgs args)
        {
            TestsExplorerWindow.CheckObjectModification(args.KBObject);
        }

        [EventSubscription("event://UI/BeforeDeleteKBObject")]
        public void BeforeDeleteKBObject(object sender, KBObjectEventArgs args)
        {
            KBModel model = args.KB.DesignModel;
            string kbObjQName = args.KBObject.QualifiedNameString;

            // Only names listed among the model's tests have a call in the test references source
            // to remove. Other objects are deleted without touching it.
            if (TestsManager.GetAllTestNames(model).Contains(kbObjQName))
                Framework.RemoveTestCallFromTestRefsSourceCode(model, kbObjQName);
        }

        /// <summary>
        /// A cancelled build reports failure and releases BuildRunner's wait loop, which then
        /// returns false.
        /// </summary>
        [EventSubscription("event://Genexus/BuildCanceled")]
        public void BuildCancelled(object sender, BuildEventArgs args)
        {
            LastBuildResult = false;
            BuildResultReady = true;
        }

        /// <summary>
        /// Starts an automatic full test run after a successful build that had no specific main
        /// object, when no run is already in progress.
        /// </summary>
        [EventSubscription("event://Genexus/AfterBuild")]
        public void AfterBuild(object sender, BuildResultEventArgs args)
        {
            BuildResultReady = true;
            LastBuildResult = args.Result;

            if (LastBuildResult   // when build is OK
                && (args.MainObject == null) // no specific object or procedure is specified
                && !IsExecutingTests)
            {
                bool runAfterBuild = (bool)((PropertiesObject)args.TargetModel).GetPropertyValue(Constants.RunAfterBuildPropName);
                var runSuitesProc = ProcedureHandler.GetProcedureObject(args.DesignModel, ConfigSettings.TestsRunnerName);

                // The run also requires the RunAfterBuild property on the target model, an
                // existing runner procedure and that runner being marked IsMain.
                if (runAfterBuild && runSuitesProc != null && (bool)((PropertiesObject)runSuitesProc).GetPropertyValue("IsMain"))
                {
                    try
                    {
                        IsExecutingTests = true;

                        var data = new ExecutionData(new UIOperationContext(args.DesignModel), args.DesignModel, args.TargetModel, TestsManager.GetAllTestsSelection(args.DesignModel));

                        TestResultsWindow.RefreshTestResults(Executor.RunTests(data, "GXtest", false));
                        // runAfterBuild is reused to decide teardown in finally. If RunTests
                        // throws before this line, it keeps its true value and teardown still
                        // happens.
                        runAfterBuild = data.RunnerNeeded;
                    }
                    catch (Exception ex)
                    {
                        ConsoleLog.AddErrorMessage(ex.Message, false);
                        ExceptionManager.LogException(ex);
                    }
                    finally
                    {
                        IsExecutingTests = false;

                        if (runAfterBuild)
                            Executor.TearDown(args.DesignModel);
                    }
                }
            }

        }

        /// <summary>
        /// Marks a newly created test object, rejects it on an unsupported generator or a failed
        /// license by closing its document, and then initializes it.
        /// </summary>
        [EventSubscription("event://UI/AfterCreateKBObject")]
        public void AfterCreateKBObject(object sender, KBObjectEventArgs args)
        {
            TestTypeExtended testType = TestObjectsHelper.GetTestTypeExtended(args.KBObject);
            if (testType == TestTypeExtended.Invalid)
                return;

            ((PropertiesObject)args.KBObject).SetPropertyValue(TestObjectsHelper.TestPropertyName, true);

            KBModel model = UIServices.KB.CurrentModel;
            if (!model.IsGeneratorSupportedInModule())
            {
                ConsoleLog.AddErrorMessage(Messages.GeneratorTypeNotSupported, true);
                UIServices.DocumentManager.CloseDocument(args.KBObject, true);
                return;
            }

            UIOperationContext context = new UIOperationContext(model);

            // UITest, DataDrivenUITest and TestSuiteDescription need the premium license layer.
            // All other test types check the basic layer.
            bool isPremiumOperation = new[] { TestTypeExtended.UITest, TestTypeExtended.DataDrivenUITest, TestTypeExtended.TestSuiteDescription }.Contains(testType);

            LicenseCheckResult check = LicenseManager.CheckLicense(context, isPremiumOperation ? LicenseLayer.PremiumLayerId : LicenseLayer.BasicLayerId);
            if (!check.OK)
            {
                ConsoleLog.AddErrorMessage(check.Message);
                UIServices.DocumentManager.CloseDocument(args.KBObject, true);
                return;
            }

            bool seDriversAdded = false;
            if (testType == TestTypeExtended.UITest || testType == TestTypeExtended.DataDrivenUITest)
            {
                // A data-driven UI test in a model without the SD external object triggers a
                // background import. Initialization is then deferred to
                // CreateDriverVarAndInitTest.
                if (testType == TestTypeExtended.DataDrivenUITest && ExternalObject.Get(model, new QualifiedName(Constants.EXOName_SD)) == null)
                {
                    seDriversAdded = true;
                    LastUITest = (Procedure)args.KBObject;
                    ImportSD_ExtObj_BW.RunWorkerAsync(model); // This will call onComplete - CreateDriverVarAndInitTest
                }

                // Data-driven UI tests skip the module update check. Other UI tests queue an
                // import task when a newer module is available.
                if (testType != TestTypeExtended.DataDrivenUITest && ModuleManager.NewGXtestModuleVersionIsAvailable(UIServices.KB.CurrentModel, out ModulePackage module))
                {
                    UIServices.Tasks.Run(new ImportModuleTask(module));
                }

                
                // seDriversAdded keeps the test from being initialized twice, once here and again
                // when the worker completes.
                if (!seDriversAdded)
                {                
                    TestsManager.InitializeTest((Procedure)args.KBObject, testType);
                }

                return;
            }
            else if (testType == TestTypeExtended.Test && ModuleManager.NewGXtestModuleVersionIsAvailable(UIServices.KB.CurrentModel, out ModulePackage module))
            {
                UIServices.Tasks.Run(new ImportModuleTask(module));
            }
        }

        [EventSubscription("event://KnowledgeBase/AfterSaveKBObject")]
        public void OnAfterSaveKBObject(object sender, KBObjectEventArgs args)
        {
            TestsExplorerWindow.CheckObjectModification(args.KBObject);
        }

        [EventSubscription("event://KnowledgeBase/KBEnvironmentChanged")]
        public void WhenEnvironmentIsChanged(object sender, KBEnvironmentEventArgs args)
        {
            // When the environment's generator is no longer supported, the runner and test
            // references are removed from the design model.
            if (!args.KB.DesignModel.IsGeneratorSupportedInModule())
            {
                Framework.DeleteRunnerAndTestsRefs(args.KB.DesignModel, false);
            }
        }

        [EventSubscription("event://KnowledgeBase/AfterKBObjectImport")]
        public void OnAfterImport(object sender, KBEventArgs args)
        {
            TestsExplorerWindow.ReloadTestNodes();
        }
        #endregion

        #region Element Creation/Destruction
        /// <summary>
        /// Each window is created once through GetInstance and kept in the static fields, so later
        /// requests and the event handlers share the same instance.
        /// </summary>
        public override IToolWindow CreateToolWindow(Guid toolWindowId)
        {
            if (toolWindowId.Equals(TestsExplorer.guid))
            {
                if (TestsExplorerWindow == null)
                    TestsExplorerWindow = TestsExplorer.GetInstance();

                return TestsExplorerWindow;
            }
            else if (toolWindowId.Equals(TestCasesResult.guid))
            {
                if (TestResultsWindow == null)
                    TestResultsWindow = TestCasesResult.GetInstance();

                return TestResultsWindow;
            }

            return base.CreateToolWindow(toolWindowId);
        }

        /// <summary>
        /// ComparerDoc may never have been set, so only it is null-checked.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)ImportSD_ExtObj_BW).Dispose();
            ((IDisposable)TestsExplorerWindow).Dispose();
            ((IDisposable)ComparerDoc)?.Dispose();
            ((IDisposable)TestResultsWindow).Dispose();
        }
        #endregion

        /// <summary>
        /// Runs a single named suite. Unlike RunTest, it builds the license check from the
        /// execution data.
        /// </summary>
        internal static void RunSuite(string suiteName)
        {
            if (IsExecutingTests)
            {
                ConsoleLog.AddWarningMessage(Messages.TestExecutionInProgress);
                return;
            }

            var model = UIServices.KB.CurrentKB.DesignModel;
            var context = new UIOperationContext(model);

            TestsSelection selection = new TestsSelection();
            selection.Suites.Add(suiteName);

            // This ExecutionData overload takes no target model, unlike the one used in
            // AfterBuild.
            ExecutionData data = new ExecutionData(context, model, selection);
            
            LicenseCheckResult check = LicenseManager.CheckLicense(data);
            if (!check.OK)
            {
                ConsoleLog.AddErrorMessage(check.Message);
                return;
            }

            try
            {
                IsExecutingTests = true;
                SetUpAndBuild(data);
                TestCasesResult.GetInstance().RefreshTestResults(Executor.RunTests(data, "GXtest", false));
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
                ExceptionManager.LogException(ex);
            }
            finally
            {
                IsExecutingTests = false;

                // Teardown happens only when the selection needed the runner, matching the
                // condition under which SetUpAndBuild ran SetUp.
                if (data.RunnerNeeded)
                    Executor.TearDown(model);
            }
        }

        /// <summary>
        /// Runs one test by name and rejects suites, which must go through RunSuite.
        /// </summary>
        internal static void RunTest(string testName, TestType testType)
        {
            if (IsExecutingTests)
            {
                ConsoleLog.AddErrorMessage(Messages.TestExecutionInProgress);
                return;
            }

            if (testType == TestType.TestSuite)
            {
                ConsoleLog.AddErrorMessage(string.Format(Messages.IsNotATest, testName));
                return;
            }

            var model = UIServices.KB.CurrentKB.DesignModel;
            var context = new UIOperationContext(model);

            // UI and data-driven UI tests need the premium layer. Other test types use the basic
            // layer.
            LicenseCheckResult check = LicenseManager.CheckLicense(context, (testType == TestType.UITest || testType == TestType.DataDrivenUITest) ? LicenseLayer.PremiumLayerId : LicenseLayer.BasicLayerId);
            if (!check.OK)
            {
                ConsoleLog.AddErrorMessage(check.Message);
                return;
            }

            try
            {
                IsExecutingTests = true;

                TestsSelection selection = new TestsSelection(testType, testName);
                ExecutionData data = new ExecutionData(context, model, selection);
                
                SetUpAndBuild(data);
                TestCasesResult.GetInstance().RefreshTestResults(Executor.RunTests(data, "GXtest", false));
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
                ExceptionManager.LogException(ex);
            }
            finally
            {
                IsExecutingTests = false;

                // Teardown depends only on the test type, so UITest and UnitTest runs tear down
                // even when the build failed.
                if (testType == TestType.UITest || testType == TestType.UnitTest)
                    Executor.TearDown(model);
            }
        }

        /// <summary>
        /// Runs a unit test with a recording cache enabled and saves the recorded requests as a
        /// mocking data file named after the test.
        /// </summary>
        internal static void RecordMockingData(string testName)
        {
            var model = UIServices.KB.CurrentModel;
            var context = new UIOperationContext(model);

            LicenseCheckResult check = LicenseManager.CheckLicense(context, LicenseLayer.PremiumLayerId);
            if (!check.OK)
            {
                ConsoleLog.AddErrorMessage(check.Message);
                return;
            }

            // The value is declared before try so finally can pass it to DisableCache whatever
            // point the run reached.
            string cacheGUID = "";
            try
            {                
                TestsSelection selection = new TestsSelection(TestType.UnitTest, testName);
                ExecutionData data = new ExecutionData(context, model, selection);

                IsExecutingTests = true;
                
                // The runner is set up and built before recording starts, because recording needs
                // the built runner. If the build fails, nothing is recorded and finally still
                // tears down.
                Executor.SetUp(data, ExecutionMode.InnerApplication);

                if (BuildRunner(model))
                {
                    string cachePath;

                    if (Mocking.SetUpRecordingMode(model, out cachePath, out cacheGUID))
                    {
                        TestResultsWindow.RefreshTestResults(Executor.RunMockRecordingUnitTest(data));

                        // The cache is disabled as soon as the run ends so later requests are not
                        // recorded. finally disables it again.
                        Mocking.DisableCache(cacheGUID);

                        int numberOfRequests = 0;

                        if (File.Exists(Path.Combine(cachePath, Constants.CacheCountFileName)))
                        {
                            // The count file holds the number of recorded requests. If its content
                            // does not parse, TryParse leaves 0 and the warning branch runs. For
                            // example, content "3" copies the set file and logs 3 queries.
                            Int32.TryParse(File.ReadAllText(Path.Combine(cachePath, Constants.CacheCountFileName)), out numberOfRequests);
                            File.Delete(Path.Combine(cachePath, Constants.CacheCountFileName));
                        }

                        if (numberOfRequests > 0)
                        {
                            // Any existing data file is deleted first because File.Copy without
                            // overwrite throws when the destination exists.
                            string mockingDataFile = Path.Combine(cachePath, testName + Constants.MockingDataFileNameSuffix);
                            if (File.Exists(mockingDataFile))
                                File.Delete(mockingDataFile);

                            File.Copy(Path.Combine(cachePath, Constants.MockingSetFileName), mockingDataFile);
                            ConsoleLog.AddInfoMessage(string.Format(Messages.MockingDataFileSavedOn, mockingDataFile));
                            ConsoleLog.AddInfoMessage(string.Format(Messages.QueriesRecorded, numberOfRequests));
                        }
                        else
                            ConsoleLog.AddWarningMessage(Messages.NoFileDueNoQueries);
                    }
                    else
                        ConsoleLog.AddErrorMessage(Messages.MockNotRecorded);
                }
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
                ExceptionManager.LogException(ex);
            }
            finally
            {
                IsExecutingTests = false;

                Mocking.DisableCache(cacheGUID);
                Executor.TearDown(model);
            }
        }

        #region Builders
        /// <summary>
        /// Resets BuildResultReady, starts the runner build, then pumps UI messages until a build
        /// event handler sets BuildResultReady. It returns false immediately when the build did not
        /// start.
        /// </summary>
        internal static bool BuildRunner(KBModel model, bool rebuild = false)
        {
            BuildResultReady = false;
            bool buildStarted = Builder.BuildRunner(model, rebuild);
            if (buildStarted)
            {
                while (!BuildResultReady)
                {
                    // Wait until build is finished
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                }
                return LastBuildResult;
            }
            else
                return false;
        }

        /// <summary>
        /// Sets up the runner when needed, builds SD tests and their mains, then builds the runner.
        /// A failed runner build throws so the caller's catch reports it and skips execution. Null
        /// data or nothing to build does nothing.
        /// </summary>
        internal static void SetUpAndBuild(ExecutionData data)
        {
            if (data != null && data.ThereIsSomethingToBuild)
            {
                ConsoleLog.AddInfoMessage(Messages.SettingUpTests);

                if (data.RunnerNeeded)
                    Executor.SetUp(data, ExecutionMode.InnerApplication);

                if (data.SDTests.Count > 0)
                    Builder.BuildSDObjects(data.DesignModel, data.SDTests);

                if (data.RunnerNeeded && !BuildRunner(data.DesignModel))
                    throw new Exception(Messages.TestNotRunBuildFailed);

                ConsoleLog.AddInfoMessage(Messages.SetUpSuccess);
            }
        }

        /// <summary>
        /// Works like SetUpAndBuild with forced rebuilds, but logs nothing and ignores the runner
        /// build result.
        /// </summary>
        internal static void SetUpAndRebuild(ExecutionData data)
        {
            if (data != null && data.ThereIsSomethingToBuild)
            {
                if (data.RunnerNeeded)
                    Executor.SetUp(data, ExecutionMode.InnerApplication);

                if (data.SDTests.Count > 0)
                    Builder.BuildSDObjects(data.DesignModel, data.SDTests, true);

                if (data.RunnerNeeded)
                    BuildRunner(data.DesignModel, true);
            }
        }
        #endregion

        #region Common checks
        /// <summary>
        /// Check if test execution is possible before creating "data" object.
        /// Checks if a KB is opened, if no tests are executing, if the environment is supported and if all documents could be saved.
        /// </summary>
        internal static bool TestExecutionCanBeDone()
        {
            if (UIServices.KB.CurrentKB == null) // Check if user has opened a KB
                return false;

            if (IsExecutingTests)
            {
                ConsoleLog.AddWarningMessage(Messages.TestExecutionInProgress);
                return false;
            }

            if (!UIServices.KB.CurrentKB.DesignModel.IsGeneratorSupportedInModule())
            {
                ConsoleLog.AddErrorMessage(Messages.RunTestsNotAvailableForEnvironment);
                return false;
            }

            // A failed save blocks execution without logging a message here.
            if (!DocumentManagerWrapper.SaveAllDocuments())
            {
                return false;
            }

            return true;
        }
        #endregion
        /// <summary>
        /// Maps the type string case-insensitively to a type key, with "test" meaning procedure and
        /// unknown strings falling back to the generic KBObject key. It then opens the current
        /// version of the object. Any exception is reported to the console instead of being thrown.
        /// </summary>
        internal static void OpenKBObjectDocument(string kbObjectQName, string objectType)
        {
            try
            {
                if (UIServices.KB?.CurrentModel != null)
                {
                    Guid typeDescriptorKey;
                    switch (objectType.ToLower())
                    {
                        case "test":
                            typeDescriptorKey = ObjClass.Procedure;
                            break;
                        case "testsuite":
                            typeDescriptorKey = typeof(TestSuite).GUID;
                            break;
                        default:
                            typeDescriptorKey = typeof(KBObject).GUID;
                            break;
                    }

                    KBObject kbObject = UIServices.KB.CurrentModel.Objects.Get(typeDescriptorKey, new QualifiedName(kbObjectQName));
                    UIServices.Objects.Open(kbObject, OpenDocumentOptions.CurrentVersionPart(kbObject.Guid));
                }
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
            }
        }

    }
}
