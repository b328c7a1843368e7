using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Services;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.TestGen.DataTypes;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.UI;
using Evvidex.GXtest.UI.Windows;
using KbHost;
using Xunit;
using static Evvidex.GXtest.Common.Misc.Enums;
using TreeNode = System.Windows.Forms.TreeNode;

namespace GXtest.Tests
{
    /// <summary>
    /// The IDE package's Test Results and Tests Coverage windows, their viewers and the parameter-values dialog, on the example's
    /// stand-in KB (examples/ide) with the package started as PackageTests starts it; the run's results come from the runners.
    /// </summary>
    public class ResultsWindowTests
    {
        private static readonly object Gate = new object();
        private static KnowledgeBase kb;
        private static ExecutionResult run;
        private static TestGenData generated;

        private static KBModel Model => kb.DesignModel;
        private static OutputService Output => (OutputService)CommonServices.Output;
        private static TestCasesResult Window => TestCasesResult.GetInstance();

        public ResultsWindowTests()
        {
            new PackageTests();   // the package started as the IDE starts it (once)
            lock (Gate)
            {
                if (kb == null)
                    Start();
            }
            KnowledgeBase.Current = kb;
            // The pointer away from the windows: under Mono a tooltip the windows show on hovering a disabled button ends the UI thread
            Ui(() => Cursor.Position = new Point(1279, 1023));
        }

        /// <summary>The KB of the examples' tests; the runners run unit.json and suites.json; a unit test made with typed values.</summary>
        private static void Start()
        {
            kb = DemoKb.Create(Path.Combine(Path.GetTempPath(), "gxtest-resultswindow-" + Guid.NewGuid().ToString("N")));
            KnowledgeBase.Current = kb;
            DemoKb.AddCoverageTests(Model);
            foreach (var (name, source) in new[] { ("UnitTestFail", "&Total = 2 + 3\n&Name = Trim('  GXtest ')\nAssertNumericEquals(6, &Total, 'Sum is wrong on purpose')"),
                                                   ("UnitTestPass", "AssertNumericEquals(5, 2 + 3, 'Sum of two numbers')") })
            {
                var test = new Procedure(Model) { Name = name };
                test.SetPropertyValue(TestObjectsHelper.UnitTestProperty, true);
                test.ProcedurePart.Source = source;
                test.Save();
            }
            var host = new RunnerHost();
            host.Run("netcore", "suites.json");
            host.Run("netcore", "unit.json");
            run = TestResultsReader.ReadResultsFromXML(Path.Combine(host.WebFolder, "results", "suites.xml"));
            ExecutionResult unit = TestResultsReader.ReadResultsFromXML(Path.Combine(host.WebFolder, "results", "unit.xml"));
            run.TestResults.AddRange(unit.TestResults);

            generated = DemoKb.GenData(Model, "Calc");
            generated.ValuesSource = TestGenSource.CAATFO;
        }

        private static void Ui(Action action) => UIServices.Environment.Invoke(action);

        private static T Find<T>(Control root, string name) where T : Control => root.Controls.Find(name, true).OfType<T>().First();

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        private static TreeView Tree => Find<TreeView>(Window, "testResultsTree");
        private static DataGridView Steps => Find<DataGridView>(Window, "stepsGrid");

        /// <summary>What GXtestPackage.RunTests does with a run's results; then the user clicks the test.</summary>
        private static void Show(ExecutionResult results, string select = null)
        {
            Ui(() =>
            {
                Window.RefreshTestResults(results);
                if (select != null)
                    Tree.SelectedNode = Nodes(Tree.Nodes).First(n => ((RunnableResult)n.Tag).Name == select);
            });
        }

