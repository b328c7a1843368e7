/*
 * Integrates test running into the IDE as a package. It registers an editor, a command target and
 * a build-type combo, subscribes to knowledge-base and build events, and creates the tool windows
 * it keeps in static fields. A run flows from Run to RunTests to SetUpAndBuild to BuildTests.
 * BuildTests starts a build and polls until the AfterBuild or BuildCancelled handler sets
 * BuildResultReady and LastBuildResult; the executor made in SetUpAndBuild then runs the tests and
 * the results go to TestCasesResult. IsExecutingTests is shared by the run paths and checks so
 * they do not overlap, and most handlers re-post themselves onto the UI thread before touching
 * windows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.TestGen;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.BL.Mock;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Exceptions;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.UI.Editors.TestSuiteStructure;
using Evvidex.GXtest.UI.Package;
using Evvidex.GXtest.UI.Utils;
using Evvidex.GXtest.UI.Windows;
using Artech.Architecture.Common.Events;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.ModelExplorer.Nodes;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Exceptions;
using Artech.Common.Framework.Commands;
using Artech.Common.Helpers.IO;
using Artech.FrameworkDE;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Udm.Framework;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace Evvidex.GXtest.UI.Package
{
	[Guid("C3FA0379-B89E-4E07-B680-C9D50508EE9D")]
    public sealed class GXtestPackage : AbstractPackageUI, IDisposable
    {
        /// <summary>
        /// Read from the class's GuidAttribute. AfterOpenKB and GetCurrentBuildType use it as the
        /// package id when they look up the build-type combo.
        /// </summary>
        public static Guid Guid = typeof(GXtestPackage).GUID;
		/// <summary>
		/// These window references stay null until CreateToolWindow first asks for each window,
		/// which is why every handler reaches them with the null-conditional operator.
		/// </summary>
		public static TestsExplorer TestsExplorerWindow;
        public static TestCasesResult TestResultsWindow;
        public static AssertionResultViewer ComparerDoc;
        public static TestsCoverage TestsCoverageWindow;

		/// <summary>
		/// ExecutionData of the most recent run. It is reset to null when the active version
		/// changes or the KB closes.
		/// </summary>
		internal BL.TestExecution.ExecutionData LastRun;
        internal bool LastBuildResult;

        internal bool IsExecutingTests = false;
        /// <summary>
        /// Volatile because BuildTests polls it in a loop while the build event handlers set it,
        /// possibly from another thread.
        /// </summary>
        internal volatile bool BuildResultReady = false;

        /// <summary>
        /// Set by every constructor call, so the most recently constructed package is the one
        /// GetInstance returns.
        /// </summary>
        private static GXtestPackage instance;

		private BL.TestExecution.Executor executor;

		#region Constructor and Basic Methods

		public GXtestPackage()
        {
            instance = this;
        }

        public override string Name
        {
            get { return "GXtest"; }
        }

		private Procedure LastUITest { get; set; }

		public static GXtestPackage GetInstance()
        {
            if (instance == null)
            {
                instance = new GXtestPackage();
			}

            return instance;
		}


		/// <summary>
		/// The base initialization runs first, then the editor and command target are registered.
		/// The combo keys are later parsed back into TestsBuildType by GetCurrentBuildType.
		/// </summary>
		public override void Initialize(IGxServiceProvider services)
        {
            base.Initialize(services);

            AddEditor<TestSuiteStructureEditor>(typeof(TestSuiteStructurePart).GUID);

            LoadCommandTargets();

			var comboItem = UIServices.Menu.GetMenuItem(this.Id, "TestsBuildType") as ComboList;
			comboItem.Clear();
			comboItem.Add("NoBuild", Common.Messages.NoBuild);
			comboItem.Add("TheseOnly", Common.Messages.TheseOnly);
			comboItem.Add("Build", Common.Messages.Build);
			comboItem.Add("Rebuild", Common.Messages.Rebuild);
		}

		/// <summary>
		/// Runs on a background task started by AfterCreateKBObject. The new UI test is initialized
		/// only after the import, so the initialization sees the imported external object.
		/// </summary>
		private void ImportSDExtObject(KBModel model, bool createDriverVarAndInitTest)
		{
			KBManager.Importfile(model, Path.Combine(PathHelper.PackagesPath, ConfigSettings.UITestSD));

			if (createDriverVarAndInitTest)
				TestObjectGen.InitializeTest(LastUITest);
		}
		#endregion

		/// <summary>
		/// The "nothing to run" and "already running" checks throw into the general catch below,
		/// which logs the message and re-enables the repeat buttons. A license failure logs its
		/// message, re-enables the buttons and returns before the flag is set.
		/// </summary>
		internal void RunTests(ExecutionData data, bool setUpNeeded = true)
        {
            try
            {
                if (!data.ThereIsSomethingToRun)
                {
                    throw new Exception(Common.Messages.NoTestToRun);
                }

                if (IsExecutingTests)
                {
                    throw new Exception(Common.Messages.TestExecutionInProgress);
                }

                LicenseCheckResult result = LicenseManager.CheckLicense(data);
                if (!result.OK)
                {
                    ConsoleLog.AddErrorMessage(result.Message);
                    TestCasesResult.GetInstance().EnableRepeatExecutionButtons();
                    return;
                }

                TestCasesResult.GetInstance().DisableRepeatExecutionButtons();
                IsExecutingTests = true;

				// Without set-up, the executor is created and set up without clearing the console
				// or building. AfterBuild uses this path because a build has just finished.
				if (setUpNeeded)
				{
					SetUpAndBuild(data);
				}
				else
				{
					executor = new BL.TestExecution.Executor(data);
					executor.SetUp();
				}

				LastRun = data;
				// The executor field was assigned by whichever branch ran above.
				TestCasesResult.GetInstance().RefreshTestResults(executor.RunTests());
			}
			catch (BuildFailedException ex)
			{
				ConsoleLog.AddErrorMessage(ex.Message, false);
			}
			catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
                ExceptionManager.LogException(ex);
                TestCasesResult.GetInstance().EnableRepeatExecutionButtons();
            }
            finally
            {
                IsExecutingTests = false;
            }
        }

		private void LoadCommandTargets()
		{
			AddCommandTarget(new CommandManager());
		}

		[EventSubscription("event://KnowledgeBase/BeforeImport")]
		public void BeforeImport(object sender, KMImportEventArgs args)
		{
			// The extension is initialized on the design model only when its generator is
			// supported and the import carries test procedures.
			if (!Checker.IsGeneratorSupportedInModule(args.KB.DesignModel))
			{
				return;
			}

			if (ItemsIncludesTests(args.Import.Items))
			{
				ExtensionInitialization.Initialize(args.KB.DesignModel);
			}
		}

		private bool ItemsIncludesTests(IEnumerable<IExportItem> items)
		{
			// True if any item is a Procedure whose type descriptor is one of the four test
			// descriptors. An empty item list gives false.
			return items.Any(i => i.Type == ObjClass.Procedure
								&& (i.TypeDescriptor == PackageBL.UITestWebDescriptor
								|| i.TypeDescriptor == PackageBL.UITestSDDescriptor
								|| i.TypeDescriptor == PackageBL.RestTestDescriptor
								|| i.TypeDescriptor == PackageBL.UnitTestDescriptor));
		}

		[EventSubscription("event://KnowledgeBase/AfterSetActiveVersion")]
		public void OnSetActiveVersion(object sender, KBEventArgs args)
		{
			// Off the UI thread, the handler re-posts itself asynchronously and returns; the
			// posted call then runs the body on the UI thread.
			if (UIServices.Environment.InvokeRequired)
			{
				UIServices.Environment.BeginInvoke(OnSetActiveVersion, sender, args);
				return;
			}

			// Results from the previous version no longer apply, so the last run is dropped and
			// the explorer, result list and coverage are reloaded or cleared.
			LastRun = null;
			
			TestsExplorerWindow?.ReloadTestNodes();
			TestResultsWindow?.LoadExecutionResultsFileNames();
			TestsCoverageWindow?.ClearResults();
		}

		[EventSubscription("event://KnowledgeBase/BeforeCloseKB")]
		public void OnBeforeCloseKB(object sender, KBEventArgs args)
		{
			if (UIServices.Environment.InvokeRequired)
			{
				UIServices.Environment.BeginInvoke(OnBeforeCloseKB, sender, args);
				return;
			}

			// The explorer is only cleared, while the results and coverage windows are cleared and
			// then closed.
			TestsExplorerWindow?.ClearTreeView();
			TestResultsWindow?.ClearResults();
			TestResultsWindow?.CloseComparerWindow();
			TestResultsWindow?.CloseScreenshotWindow();
			TestResultsWindow?.CloseExceptionsWindow();
			TestsCoverageWindow?.ClearResults();
			LastRun = null;
			UIServices.ToolWindows.CloseToolWindow(TestCasesResult.Guid);
			UIServices.ToolWindows.CloseToolWindow(TestsCoverage.Guid);
		}


		[EventSubscription("event://UI/AfterDeleteKBObject")]
		public void OnAfterDeleteKBObject(object sender, KBObjectEventArgs args)
		{
			if (UIServices.Environment.InvokeRequired)
			{
				UIServices.Environment.BeginInvoke(OnAfterDeleteKBObject, sender, args);
				return;
			}

			TestsExplorerWindow?.CheckObjectModification(args.KBObject);
		}

		[EventSubscription("event://Genexus/BuildCanceled")]
		public void BuildCancelled(object sender, BuildEventArgs args)
		{
			// A cancelled build counts as failed. Setting the ready flag releases the polling loop
			// in BuildTests, which would otherwise keep waiting.
			LastBuildResult = false;
			BuildResultReady = true;
		}

		[EventSubscription("event://KnowledgeBase/KBOpened")]
		public void AfterOpenKB(object sender, KBEventArgs args)
		{
			if (UIServices.Environment.InvokeRequired)
			{
				UIServices.Environment.BeginInvoke(AfterOpenKB, sender, args);
				return;
			}

			// Sets the combo to the build type stored in the opened KB's design model.
			var testsBuildType = args.KB.DesignModel.GetPropertyValue<Common.Misc.Enums.TestsBuildType>(BL.Package.Properties.General.TestsBuildTypePropertyName);
			var comboItem = UIServices.Menu.GetMenuItem(Guid, BL.Package.Properties.General.TestsBuildTypePropertyName) as ComboList;
			comboItem.Value = testsBuildType.ToString();
		}

		[EventSubscription("event://KnowledgeBase/KBEnvironmentChanged")]
		public void KBEnvironmentChanged(object sender, KBEventArgs args)
		{
			if (UIServices.Environment.InvokeRequired)
			{
				UIServices.Environment.BeginInvoke(KBEnvironmentChanged, sender, args);
				return;
			}

			TestResultsWindow?.LoadExecutionResultsFileNames();
		}

		[EventSubscription("event://Genexus/AfterBuild")]
		public void AfterBuild(object sender, BuildResultEventArgs args)
		{
			// The result is published before the thread check so that a BuildTests loop waiting
			// for it is released without needing the UI thread to run the posted call.
			LastBuildResult = args.Result;
			BuildResultReady = true;

			if (UIServices.Environment.InvokeRequired)
			{
				UIServices.Environment.BeginInvoke(AfterBuild, sender, args);
				return;
			}

			BuildResultReady = true;
			LastBuildResult = args.Result;

			// The auto-run happens only for a successful build with no main object while no tests
			// are running, and only when the target model's run-after-build property is true. All
			// enabled unit tests then run on a background task without set-up, so no second build
			// is started.
			if (LastBuildResult && args.MainObject == null && !IsExecutingTests)
			{
				if ((bool)args.TargetModel.GetPropertyValue(BL.Package.Properties.General.RunTestsAfterBuildPropertyName))
				{
					ExecutionData data = new ExecutionData(new UIOperationContext(args.DesignModel), args.DesignModel, args.TargetModel, TestsManager.GetAllEnabledUnitTestsSelection(args.DesignModel));
					Task.Run(() => { RunTests(data, false); });
				}
			}
		}

		[EventSubscription("event://UI/AfterCreateKBObject")]
		public void AfterCreateKBObject(object sender, KBObjectEventArgs args)
		{
			// Non-test objects return at once. For tests, an unsupported generator or a failed
			// license check logs an error and closes the new object's document.
			var type = TestObjectsHelper.GetTestTypeExtended(args.KBObject);

			if (type == Common.Misc.Enums.TestTypeExtended.NotTestable)
			{
				return;
			}

			KBModel currentModel = UIServices.KB.CurrentModel;

			if (!Checker.IsGeneratorSupportedInModule(currentModel))
			{
				ConsoleLog.AddErrorMessage(Common.Messages.GeneratorTypeNotSupported);
				UIServices.DocumentManager.CloseDocument(args.KBObject);
				return;
			}

			LicenseCheckResult result = LicenseManager.CheckLicense(new UIOperationContext(currentModel), LicenseLayer.BasicLayerId);
			if (!result.OK)
			{
				ConsoleLog.AddErrorMessage(result.Message);
				UIServices.DocumentManager.CloseDocument(args.KBObject);
				return;
			}

			switch (type)
			{
				case Common.Misc.Enums.TestTypeExtended.UnitTest:
				case Common.Misc.Enums.TestTypeExtended.RESTTest:
				case Common.Misc.Enums.TestTypeExtended.UITestWeb:
				case Common.Misc.Enums.TestTypeExtended.UITestSD:
					bool createDriverVarAndInitTest = false;
					// Only an SD UI test in a model lacking the SD external object needs the
					// import. Its initialization is deferred to ImportSDExtObject, which reads
					// LastUITest.
					if (type == Common.Misc.Enums.TestTypeExtended.UITestSD && ExternalObject.Get(currentModel, new Artech.Architecture.Common.Objects.QualifiedName(Constants.EXONameSD)) == null)
					{
						createDriverVarAndInitTest = true;
						LastUITest = (Procedure)args.KBObject;
						Task.Factory.StartNew(()=>ImportSDExtObject(args.Model, createDriverVarAndInitTest));
					}

					// Every test type except web UI tests also checks whether a newer module is
					// available and imports it as an IDE task.
					if (type != Common.Misc.Enums.TestTypeExtended.UITestWeb)
					{
						if (ModuleManager.NewGXtestModuleVersionIsAvailable(UIServices.KB.CurrentModel, out ModulePackage package))
						{
							UIServices.Tasks.Run(new ImportModuleTask(package));
						}
					}

					// Runs in every case except the deferred SD import, so each new test is
					// initialized exactly once.
					if (!createDriverVarAndInitTest)
					TestObjectGen.InitializeTest((Procedure)args.KBObject);
					break;
            }
        }

		[EventSubscription("event://KnowledgeBase/AfterSaveKBObject")]
		public void OnAfterSaveKBObject(object sender, KBObjectEventArgs args)
		{
			if (UIServices.Environment.InvokeRequired)
			{
				UIServices.Environment.BeginInvoke(OnAfterSaveKBObject, sender, args);
				return;
			}

			TestsExplorerWindow?.CheckObjectModification(args.KBObject);

            // Reloads the tested objects collected by OnBeforeSaveKBObject so their test child
            // nodes refresh. Clearing the list afterwards keeps it from growing across saves.
            foreach (KBObject kbObject in objectsToUpdate)
            {
				UIServices.ModelTree.GetModelTree().ReloadNodes(kbObject);
			}

            objectsToUpdate.Clear();
		}

		/// <summary>
		/// Filled before a save and drained after it, on the UI thread.
		/// </summary>
		private List<KBObject> objectsToUpdate = new List<KBObject>(); 

		[EventSubscription("event://KnowledgeBase/BeforeSaveKBObject")]
		public void OnBeforeSaveKBObject(object sender, KBObjectEventArgs args)
		{
			if (UIServices.Environment.InvokeRequired)
			{
				UIServices.Environment.BeginInvoke(OnBeforeSaveKBObject, sender, args);
				return;
			}

            // Only unit tests are handled, and only when tests are shown as children of the
            // objects they test.
            if(!TestObjectsHelper.IsUnitTest(args.KBObject) || !UIServices.KB.CurrentModel.GetPropertyValue<bool>(BL.Package.Properties.Unit.ShowTestsAsObjectsChildrenPropertyName))
            {
                return;
            }


            // Collects the direct children of the saved test's call tree, limited to testable,
            // non-generated objects.
            foreach (var child in new CallTreeGetter(UIServices.KB.CurrentModel, x => ObjectHandler.IsTestableAndNotGeneratedObject(x)).GetCallTree(args.KBObject).Children)
            {
                objectsToUpdate.Add(child.Item);
            }
		}

		[EventSubscription("event://KnowledgeBase/AfterKBObjectImport")]
		public void OnAfterImport(object sender, KBEventArgs args)
		{
			if (UIServices.Environment.InvokeRequired)
			{
				UIServices.Environment.BeginInvoke(OnAfterImport, sender, args);
				return;
			}

			TestsExplorerWindow?.ReloadTestNodes();
		}

		/// <summary>
		/// Off the UI thread, this uses a synchronous Invoke because the caller needs the returned
		/// window. Each window is fetched once and cached in its static field.
		/// </summary>
		public override IToolWindow CreateToolWindow(Guid toolWindowId)
		{
			if (UIServices.Environment.InvokeRequired)
			{
                return UIServices.Environment.Invoke(() => this.CreateToolWindow(toolWindowId));
			}

            if (toolWindowId.Equals(TestsExplorer.Guid))
			{
				if (TestsExplorerWindow == null)
				{
                    TestsExplorerWindow = TestsExplorer.GetInstance();
				}

				// Icons are reloaded every time the explorer is requested, not only when it is
				// first created.
				TestsExplorerWindow.LoadIcons();
				return TestsExplorerWindow;
			}

			if (toolWindowId.Equals(TestCasesResult.Guid))
			{
				if (TestResultsWindow == null)
				{
                    TestResultsWindow = TestCasesResult.GetInstance();
				}

				return TestResultsWindow;
			}

			if (toolWindowId.Equals(TestsCoverage.Guid))
			{
				if (TestsCoverageWindow == null)
				{
                    TestsCoverageWindow = TestsCoverage.GetInstance();
				}

				return TestsCoverageWindow;
			}

			return base.CreateToolWindow(toolWindowId);
		}

		internal void Run(TestsSelection tests)
		{
			// Unlike RunTests, these checks log the message and return instead of throwing.
			if(IsExecutingTests)
			{
				ConsoleLog.AddErrorMessage(Common.Messages.TestExecutionInProgress);
				return;
			}

			if (tests == null || !tests.ThereIsSomethingToRun)
			{
				ConsoleLog.AddErrorMessage(Common.Messages.NoTestToRun);
				return;
			}

			KBModel currentModel = UIServices.KB.CurrentKB.DesignModel;
            ExecutionData data = new ExecutionData(new UIOperationContext(currentModel), currentModel, tests);

            this.RunTests(data);
        }

		/// <summary>
		/// Checks the license first, then builds a selection for the single test; a selection error
		/// is logged and ends the call. After set-up and build, recording mode must be enabled
		/// before the recording run. Its results are then processed against the test's qualified
		/// name.
		/// </summary>
		internal void RecordMockingData(KBObject test)
		{
			KBModel currentModel = UIServices.KB.CurrentModel;
			var opContext = new UIOperationContext(currentModel);
			LicenseCheckResult licenseCheckResult = LicenseManager.CheckLicense(opContext, LicenseLayer.BasicLayerId);
			if (!licenseCheckResult.OK)
			{
				ConsoleLog.AddErrorMessage(licenseCheckResult.Message);
				return;
			}
			string mocksPath = string.Empty;
			string recordingPath = null;
			TestsSelection tests;
			try
			{
				tests = new TestsSelection(test);
			}
			catch (Exception e)
			{
				ConsoleLog.AddErrorMessage(e.Message);
				ExceptionManager.LogException(e);
				IsExecutingTests = false;
				return;
			}
			ExecutionData data = new ExecutionData(opContext, currentModel, tests);

			try
			{
				IsExecutingTests = true;
                SetUpAndBuild(data);
				if (Mocking.SetUpRecordingMode(currentModel, ref recordingPath, ref mocksPath))
				{
					LastRun = data;
					// The executor was created by the SetUpAndBuild call above.
					TestCasesResult.GetInstance().RefreshTestResults(executor.RunMockRecordingUnitTest());
					Mocking.DisableCache(mocksPath);
					string summary;
                    Mocking.ProcessMockResults(currentModel, test.QualifiedNameString, recordingPath, out summary);
				}
				else
				{
					ConsoleLog.AddErrorMessage(Common.Messages.MockNotRecorded);
				}
			}
			catch (BuildFailedException ex)
			{
				ConsoleLog.AddErrorMessage(ex.Message, false);
			}
			catch (Exception ex)
			{
				ConsoleLog.AddErrorMessage(ex.Message);
				ExceptionManager.LogException(ex);
			}
			finally
			{
				IsExecutingTests = false;
				// The cache is disabled in the finally block, so this call runs on both the
				// success and failure paths.
				Mocking.DisableCache(mocksPath);
			}
		}

		/// <summary>
		/// The ready flag is reset before the build starts so that a result from an earlier build
		/// is not read. If Builder.Build returns false, no build event is awaited and false is
		/// returned. Otherwise the loop sleeps 1 ms at a time until a build event sets the flag,
		/// then returns the result that event stored.
		/// </summary>
		private bool BuildTests(List<EntityKey> keys, Common.Misc.Enums.TestsBuildType buildType)
		{
			this.BuildResultReady = false;

            if (BL.GeneXusWrapper.Builder.Build(UIServices.KB.CurrentModel, keys, buildType))
			{
				do
				{
					System.Threading.Thread.Sleep(1);
				} while (!this.BuildResultReady);

                return this.LastBuildResult;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Rebuild overrides the combo. A null combo value is treated as "Build", and a value that
		/// does not parse also gives Build. For example, "NoBuild" gives NoBuild and null gives
		/// Build.
		/// </summary>
		private Common.Misc.Enums.TestsBuildType GetCurrentBuildType(bool rebuild)
		{
			if (rebuild)
			{
				return Common.Misc.Enums.TestsBuildType.Rebuild;
			}

			var comboItem = UIServices.Menu.GetMenuItem(Guid, BL.Package.Properties.General.TestsBuildTypePropertyName) as ComboList;

			return Enum.TryParse(comboItem.Value == null ? nameof(Common.Misc.Enums.TestsBuildType.Build) : comboItem.Value.ToString(), out Common.Misc.Enums.TestsBuildType otherType) ? otherType : Common.Misc.Enums.TestsBuildType.Build;
		}

		/// <summary>
		/// Null or empty data returns silently, leaving the previous executor in place. Otherwise
		/// the console is cleared and a fresh executor is set up before any build.
		/// </summary>
		internal void SetUpAndBuild(ExecutionData data, bool rebuild = false)
		{
			if(data == null || !data.ThereIsSomethingToRun)
			{
				return;
			}
			ConsoleLog.ClearOutput();

			this.executor = new BL.TestExecution.Executor(data);
            this.executor.SetUp();

            var buildType = GetCurrentBuildType(rebuild);
			// SD tests get their own build call whenever there are any, with the chosen build type
			// passed through even when it is NoBuild.
			if(data.SDTests.Count > 0)
			{
				BL.GeneXusWrapper.Builder.BuildSDObjects(data.DesignModel, data.SDTests, buildType);
			}
			// The other keys are built only when a runner is needed, there are keys to build and
			// the type is not NoBuild. A failed build throws BuildFailedException, which the
			// callers catch and log.
			if (data.RunnerNeeded && data.KeysToBuild.Count > 0 && buildType != Common.Misc.Enums.TestsBuildType.NoBuild)
			{
				if (!BuildTests(data.KeysToBuild.ToList(), buildType))
				{
					throw new BuildFailedException(Common.Messages.TestNotRunBuildFailed);
				}
			}
		}
		
		/// <summary>
		/// The checks run in order: a KB is open, no run is in progress (warning), the generator is
		/// supported (error), and all open documents saved. The first check that fails returns
		/// false.
		/// </summary>
		internal bool TestExecutionCanBeDone()
		{
			if (UIServices.KB.CurrentKB == null)
			{
				return false;
			}

			if (IsExecutingTests)
			{
				ConsoleLog.AddWarningMessage(Common.Messages.TestExecutionInProgress);
				return false;
			}

			if (!Checker.IsGeneratorSupportedInModule(UIServices.KB.CurrentKB.DesignModel))
			{
				ConsoleLog.AddErrorMessage(Common.Messages.RunTestsNotAvailableForEnvironment);
				return false;
			}

			if (!DocumentManagerWrapper.SaveAllDocuments())
			{
				return false;
			}
			return true;
		}
		
		public override IEnumerable<IModelTreeNode> GetModelTreeNodes(IModelTreeNode node)
		{
			// Tested objects get a virtual node listing their tests only when the show-as-children
			// property is on; every other node falls back to the base behaviour.
			if (node is ObjectNode objectNode && UIServices.KB.CurrentModel.GetPropertyValue<bool>(BL.Package.Properties.Unit.ShowTestsAsObjectsChildrenPropertyName) && ObjectHandler.IsTestableAndNotGeneratedObject(objectNode.Object))
			{
				return GetTestableObjectNodes(objectNode.Object);
			}

			return base.GetModelTreeNodes(node);
		}

		/// <summary>
		/// An iterator, so the call tree is built only when the nodes are enumerated. It yields a
		/// single TestVirtualNode holding the direct unit-test children, or nothing when there are
		/// none.
		/// </summary>
		private IEnumerable<IModelTreeNode> GetTestableObjectNodes(KBObject testableObject)
		{
			TreeNode<KBObject> callTree = new CallTreeGetter(UIServices.KB.CurrentModel, x => TestObjectsHelper.IsUnitTest(x)).GetCallTree(testableObject, true);
			List<KBObject> testNodes = new List<KBObject>();
			foreach (TreeNode<KBObject> child in callTree.Children)
			{
				testNodes.Add(child.Item);
			}

            if (testNodes?.Count > 0)
            {
                yield return new TestVirtualNode(testNodes);
            }
        }

        /// <summary>
        /// Disposes the statically held windows, skipping any that were never created.
        /// </summary>
        public void Dispose()
        {
			TestsExplorerWindow?.Dispose();
			ComparerDoc?.Dispose();
			TestResultsWindow?.Dispose();
			TestsCoverageWindow?.Dispose();
		}
	}

}
