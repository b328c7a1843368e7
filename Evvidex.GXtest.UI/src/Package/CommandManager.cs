/*
 * Maps the test tool's menu and toolbar commands to handlers for the IDE's command framework. The
 * constructor registers each command key with an execute handler and, for most keys, a query
 * handler. Query handlers set CommandStatus.State to Invisible, Disabled or Enabled from the open
 * knowledge base, generator support, the current selection and the shared GXtestPackage
 * singleton's IsExecutingTests flag. Execute handlers check the package's guard, then start the
 * slow work (test runs, builds, test generation, mock creation, recording) on Task.Factory tasks
 * and return at once. Errors inside those tasks are written to ConsoleLog and ExceptionManager,
 * because nothing waits on the tasks.
 */
using Evvidex.GXtest.BL;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.Package;
using static Evvidex.GXtest.BL.Package.Properties;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.TestGen;
using Evvidex.GXtest.BL.TestGen.DataTypes;
using Evvidex.GXtest.BL.TestGen.Web;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Exceptions;
using Evvidex.GXtest.Common.Execution;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.UI.Utils;
using Evvidex.GXtest.UI.Windows;
using Artech.Architecture.BL.Framework.Services;
using Artech.Architecture.Common.Helpers;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Helper;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Diagnostics;
using Artech.Common.Exceptions;
using Artech.Common.Framework.Commands;
using Artech.Genexus.Common;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;
using Artech.Genexus.Common.Services;
using Artech.Udm.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evvidex.GXtest.UI.Package
{
    /// <summary>
    /// Command handler table for the test package; every handler is wired up in the constructor and
    /// reads shared state through GXtestPackage.GetInstance() and UIServices.
    /// </summary>
    internal class CommandManager : CommandDelegator
    {
        /// <summary>
        /// Clipboard text saved when a recording starts. The polling loop compares against it to
        /// detect the recorder's new output, and it is written back once the recorded code has been
        /// stored. Each recording overwrites it.
        /// </summary>
        private string originalClipboardText;

        /// <summary>
        /// Each AddCommand call binds a command key to an execute delegate and, when given, a query
        /// delegate that decides visibility and enablement. The explorer, results, coverage and
        /// combo commands register no query delegate here.
        /// </summary>
        public CommandManager() :
            base()
        {
            // The run-all, run-all-unit and rebuild commands share QueryRunTests, so all three are
            // hidden, disabled or enabled together.
            AddCommand(CommandKeys.RunAllTestsCommand, ExecRunAllTests, QueryRunTests);
            AddCommand(CommandKeys.RunAllUnitTestsCommand, ExecRunAllUnitTests, QueryRunTests);
            AddCommand(CommandKeys.RebuildAllTestsCommand, ExecRebuildAllTests, QueryRunTests);
            AddCommand(CommandKeys.TestExplorerCommand, ExecOpenTestsExplorer);
            AddCommand(CommandKeys.TestResultsCommand, ExecOpenTestsResults);
            AddCommand(CommandKeys.TestsCoverageCommand, ExecOpenTestsCoverage);
            // Recording uses QueryRecordTest, which checks only that a knowledge base is open and
            // does not check generator support.
            AddCommand(CommandKeys.RecordTest, RecordTest, QueryRecordTest);
            AddCommand(CommandKeys.StopTestsExecution, StopTestsExecution, QueryStopTestsExecution);
            // The combo command passes the chosen build type as its first parameter, which
            // TestBuildTypeSelected reads.
            AddCommand(CommandKeys.TestOptionsCombo, TestBuildTypeSelected);
            AddCommand(CommandKeys.CreateUnitTestObject, ExecCreateUnitTest, QueryCreateUnitTest);
            AddCommand(CommandKeys.CreateRestTestObject, ExecCreateRestTest, QueryCreateRestTest);
            AddCommand(CommandKeys.CreateWebUITestObject, ExecCreateWebUITest, QueryCreateWebUITest);
            AddCommand(CommandKeys.CreateMockObject, ExecCreateMock, QueryCreateMock);
            AddCommand(CommandKeys.RunTests, ExecRunTests, QueryRunTestsContextual);
            AddCommand(CommandKeys.RecordMockingData, ExecRecordMockingData, QueryRecordMockingData);
            AddCommand(CommandKeys.RunSuites, ExecRunSuites, QueryRunSuites);
            AddCommand(CommandKeys.RunObjectTests, ExecRunObjectTests, QueryRunObjectTests);
            AddCommand(CommandKeys.RunCurrentTest, ExecRunCurrentTest, QueryRunCurrentTest);
        }

        /// <summary>
        /// Starts from Invisible so the early return hides the command when no KB is open or the
        /// generator is unsupported. Otherwise the command is shown, disabled while a run is in
        /// progress and enabled when idle. It returns true on every path.
        /// </summary>
        private bool QueryRunTests(CommandData commandData, ref CommandStatus status)
        {
            status.State = CommandState.Invisible;

            if (NoKBOpenOrGeneratorNotSupported())
            {
                return true;
            }

            if (GXtestPackage.GetInstance().IsExecutingTests)
            {
                status.State = CommandState.Disabled;
            }
            else
            {
                status.State = CommandState.Enabled;
            }

            return true;
        }

        /// <summary>
        /// Returns false without scheduling anything when the package guard refuses a run.
        /// Otherwise the run is queued on a thread-pool task and true is returned before any test
        /// executes. The catch only covers failure to schedule the task; errors during the run are
        /// handled inside RunAllTests.
        /// </summary>
        public bool ExecRunAllTests(CommandData cmdData)
        {
            if (!GXtestPackage.GetInstance().TestExecutionCanBeDone())
            {
                return false;
            }

            try
            {
                _ = Task.Factory.StartNew(RunAllTests);
            }
            catch (Exception)
            {
                ConsoleLog.AddWarningMessage(Common.Messages.TestExecutionInProgress);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same flow as ExecRunAllTests, but the background task runs only unit tests.
        /// </summary>
        public bool ExecRunAllUnitTests(CommandData cmdData)
        {
            if (!GXtestPackage.GetInstance().TestExecutionCanBeDone())
            {
                return false;
            }

            try
            {
                _ = Task.Factory.StartNew(RunAllUnitTests);
            }
            catch (Exception)
            {
                ConsoleLog.AddWarningMessage(Common.Messages.TestExecutionInProgress);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on a background task. It selects every enabled test in the current KB's design
        /// model and hands the selection to the package. Any exception is shown in the console and
        /// logged, since no caller observes the task.
        /// </summary>
        private void RunAllTests()
        {
            try
            {
                TestsSelection testsSelection = TestsManager.GetAllEnabledTestsSelection(UIServices.KB.CurrentKB.DesignModel);

                GXtestPackage.GetInstance().Run(testsSelection);
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
                ExceptionManager.LogException(ex);
            }
        }

        /// <summary>
        /// Same as RunAllTests, limited to enabled unit tests.
        /// </summary>
        private void RunAllUnitTests()
        {
            try
            {
                TestsSelection testsSelection = TestsManager.GetAllEnabledUnitTestsSelection(UIServices.KB.CurrentKB.DesignModel);

                GXtestPackage.GetInstance().Run(testsSelection);
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
                ExceptionManager.LogException(ex);
            }
        }

        /// <summary>
        /// Same guard and scheduling as the run commands. A scheduling failure is reported with the
        /// build-in-progress warning.
        /// </summary>
        private bool ExecRebuildAllTests(CommandData cmdData)
        {
            if (!GXtestPackage.GetInstance().TestExecutionCanBeDone())
            {
                return false;
            }

            try
            {
                _ = Task.Factory.StartNew(RebuildAllTests);
            }
            catch (Exception)
            {
                ConsoleLog.AddWarningMessage(Common.Messages.AnotherBuildRunning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the environment for every enabled test on a background task. IsExecutingTests is
        /// raised for the whole build so the query handlers disable run commands and enable Stop.
        /// The finally block lowers the flag again, whether the build succeeds or fails.
        /// </summary>
        private void RebuildAllTests()
        {
            try
            {
                KBModel model = UIServices.KB.CurrentKB.DesignModel;

                var tests = TestsManager.GetAllEnabledTestsSelection(model);

                ExecutionData execData = new ExecutionData(model, tests);

                // With nothing to run, only the NoTests error is printed and the execution flag is
                // never changed.
                if (execData.ThereIsSomethingToRun)
                {
                    try
                    {
                        GXtestPackage.GetInstance().IsExecutingTests = true;
                        var operationContext = new UIOperationContext(model);

                        // The operation context must be attached before SetUpAndBuild receives
                        // execData.
                        execData.OperationContext = operationContext;

                        if (execData.ThereIsSomethingToRun)
                        {
                            GXtestPackage.GetInstance().SetUpAndBuild(execData, true);
                        }
                        else
                        {
                            throw new Exception(Common.Messages.NoTests);
                        }
                    }
                    catch (BuildFailedException ex)
                    {
                        // Build failures are printed with both extra flags false and are not
                        // passed to ExceptionManager, unlike other exceptions below.
                        ConsoleLog.AddErrorMessage(ex.Message, false, false);
                    }
                    catch (Exception ex)
                    {
                        ConsoleLog.AddErrorMessage(ex.Message);
                        ExceptionManager.LogException(ex);
                    }
                    finally
                    {
                        // Resetting here keeps the flag from staying raised after an exception,
                        // which would leave run commands disabled and Stop enabled.
                        GXtestPackage.GetInstance().IsExecutingTests = false;
                    }
                }
                else
                {
                    ConsoleLog.AddErrorMessage(Common.Messages.NoTests);
                }
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
                ExceptionManager.LogException(ex);
            }
        }

        /// <summary>
        /// Runs on a background task started by RecordTest. It opens the browser with the recorder
        /// extension, waits for the recorder to place code on the clipboard, writes that code into
        /// the new procedure's source and saves it, then restores the user's clipboard.
        /// </summary>
        private void RecordWebUITest(Procedure proc)
        {
            this.originalClipboardText = CommandUtils.GetClipboardText();
            // Example: if RecorderHomeURL is empty, the process arguments become
            // RecorderExtensionURL, a space, "about:blank --new-window".
            string initialURL = string.IsNullOrEmpty(ConfigSettings.RecorderHomeURL) ? "about:blank" : ConfigSettings.RecorderHomeURL;
            Process.Start(CommandUtils.GetInstalledApplicationPath("chrome.exe"), ConfigSettings.RecorderExtensionURL + " " + initialURL + " --new-window");

            // The loop ends only when the clipboard is non-empty, differs from the text saved at
            // the start and contains RecorderToken. It checks every 300 ms and blocks this
            // background thread, not the UI thread, until then.
            while (string.IsNullOrEmpty(CommandUtils.GetClipboardText()) || CommandUtils.GetClipboardText().Equals(this.originalClipboardText) || !CommandUtils.GetClipboardText().Contains(ConfigSettings.RecorderToken))
            {
                Thread.Sleep(300);
            }

            var sourceCode = CommandUtils.GetClipboardText();

            try
            {
                // Source is assigned before Save, so a ValidationException from Save is what
                // reports invalid recorded code. Other exception types are not caught here.
                proc.ProcedurePart.Source = sourceCode;
                proc.Save();
            }
            catch (ValidationException e)
            {
                // The rejected code is printed in full so it can be recovered from the console.
                ConsoleLog.AddErrorMessage(Common.Messages.InvalidCodeReceived + Environment.NewLine + sourceCode);
                ConsoleLog.AddErrorMessage(e.FullMessage);
            }

            // Runs after both a successful save and a validation failure, giving the user back the
            // clipboard text they had before recording.
            CommandUtils.ResetClipboardText(this.originalClipboardText);
        }

        /// <summary>
        /// The command is visible only when the generator supports mocking, the model's mocking
        /// property is true and exactly one unit test is selected. In that case it is disabled
        /// during a run and enabled otherwise.
        /// </summary>
        private bool QueryRecordMockingData(CommandData cmdData, ref CommandStatus status)
        {
            status.State = CommandState.Invisible;

            if (NoKBOpenOrGeneratorNotSupported())
            {
                return true;
            }

            KBObject selectedObject = KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(cmdData.Context);

            bool mockingAvailable = false;
            if (UIServices.KB.CurrentKB != null)
            {
                mockingAvailable = BL.Mock.Mocking.IsMockingAvailable(KBManager.GetGeneratorType(UIServices.KB.CurrentKB.DesignModel));
            }

            // The three conditions are evaluated left to right and stop at the first false one, so
            // the model property and the unit-test check are skipped when mocking is unavailable.
            if (mockingAvailable // Is supported?
                && UIServices.KB.CurrentModel.GetPropertyValue<bool>(Mocking.IsMockingEnabledPropName) // Mocking enabled?
                && TestObjectsHelper.IsUnitTest(selectedObject)) // Is a unit test?
            {
                if (GXtestPackage.GetInstance().IsExecutingTests)
                {
                    status.State = CommandState.Disabled;
                }
                else
                {
                    status.State = CommandState.Enabled;
                }
            }
            else
            {
                status.State = CommandState.Invisible;
            }

            return true;
        }

        /// <summary>
        /// Never hides the command: enabled when a KB is open, disabled otherwise.
        /// </summary>
        private bool QueryRecordTest(CommandData cmdData, ref CommandStatus status)
        {
            status.State = UIServices.KB.CurrentKB != null ? CommandState.Enabled : CommandState.Disabled;

            return true;
        }

        /// <summary>
        /// The selected object is resolved inside the task lambda from the captured cmdData, so the
        /// lookup happens when the task runs rather than before this method returns.
        /// </summary>
        private bool ExecRecordMockingData(CommandData cmdData)
        {
            if (!GXtestPackage.GetInstance().TestExecutionCanBeDone())
            {
                return false;
            }

            try
            {
                _ = Task.Factory.StartNew(new Action(() => GXtestPackage.GetInstance().RecordMockingData(KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(cmdData.Context))));
            }
            catch (Exception)
            {
                ConsoleLog.AddWarningMessage(Common.Messages.TestExecutionInProgress);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Refuses to record unless the installed-browser list contains the expected browser name,
        /// compared case-insensitively. It then shows the object-creation flow for a web UI test in
        /// the root module, opened afterwards with categories shown. A null result returns false
        /// and nothing is recorded. The created object is cast to Procedure because the recorded
        /// code is written into its procedure part.
        /// </summary>
        private bool RecordTest(CommandData data)
        {
            if (!CommandUtils.GetBrowsers().Contains("Google Chrome", StringComparer.OrdinalIgnoreCase))
            {
                ConsoleLog.AddErrorMessage(Common.Messages.ChromeNotInstalledForRecorder);
                return false;
            }

            CreateObjectOptions options = new CreateObjectOptions
            {
                Module = UIServices.KB.CurrentModel.RootModule,
                Type = PackageBL.UITestWebDescriptor,
                OpenAfterwards = true,
                ShowCategories = true
            };

            Procedure proc = (Procedure)UIServices.Objects.Create(options);

            if (proc != null)
            {
                // Recording runs on a background task because RecordWebUITest blocks while polling
                // the clipboard.
                _ = Task.Factory.StartNew(new Action(() => RecordWebUITest(proc)));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stop is enabled only while IsExecutingTests is set, including during a rebuild from
        /// RebuildAllTests.
        /// </summary>
        private bool QueryStopTestsExecution(CommandData cmdData, ref CommandStatus status)
        {
            status.State = GXtestPackage.GetInstance().IsExecutingTests ? CommandState.Enabled : CommandState.Disabled;

            return true;
        }

        /// <summary>
        /// Before the build result is ready, stopping means cancelling the running build, if the
        /// build service is available and building. After that, it means killing the current
        /// execution process and its children; an id of -1 means no process is recorded, so nothing
        /// is killed. Any exception, such as Process.GetProcessById throwing when the process has
        /// already exited, is printed and false is returned.
        /// </summary>
        private bool StopTestsExecution(CommandData data)
        {
            try
            {
                if (!GXtestPackage.GetInstance().BuildResultReady)
                {
                    if (GenexusUIServices.IsBuildAvailable && GenexusUIServices.Build.IsBuilding)
                    {
                        GenexusUIServices.Build.Cancel();
                        ConsoleLog.AddErrorMessage(Common.Messages.TestExecutionCancelledCancellingBuild);
                    }
                }
                else
                {
                    if (Executor.CurrentExecutionProcessId != -1)
                    {
                        Common.Utils.Utils.KillProcessAndChildren(Process.GetProcessById(Executor.CurrentExecutionProcessId).Id);
                        ConsoleLog.AddErrorMessage(Common.Messages.TestExecutionCancelled, false);
                    }
                }
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the explorer window on first use and keeps it in a static field of
        /// GXtestPackage. It then opens the window by its Guid and gives it focus. The results and
        /// coverage commands below follow the same pattern.
        /// </summary>
        public bool ExecOpenTestsExplorer(CommandData cmdData)
        {
            if (GXtestPackage.TestsExplorerWindow == null)
            {
                GXtestPackage.TestsExplorerWindow = TestsExplorer.GetInstance();
            }

            DocumentManagerWrapper.OpenWindow(TestsExplorer.Guid);
            GXtestPackage.TestsExplorerWindow.SetFocus();

            return true;
        }

        public bool ExecOpenTestsResults(CommandData cmdData)
        {
            if (GXtestPackage.TestResultsWindow == null)
            {
                GXtestPackage.TestResultsWindow = TestCasesResult.GetInstance();
            }

            DocumentManagerWrapper.OpenWindow(TestCasesResult.Guid);
            GXtestPackage.TestResultsWindow.SetFocus();

            return true;
        }

        public bool ExecOpenTestsCoverage(CommandData cmdData)
        {
            if (GXtestPackage.TestsCoverageWindow == null)
            {
                GXtestPackage.TestsCoverageWindow = TestsCoverage.GetInstance();
            }

            DocumentManagerWrapper.OpenWindow(TestsCoverage.Guid);
            GXtestPackage.TestsCoverageWindow.SetFocus();

            return true;
        }

        /// <summary>
        /// Enabled only when exactly one selected object passes IsTestableObject. There is no
        /// Disabled state, so the command stays available while tests run.
        /// </summary>
        private bool QueryCreateUnitTest(CommandData commandData, ref CommandStatus status)
        {
            status.State = CommandState.Invisible;

            if (NoKBOpenOrGeneratorNotSupported())
            {
                return true;
            }

            KBObject selectedObject = KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(commandData.Context);

            status.State = (ObjectHandler.IsTestableObject(selectedObject)) ? CommandState.Enabled : CommandState.Invisible;

            return true;
        }

        /// <summary>
        /// Builds TestGenData from model properties and starts unit-test generation on a background
        /// task. When the values source is CAATFO and the target has parameters, a modal dialog
        /// first collects input values. Cancelling it ends the command with nothing generated.
        /// Exceptions print a stack trace and are logged, and true is returned in every case.
        /// </summary>
        public bool ExecCreateUnitTest(CommandData commandData)
        {
            try
            {
                KBObject selectedObject = KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(commandData.Context);

                if (ObjectHandler.IsTestableObject(selectedObject))
                {
                    KBModel model = UIServices.KB.CurrentModel;

                    // The TryParse results are discarded. If a property string is not a member
                    // name or number, the out variable keeps the enum's default value and
                    // generation continues with it.
                    _ = Enum.TryParse(model.GetPropertyValueString(Unit.Generation.GenerationAlgorithmPropertyName), out CombinationAlgorithm caUsed);
                    _ = Enum.TryParse(model.GetPropertyValueString(Unit.Generation.ParameterValuesSourcePropertyName), out TestGenSource tsUsed);

                    // TestCasesCount uses ushort.Parse, so "20" gives 20, while "70000" or text
                    // that is not a number throws and lands in the catch below.
                    TestGenData testGenData = new TestGenData
                    {
                        Model = model,
                        Target = selectedObject,
                        Algorithm = caUsed,
                        ValuesSource = tsUsed,
                        TestCasesCount = ushort.Parse(model.GetPropertyValueString(Unit.Generation.DataSetsCountPropertyName)),
                        Rest = false
                    };

                    if (testGenData.ValuesSource == TestGenSource.CAATFO)
                    {
                        CUTFOInputValues cutfoInputValuesWindow = new CUTFOInputValues(testGenData);

                        if (cutfoInputValuesWindow.TargetHasParameters)
                        {
                            cutfoInputValuesWindow.BringToFront();
                            cutfoInputValuesWindow.Activate();

                            // ShowDialog blocks the UI thread. On OK, the edited values are copied
                            // back into testGenData through the ref parameter.
                            if (cutfoInputValuesWindow.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                cutfoInputValuesWindow.RetrieveTestGenData(ref testGenData);
                            }
                            else
                            {
                                // Cancelling returns true without generating a test.
                                return true;
                            }
                        }
                        else
                        {
                            // A target without parameters needs no input values, so generation
                            // continues with the unchanged settings after an info message.
                            ConsoleLog.AddInfoMessage(Common.Messages.ObjectWithoutParams);
                        }

                        cutfoInputValuesWindow.Dispose();
                    }

                    // The lambda captures testGenData after any dialog edits, so the background
                    // generator sees the final values.
                    _ = Task.Factory.StartNew(new Action(() => this.GenerateTestFor(testGenData)));
                }
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.StackTrace);
                ExceptionManager.LogException(e);
            }

            return true;
        }

        /// <summary>
        /// Enabled only when the target model's "idGenMockeableObject" property string is exactly
        /// "Yes" and the single selected object is a Procedure that is not itself a test. A null
        /// selection fails the Procedure check and stays Invisible.
        /// </summary>
        private bool QueryCreateMock(CommandData commandData, ref CommandStatus status)
        {
            status.State = CommandState.Invisible;

            if (NoKBOpenOrGeneratorNotSupported())
            {
                return true;
            }

            KBObject selectedObject = KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(commandData.Context);
            // The setting is read from the design model environment's target model, not from
            // UIServices.KB.CurrentModel as elsewhere.
            string propertyValueString = UIServices.KB.CurrentKB.DesignModel.Environment.TargetModel.GetPropertyValueString("idGenMockeableObject");

            status.State = ("Yes".Equals(propertyValueString) && (selectedObject is Procedure) && !TestObjectsHelper.IsATest(selectedObject)) ? CommandState.Enabled : CommandState.Invisible;

            return true;
        }

        /// <summary>
        /// With no single selected object nothing happens, and true is still returned. Mock
        /// creation runs on a background task.
        /// </summary>
        public bool ExecCreateMock(CommandData commandData)
        {
            KBObject kbObject;

            try
            {
                kbObject = KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(commandData.Context);

                if (kbObject != null)
                {
                    _ = Task.Factory.StartNew(new Action(() => this.CreateMockForObject(kbObject)));
                }
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.StackTrace);
                ExceptionManager.LogException(e);
            }

            return true;
        }

        /// <summary>
        /// Clones the selected object, names the clone from the original with "Mock", and replaces
        /// its source with a comment template. The template has a header naming the original, the
        /// parm rule text (or "empty"), and one "// &amp;Name = ..." line per parameter that is a
        /// variable and not input-only. The clone is marked as generated, saved and opened.
        /// Example: parm(in:&amp;A, out:&amp;B) yields the header, the parm line and "// &amp;B =
        /// ...".
        /// </summary>
        private void CreateMockForObject(KBObject kbObject)
        {
            Procedure mock = BLServices.KnowledgeManager.Clone(kbObject) as Procedure;
            mock.Name = ObjectHandler.GetAvailableNameFrom(kbObject, "Mock");

            StringBuilder sb = new StringBuilder("/* Mock created for " + kbObject.GetFullName() + " */\n");

            string parmRulesContent = Helper.GetParmRulesSource(mock);
            sb.AppendLine("// Parm rule: " + ((string.IsNullOrEmpty(parmRulesContent)) ? "empty" : parmRulesContent));

            if (Helper.ObjectHasParameters(mock))
            {
                // Only the first signature of the rules part is read for parameters.
                foreach (Parameter parameter in Helper.GetRulesPart(mock).Signatures[0].Parameters)
                {
                    if (parameter.Accessor != RuleDefinition.ParameterAccess.PARM_IN)
                    {
                        if (parameter.Object is Variable variable)
                        {
                            sb.AppendLine("// &" + variable.Name + " = ...");
                        }
                    }
                }
            }

            mock.ProcedurePart.Source = sb.ToString();
            // Set before Save so the generated flag is stored with the object.
            mock.SetPropertyValue(General.GeneratedObjectPropertyName, true);

            mock.Save();

            DocumentManagerWrapper.OpenDocument(mock);
        }

        /// <summary>
        /// Visible only for a single testable object exposed as a REST service. A procedure needs
        /// its web-service flag and its REST property true. A data provider or transaction needs
        /// its web-service flag and a protocol property equal to "REST". Other object types stay
        /// Invisible.
        /// </summary>
        private bool QueryCreateRestTest(CommandData commandData, ref CommandStatus status)
        {
            status.State = CommandState.Invisible;

            if (NoKBOpenOrGeneratorNotSupported())
            {
                return true;
            }

            KBObject selectedObject = KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(commandData.Context);

            if (selectedObject != null && ObjectHandler.IsTestableObject(selectedObject))
            {
                bool isREST = false;

                if (selectedObject is Procedure proc)
                {
                    if ((bool)proc.GetPropertyValue("idISPRCWEBSERVICE"))
                    {
                        isREST = (bool)proc.GetPropertyValue("REST");
                    }
                }
                else if (selectedObject is DataProvider dataProv)
                {
                    if ((bool)dataProv.GetPropertyValue("idISWEBSERVICE"))
                    {
                        isREST = ((string)dataProv.GetPropertyValue("DPRV_WSPROTOCOL") == "REST");
                    }
                }
                else if (selectedObject is Transaction trn)
                {
                    if ((bool)trn.GetPropertyValue("idISBCWEBSERVICE"))
                    {
                        isREST = ((string)trn.GetPropertyValue("WEBSERVICE_PROTOCOL") == "REST");
                    }
                }

                status.State = isREST ? CommandState.Enabled : CommandState.Invisible;
            }
            else
            {
                status.State = CommandState.Invisible;
            }

            return true;
        }

        /// <summary>
        /// Same flow as ExecCreateUnitTest, except Rest is true, so the generator produces a REST
        /// test.
        /// </summary>
        public bool ExecCreateRestTest(CommandData commandData)
        {
            try
            {
                KBObject selectedObject = KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(commandData.Context);

                if (ObjectHandler.IsTestableObject(selectedObject))
                {
                    KBModel model = UIServices.KB.CurrentModel;

                    _ = Enum.TryParse(model.GetPropertyValueString(Unit.Generation.GenerationAlgorithmPropertyName), out CombinationAlgorithm caUsed);
                    _ = Enum.TryParse(model.GetPropertyValueString(Unit.Generation.ParameterValuesSourcePropertyName), out TestGenSource tsUsed);

                    TestGenData testGenData = new TestGenData
                    {
                        Model = model,
                        Target = selectedObject,
                        Algorithm = caUsed,
                        ValuesSource = tsUsed,
                        TestCasesCount = ushort.Parse(model.GetPropertyValueString(Unit.Generation.DataSetsCountPropertyName)),
                        Rest = true
                    };

                    if (testGenData.ValuesSource == TestGenSource.CAATFO)
                    {
                        CUTFOInputValues cutfoInputValuesWindow = new CUTFOInputValues(testGenData);

                        if (cutfoInputValuesWindow.TargetHasParameters)
                        {
                            cutfoInputValuesWindow.BringToFront();
                            cutfoInputValuesWindow.Activate();

                            if (cutfoInputValuesWindow.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                cutfoInputValuesWindow.RetrieveTestGenData(ref testGenData);
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            ConsoleLog.AddInfoMessage(Common.Messages.ObjectWithoutParams);
                        }

                        cutfoInputValuesWindow.Dispose();
                    }

                    _ = Task.Factory.StartNew(new Action(() => this.GenerateTestFor(testGenData)));
                }
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.StackTrace);
                ExceptionManager.LogException(e);
            }

            return true;
        }

        /// <summary>
        /// Runs on a background task. It initializes the extension for the model, then generates
        /// with a UI operation context. When Generate returns true, it opens the generated data
        /// provider and SDT (if a data provider was produced), then the test. It reloads the
        /// target's model-tree node when tests are shown as object children. A false result opens
        /// nothing.
        /// </summary>
        private void GenerateTestFor(TestGenData data)
        {
            try
            {
                ExtensionInitialization.Initialize(data.Model);

                OperationContext operationContext = new UIOperationContext(data.Model);
                if (new Generator(operationContext, data).Generate())
                {
                    if (data.DataProvider != null)
                    {
                        DocumentManagerWrapper.OpenDocument(data.DataProvider);
                        DocumentManagerWrapper.OpenDocument(data.SDT);
                    }

                    DocumentManagerWrapper.OpenDocument(data.Test);

                    if (UIServices.KB.CurrentModel.GetPropertyValue<bool>(Unit.ShowTestsAsObjectsChildrenPropertyName))
                    {
                        UIServices.ModelTree.GetModelTree().ReloadNodes(data.Target);
                    }
                }
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.Message);
                ExceptionManager.LogException(e);
            }
        }

        /// <summary>
        /// Enabled only when the selection is non-empty and every object is a test. The Count check
        /// matters because TrueForAll returns true for an empty list. A mixed selection stays
        /// Invisible. With no KB or an unsupported generator, this handler returns false instead of
        /// true.
        /// </summary>
        private bool QueryRunTestsContextual(CommandData commandData, ref CommandStatus status)
        {
            status.State = CommandState.Invisible;

            if (NoKBOpenOrGeneratorNotSupported())
            {
                return false;
            }

            List<KBObject> selectedObjects = new List<KBObject>(KBObjectSelectionHelper.TryGetKBObjectsFrom(commandData.Context));
            if (selectedObjects != null && selectedObjects.Count > 0)
            {
                if (selectedObjects.TrueForAll(delegate (KBObject o)
                {
                    return TestObjectsHelper.IsATest(o);
                }))
                {
                    if (GXtestPackage.GetInstance().IsExecutingTests)
                    {
                        status.State = CommandState.Disabled;
                    }
                    else
                    {
                        status.State = CommandState.Enabled;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The selection is re-read inside RunTests from the captured commandData when the task
        /// runs.
        /// </summary>
        private bool ExecRunTests(CommandData commandData)
        {
            if (!GXtestPackage.GetInstance().TestExecutionCanBeDone())
            {
                return false;
            }

            try
            {
                _ = Task.Factory.StartNew(new Action(() => RunTests(commandData)));
            }
            catch (Exception)
            {
                ConsoleLog.AddWarningMessage(Common.Messages.TestExecutionInProgress);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds each selected object and its key string to one selection. No filtering happens
        /// here; the query handler shows the command only when every selected object is a test.
        /// </summary>
        private void RunTests(CommandData data)
        {
            try
            {
                List<KBObject> selectedObjects = new List<KBObject>(KBObjectSelectionHelper.TryGetKBObjectsFrom(data.Context));

                TestsSelection tests = new TestsSelection();

                foreach (KBObject treeObj in selectedObjects)
                {
                    tests.AddTest(treeObj);
                    tests.AllKeys.Add(treeObj.Key.ToString());
                }

                GXtestPackage.GetInstance().Run(tests);
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
                ExceptionManager.LogException(ex);
            }
        }

        /// <summary>
        /// Same rules as QueryRunTestsContextual, but every selected object must be a TestSuite.
        /// </summary>
        private bool QueryRunSuites(CommandData commandData, ref CommandStatus status)
        {
            status.State = CommandState.Invisible;

            if (NoKBOpenOrGeneratorNotSupported())
            {
                return true;
            }

            List<KBObject> selectedObjects = new List<KBObject>(KBObjectSelectionHelper.TryGetKBObjectsFrom(commandData.Context));
            if (selectedObjects != null && selectedObjects.Count > 0)
            {
                if (selectedObjects.TrueForAll(delegate (KBObject o)
                {
                    return o is TestSuite;
                }))
                {
                    if (GXtestPackage.GetInstance().IsExecutingTests)
                    {
                        status.State = CommandState.Disabled;
                    }
                    else
                    {
                        status.State = CommandState.Enabled;
                    }
                }
            }

            return true;
        }

        private bool ExecRunSuites(CommandData commandData)
        {
            if (!GXtestPackage.GetInstance().TestExecutionCanBeDone())
            {
                return false;
            }

            try
            {
                _ = Task.Factory.StartNew(new Action(() => RunSuites(commandData)));
            }
            catch (Exception)
            {
                ConsoleLog.AddWarningMessage(Common.Messages.TestExecutionInProgress);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects the qualified names of the selected suites into Suites and skips any other
        /// object, then runs the resulting selection.
        /// </summary>
        private void RunSuites(CommandData data)
        {
            try
            {
                List<KBObject> selectedObjects = new List<KBObject>(KBObjectSelectionHelper.TryGetKBObjectsFrom(data.Context));

                TestsSelection tests = new TestsSelection();

                foreach (KBObject obj in selectedObjects)
                {
                    if (obj is TestSuite suite)
                    {
                        tests.Suites.Add(suite.QualifiedNameString);
                    }
                }

                GXtestPackage.GetInstance().Run(tests);
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
                ExceptionManager.LogException(ex);
            }
        }

        /// <summary>
        /// Visible for exactly one testable object: disabled during a run, enabled otherwise.
        /// </summary>
        private bool QueryRunObjectTests(CommandData commandData, ref CommandStatus status)
        {
            status.State = CommandState.Invisible;

            if (NoKBOpenOrGeneratorNotSupported())
            {
                return true;
            }

            KBObject selectedObject = KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(commandData.Context);
            if (ObjectHandler.IsTestableObject(selectedObject))
            {
                if (GXtestPackage.GetInstance().IsExecutingTests)
                {
                    status.State = CommandState.Disabled;
                }
                else
                {
                    status.State = CommandState.Enabled;
                }
            }
            else
            {
                status.State = CommandState.Invisible;
            }

            return true;
        }

        private bool ExecRunObjectTests(CommandData commandData)
        {
            if (!GXtestPackage.GetInstance().TestExecutionCanBeDone())
            {
                return false;
            }

            try
            {
                _ = Task.Factory.StartNew(new Action(() => RunObjectTests(KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(commandData.Context))));
            }
            catch (Exception)
            {
                ConsoleLog.AddWarningMessage(Common.Messages.TestExecutionInProgress);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the unit tests reachable in the call tree of obj and runs them. The tree depth
        /// comes from a model property. Convert.ToInt32 turns a null value into 0, and 0 is
        /// replaced by -1 before it is passed to GetCallTree. For example, a stored 3 stays 3,
        /// while 0 or null becomes -1.
        /// </summary>
        private void RunObjectTests(KBObject obj)
        {
            try
            {
                int levelsToAnalize = Convert.ToInt32(obj.Model.GetPropertyValue(Unit.RunUnitTestsTreeLevelPropName));
                if (levelsToAnalize == 0)
                {
                    levelsToAnalize = -1;
                }

                // The filter delegate accepts every non-null object, so no node type is excluded
                // from the tree.
                TreeNode<KBObject> tree = new CallTreeGetter(obj.Model, delegate (KBObject x)
                {
                    return x != null;
                }).GetCallTree(obj, true, levelsToAnalize);

                TestsSelection tests = new TestsSelection();
                GetUnitTestsSelection(tree, tests);

                GXtestPackage.GetInstance().Run(tests);
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message);
                ExceptionManager.LogException(ex);
            }
        }

        /// <summary>
        /// Looks up a tool window by a fixed Guid among the registered tool windows. If that window
        /// is not registered, or it currently holds the focus, the method returns false with the
        /// state left Invisible. Otherwise the command is enabled.
        /// </summary>
        private bool QueryRunCurrentTest(CommandData commandData, ref CommandStatus status)
        {
            status.State = CommandState.Invisible;

            IToolWindow toolWindow = UIServices.ToolWindows.ToolWindows.FirstOrDefault(tw => tw.Id.Equals(Guid.Parse("77336751-475B-442F-9DEF-579587040B22")));

            if (toolWindow == null || toolWindow.Control.ContainsFocus)
            {
                return false;
            }

            status.State = CommandState.Enabled;
            return true;
        }

        /// <summary>
        /// Acts on the object in the active document. A test or suite is run directly, and a
        /// testable object has its call-tree unit tests run. The document is saved first, and
        /// nothing runs unless Save returns true. When no object qualifies, true is still returned.
        /// Exceptions print their message and return false.
        /// </summary>
        private bool ExecRunCurrentTest(CommandData commandData)
        {
            if (!GXtestPackage.GetInstance().TestExecutionCanBeDone())
            {
                return false;
            }

            try
            {
                if (UIServices.IsEnvironmentAvailable && UIServices.Environment.ActiveDocument != null && UIServices.Environment.ActiveDocument.Object != null)
                {
                    var obj = UIServices.Environment.ActiveDocument.Object;

                    bool isATest = TestObjectsHelper.IsATest(obj) || obj is TestSuite;
                    bool isTestableObject = ObjectHandler.IsTestableObject(obj);

                    if ((isATest || isTestableObject) && UIServices.DocumentManager.Save(false, obj))
                    {
                        if (isATest)
                        {
                            _ = Task.Factory.StartNew(new Action(() => GXtestPackage.GetInstance().Run(new TestsSelection(obj))));
                        }
                        else
                        {
                            _ = Task.Factory.StartNew(new Action(() => RunObjectTests(obj)));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Depth-first walk over the call tree. The root node itself is never checked, only its
        /// descendants. Each descendant that is a unit test is added to RunnerTests with
        /// TestType.UnitTest, and its key to AllKeys, before the walk continues into that node's
        /// children. A null tree adds nothing.
        /// </summary>
        private void GetUnitTestsSelection(TreeNode<KBObject> tree, TestsSelection tests)
        {
            if (tree == null)
            {
                return;
            }

            foreach (TreeNode<KBObject> node in tree.Children)
            {
                if (TestObjectsHelper.IsUnitTest(node.Item))
                {
                    tests.RunnerTests.Add(new Test(node.Item.QualifiedNameString, TestType.UnitTest));
                    tests.AllKeys.Add(node.Item.Key.ToString());
                }

                GetUnitTestsSelection(node, tests);
            }
        }

        /// <summary>
        /// Stores the build type chosen in the combo on the current model and saves it. If the
        /// first parameter does not parse, buildType keeps the enum's default and that value is
        /// stored. With no current model, nothing changes and false is returned.
        /// </summary>
        public bool TestBuildTypeSelected(CommandData cmdData)
        {
            if (UIServices.KB.CurrentModel == null)
            {
                return false;
            }

            var selectedValue = cmdData.Parameters[0].ToString();
            _ = Enum.TryParse(selectedValue, out TestsBuildType buildType);

            var model = UIServices.KB.CurrentModel;

            model.SetPropertyValue(General.TestsBuildTypePropertyName, buildType);
            model.Save();

            return true;
        }

        /// <summary>
        /// Shared guard for most query handlers: true when no KB is open or the design model's
        /// generator is not supported, per Checker.
        /// </summary>
        private bool NoKBOpenOrGeneratorNotSupported()
        {
            return UIServices.KB.CurrentKB == null || !Checker.IsGeneratorSupportedInModule(UIServices.KB.CurrentKB.DesignModel);
        }

        /// <summary>
        /// Enabled for any Transaction, or for a WebPanel whose TypeName is exactly "WebPanel", so
        /// objects of the WebPanel class with another type name stay Invisible.
        /// </summary>
        private bool QueryCreateWebUITest(CommandData commandData, ref CommandStatus status)
        {
            status.State = CommandState.Invisible;
            if (NoKBOpenOrGeneratorNotSupported())
            {
                return true;
            }

            KBObject selectedObject = KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(commandData.Context);

            if ((selectedObject != null && selectedObject is WebPanel webPanel && webPanel.TypeName.Equals("WebPanel")) || selectedObject is Transaction)
            {
                status.State = CommandState.Enabled;
            }
            else
            {
                status.State = CommandState.Invisible;
            }

            return true;
        }

        /// <summary>
        /// The whole operation, including reading the selection, runs on a background task, so true
        /// is returned before the generated test is opened. Failures print the stack trace and are
        /// logged.
        /// </summary>
        public bool ExecCreateWebUITest(CommandData commandData)
        {
            _ = Task.Factory.StartNew(new Action(() =>
            {
                try
                {
                    KBObject selectedObject = KBObjectSelectionHelper.TryGetOnlyOneKBObjectFrom(commandData.Context);
                    DocumentManagerWrapper.OpenDocument(WebUITestGenerator.Generate(selectedObject));
                }
                catch (Exception e)
                {
                    ConsoleLog.AddErrorMessage(e.StackTrace);
                    ExceptionManager.LogException(e);
                }
            }));
            return true;
        }
    }
}