        /// <summary>A user's click on a control: the protected On... that raises its event.</summary>
        private static void Raise(Control control, string method, EventArgs args) =>
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });

        private static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target, args);

        private static T Viewer<T>() where T : class => UIServices.ToolWindows.ToolWindows.OfType<T>().First();

        private static string WaitForOutput(int from, string expected)
        {
            string text = string.Empty;
            for (int i = 0; i < 300 && !text.Contains(expected); i++)
            {
                Thread.Sleep(100);
                text = string.Join("\n", Output.History.Skip(from).Select(l => l.ToString()));
            }
            return text;
        }

        /// <summary>The unit test made from Calc with the values typed in the dialog (the generator's steps behind the licence check).</summary>
        private static TestGenData Generated()
        {
            lock (Gate)
            {
                if (generated.Test == null)
                {
                    TestGenData data = generated;
                    Ui(() =>
                    {
                        using (var dialog = new CUTFOInputValues(data))
                        {
                            DataGridView grid = Find<DataGridView>(dialog, "parametersGrid");
                            grid.Rows.Cast<DataGridViewRow>().First(r => "Amount".Equals(r.Cells[0].Value)).Cells[2].Value = "10, 20.5";
                            dialog.RetrieveTestGenData(ref data);
                        }
                    });
                    DemoKb.GenerateBehindLicenceCheck(data);
                }
                return generated;
            }
        }

        [Fact]
        public void TheRunShowsAsATreeOfSuitesAndTestsWithResultIconsAndCounts()
        {
            Show(run);
            Ui(() =>
            {
                var icons = Nodes(Tree.Nodes).ToLookup(n => ((RunnableResult)n.Tag).Result, n => n.ImageIndex);
                Assert.All(icons[ResultType.OK], i => Assert.Equal(0, i));
                Assert.All(icons[ResultType.ERROR], i => Assert.Equal(2, i));
                Assert.All(icons[ResultType.SKIPPED], i => Assert.Equal(4, i));
                Assert.Contains(Tree.Nodes.Cast<TreeNode>(), n => n.Text.StartsWith("StopOnFailureSuite") && n.Nodes.Count == 2);
                var counts = new[] { "first", "second", "third", "fourth", "fifth", "sixth" }.Select(b => Find<Button>(Window, b + "PictureBtn")).Where(b => b.Visible)
                    .ToDictionary(b => (ResultType)b.Tag, b => Find<Label>(Window, b.Name.Replace("PictureBtn", "Label")).Text.Trim());
                // suites.json and unit.json: UnitTestFail fails in its suite and alone, six runs pass, UnitTestPass is skipped twice
                Assert.Equal("2", counts[ResultType.ERROR]);
                Assert.Equal("6", counts[ResultType.OK]);
                Assert.StartsWith("8 ", Find<Label>(Window, "testsRan").Text);
            });
        }

        [Fact]
        public void TheStepsOfAFailedTestFillTheGridWithItsAssertionTicked()
        {
            Show(run, "UnitTestFail");
            Ui(() =>
            {
                DataGridViewRow row = Steps.Rows[0];
                Assert.Equal(new object[] { true, "6", "5", "Sum is wrong on purpose" }, new[] { 0, 2, 3, 4 }.Select(c => row.Cells[c].Value));
                Assert.True(Find<Button>(Window, "setAsExpectedBtn").Enabled);
            });
        }

        [Fact]
        public void AFilterButtonHidesAndShowsTheResultsOfItsKind()
        {
            Show(run);
            Ui(() =>
            {
                Button passed = new[] { "first", "second", "third" }.Select(b => Find<Button>(Window, b + "PictureBtn")).First(b => (ResultType)b.Tag == ResultType.OK);
                passed.PerformClick();
                Assert.DoesNotContain(Tree.Nodes.Cast<TreeNode>(), n => ((RunnableResult)n.Tag).Result == ResultType.OK);
                passed.PerformClick();
                Assert.Contains(Tree.Nodes.Cast<TreeNode>(), n => ((RunnableResult)n.Tag).Result == ResultType.OK);
            });
        }

        [Fact]
        public void TheExpandColumnOfAFailedAssertionShowsExpectedAgainstObtained()
        {
            Show(run, "UnitTestFail");
            Ui(() => Raise(Steps, "OnCellContentClick", new DataGridViewCellEventArgs(5, 0)));
            Ui(() =>
            {
                var viewer = (Control)Viewer<AssertionResultViewer>();
                string[] sides = Descendants(viewer).OfType<TextBoxBase>().Select(t => t.Text.Trim()).ToArray();
                Assert.Equal(new[] { "5", "6" }, sides.OrderBy(t => t));
            });
        }

        [Fact]
        public void AStepsScreenshotAndAnExceptionsStackTraceOpenInTheirViewers()
        {
            string png = Path.Combine(Path.GetTempPath(), "gxtest-step-" + Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new Bitmap(40, 30))
                bitmap.Save(png, ImageFormat.Png);
            var web = new WebTestResult { Name = "WebTest", Result = ResultType.EXCEPTION, ErrorMsg = "Command ClickByID(BUTTONDELETE) failed", ErrorStack = "  at Webdriver.ClickByID (System.String id)" };
            web.Items.Add(new Command { Name = "TakeScreenshot", NameAndParams = "TakeScreenshot(shot.png,0)", Screenshot = png, Result = ResultType.OK });
            Show(new ExecutionResult { TestResults = { web } }, "WebTest");

            Ui(() => Raise(Steps, "OnCellContentClick", new DataGridViewCellEventArgs(5, 0)));
            Ui(() => Assert.Equal(new Size(40, 30), Find<PictureBox>((Control)Viewer<ScreenshotViewer>(), "pictureBox1").Image.Size));
            Ui(() => Raise(Steps, "OnCellContentClick", new DataGridViewCellEventArgs(5, 1)));
            Ui(() => Assert.Contains("at Webdriver.ClickByID", Find<TextBox>((Control)Viewer<ExceptionsViewer>(), "stackTraceBox").Text));
        }

        [Fact]
        public void DoubleClickingAStepOpensItsTestAtTheLine()
        {
            Show(run, "UnitTestFail");
            Ui(() => Raise(Steps, "OnCellDoubleClick", new DataGridViewCellEventArgs(2, 0)));
            Ui(() =>
            {
                Form document = UIServices.DocumentManager.GetForm(Procedure.Get(Model, new QualifiedName("UnitTestFail")));
                Assert.Contains(Descendants(document).OfType<TextBox>(), t => t.SelectedText == "AssertNumericEquals(6, &Total, 'Sum is wrong on purpose')");
            });
        }

        private static IEnumerable<Control> Descendants(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        [Fact]
        public void DoubleClickingAnAssertionAfterOtherStepsOpensItsOwnLine()
        {
            var test = new Procedure(Model) { Name = "TwoAssertsTest" };
            test.SetPropertyValue(TestObjectsHelper.UnitTestProperty, true);
            test.ProcedurePart.Source = "&driver.Go(&Page)\nAssertNumericEquals(&Expected, &Total, &Msg)\nAssertNumericEquals(&Expected, &Other, &Msg)";
            test.Save();
            var result = new UnitTestResult { Name = "TwoAssertsTest", Result = ResultType.ERROR };
            result.Items.Add(new Command { Name = "Go", NameAndParams = "Go(page)", Result = ResultType.OK });
            result.Items.Add(new Assertion { Name = "AssertNumericEquals", Type = AssertionType.NumericAssertion, Expected = "1", Obtained = "1", ErrorMsg = "Total", Result = ResultType.OK });
            result.Items.Add(new Assertion { Name = "AssertNumericEquals", Type = AssertionType.NumericAssertion, Expected = "2", Obtained = "3", ErrorMsg = "Other", Result = ResultType.ERROR });
            Show(new ExecutionResult { TestResults = { result } }, "TwoAssertsTest");

            Ui(() => Raise(Steps, "OnCellDoubleClick", new DataGridViewCellEventArgs(2, 1)));

            Ui(() => Assert.Contains(Descendants(UIServices.DocumentManager.GetForm(test)).OfType<TextBox>(), t => t.SelectedText == "AssertNumericEquals(&Expected, &Other, &Msg)"));
        }

        [Fact]
        public void SetAsExpectedFromTheWindowAndFromTheAssertionViewerPutsTheObtainedValueInTheDataPool()
        {
            TestGenData data = Generated();
            var result = new UnitTestResult { Name = data.Test.QualifiedNameString, Result = ResultType.ERROR };
            foreach (var (set, obtained) in new[] { ("1", "41"), ("2", "52") })
                result.Items.Add(new Assertion { Name = "AssertNumericEquals", Type = AssertionType.Numeric, Expected = "0", Obtained = obtained, ErrorMsg = set + ".ExpectedTotal: ", Result = ResultType.ERROR });
            Show(new ExecutionResult { TestResults = { result } }, result.Name);

            Ui(() =>
            {
                Steps.Rows[1].Cells[0].Value = false;   // the window sets the ticked assertion only
                Find<Button>(Window, "setAsExpectedBtn").PerformClick();
                Raise(Steps, "OnCellContentClick", new DataGridViewCellEventArgs(5, 1));
            });
            Ui(() =>
            {
                Button own = Find<Button>((Control)Viewer<AssertionResultViewer>(), "setAsExpectedBtn");
                Assert.InRange(own.Right, 1, own.Parent.ClientSize.Width);   // inside the viewer, where the user can click it
                own.PerformClick();
            });

            string[] sets = ((DataProvider)data.DataProvider).DataProviderSource.Source.Split(new[] { data.SDT.Name }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Contains("ExpectedTotal = 41", sets[0]);
            Assert.Contains("ExpectedTotal = 52", sets[1]);
        }

        [Fact]
        public void TheHTMLExportWritesTheRunsReport()
        {
            string report = Path.Combine(Path.GetTempPath(), "gxtest-report-" + Guid.NewGuid().ToString("N") + ".html");
            Show(run);
            Ui(() => Call(Window, "ExportTests", report));
            Assert.Contains("UnitTestFail", File.ReadAllText(report));
        }

        [Fact]
        public void APastResultsFileChosenInTheComboIsShown()
        {
            string history = Path.Combine(kb.Location, Model.Environment.TargetModel.TargetPath, "TestResults");
            Directory.CreateDirectory(history);
            var past = new ExecutionResult { Start = new DateTime(2020, 1, 1), TestResults = { new UnitTestResult { Name = "OldRunTest", Result = ResultType.OK } } };
            ResultsUtils.SaveExecutionResultToFile(past, Path.Combine(history, "TestResults--2020-01-01--00-00-00.xml"));
            Show(run);
            Ui(() =>
            {
                ComboBox combo = Find<ComboBox>(Window, "executionResultCombo");
                combo.SelectedItem = "TestResults--2020-01-01--00-00-00";
                Assert.Equal(new[] { "OldRunTest" }, Tree.Nodes.Cast<TreeNode>().Select(n => ((RunnableResult)n.Tag).Name));
            });
        }

        [Fact]
        public void RepeatFailedSelectsTheFailedSuitesAndTests()
        {
            Show(run);
            TestsSelection failed = null;
            Ui(() => failed = (TestsSelection)Call(Window, "GetTestsSelectionFromExecutionResults", true));
            Assert.Equal(new[] { "StopOnFailureSuite" }, failed.Suites);
            Assert.Equal(new[] { "UnitTestFail" }, failed.RunnerTests.Select(t => t.Name));
        }

        private static TestsCoverage Coverage => TestsCoverage.GetInstance();
        private static DataGridView CoverageGrid => Find<DataGridView>(Coverage, "objectsGrid");

        /// <summary>The user opens Tests Coverage, presses the button (Load, Ignore...) and waits for the grid.</summary>
        private static void LoadCoverage(Action click)
        {
            UIServices.Commands.Exec(Evvidex.GXtest.UI.Package.CommandKeys.TestsCoverageCommand);
            Ui(() => Find<Label>(Coverage, "coverageValue").Text = string.Empty);
            Ui(click);
            for (int i = 0; i < 300; i++)
            {
                bool done = false;
                Ui(() => done = Coverage.Enabled && Find<Label>(Coverage, "coverageValue").Text.Length > 0);
                if (done)
                    break;
                Thread.Sleep(100);
            }
        }

        private static Dictionary<string, string> CoverageRows()
        {
            Dictionary<string, string> rows = null;
            Ui(() => rows = CoverageGrid.Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells[2].Value, r => $"{r.Cells[4].Value} {r.DefaultCellStyle.ForeColor.Name}"));
            return rows;
        }

        private static DataGridViewRow CoverageRow(string name) => CoverageGrid.Rows.Cast<DataGridViewRow>().First(r => name.Equals(r.Cells[2].Value));

        [Fact]
        public void CoverageLoadShowsThePercentageAndEachObjectsStatusInItsColour()
        {
            LoadCoverage(() => Find<Button>(Coverage, "LoadDataButton").PerformClick());
            var rows = CoverageRows();
            Assert.Equal("Not covered DarkRed", rows["GetPrice"]);
            Assert.Equal("Covered DarkGreen", rows["CustomerList"]);
            Assert.Equal("Ignored DarkGray", rows["Log"]);
            Ui(() => Assert.Equal("50% (2/4)", Find<Label>(Coverage, "coverageValue").Text));   // Calc and CustomerList of Calc, CustomerList, GetPrice, Client
        }

        [Fact]
        public void CoverageStatusFilterAndSearchNarrowTheGrid()
        {
            LoadCoverage(() => Find<Button>(Coverage, "LoadDataButton").PerformClick());
            Ui(() => Find<ComboBox>(Coverage, "statusFilterComboBox").SelectedIndex = 2);
            Assert.All(CoverageRows().Values, v => Assert.StartsWith("Not covered", v));
            Ui(() => Find<TextBox>(Coverage, "searchBox").Text = "Price");
            Assert.Equal(new[] { "GetPrice" }, CoverageRows().Keys);
            Ui(() =>
            {
                Find<TextBox>(Coverage, "searchBox").Text = string.Empty;
                Find<ComboBox>(Coverage, "statusFilterComboBox").SelectedIndex = 0;
            });
        }

        [Fact]
        public void CoverageIgnoreAndUnignoreSwitchTheObjectsProperty()
        {
            KBObject customerList = Model.Objects.First(o => o.Name == "CustomerList");
            LoadCoverage(() => Find<Button>(Coverage, "LoadDataButton").PerformClick());
            LoadCoverage(() =>
            {
                CoverageRow("CustomerList").Cells[0].Value = true;
                Find<Button>(Coverage, "ignoreButton").PerformClick();
            });
            Assert.True(customerList.GetPropertyValue<bool>(Properties.KBObjects.IgnoreForTestCoveragePropertyName));
            Assert.StartsWith("Ignored", CoverageRows()["CustomerList"]);
            LoadCoverage(() =>
            {
                CoverageGrid.ClearSelection();
                CoverageRow("CustomerList").Selected = true;
                CoverageGrid.ContextMenuStrip.Items["ignoreUningnoreToolStripMenuItem"].PerformClick();
            });
            Assert.False(customerList.GetPropertyValue<bool>(Properties.KBObjects.IgnoreForTestCoveragePropertyName));
            Assert.StartsWith("Covered", CoverageRows()["CustomerList"]);
        }

        [Fact]
        public void CoverageOpenOpensTheObject()
        {
            LoadCoverage(() => Find<Button>(Coverage, "LoadDataButton").PerformClick());
            Ui(() =>
            {
                CoverageGrid.ClearSelection();
                CoverageRow("GetPrice").Selected = true;
                CoverageGrid.ContextMenuStrip.Items["openToolStripMenuItem"].PerformClick();
            });
            Assert.Equal("GetPrice", UIServices.Environment.ActiveDocument.Object.Name);
        }

        [Fact]
        public void TheParameterValuesDialogListsTheTargetsInputsAndTheDataPoolHoldsTheTypedValues()
        {
            string[] listed = null;
            Ui(() =>
            {
                using (var dialog = new CUTFOInputValues(DemoKb.GenData(Model, "Calc")))
                    listed = Find<DataGridView>(dialog, "parametersGrid").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();
            });
            Assert.Equal(new[] { "Amount", "Label", "Day", "Active" }, listed);

            string pool = ((DataProvider)Generated().DataProvider).DataProviderSource.Source;
            Assert.Contains("Amount = 10\n", pool.Replace("\r\n", "\n"));
            Assert.Contains("Amount = 20.5\n", pool.Replace("\r\n", "\n"));
        }
    }
}
