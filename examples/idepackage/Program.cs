using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Artech.Architecture.BL.Framework.Packages;
using Artech.Architecture.BL.Framework.Services;
using Artech.Architecture.Common.Events;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.ModelExplorer.Nodes;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Controls.Editors;
using Artech.Common.Framework.Commands;
using Artech.Genexus.Common.Controls;
using Artech.Genexus.Common.Entities;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Types;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.TestGen.DataTypes;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.UI;
using Evvidex.GXtest.UI.Package;
using Evvidex.GXtest.UI.Windows;
using GeneXus.Packages.ModuleManager;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Win32;
using static Evvidex.GXtest.Common.Misc.Enums;

/// <summary>
/// Does what the GeneXus IDE does with the GXtest package, and no more: opens a KB, starts the packages, raises the
/// IDE's events, runs the package's commands as its menus would, opens its windows and edits a test suite; creates a unit test
/// with typed parameter values, shows the runners' results in Test Results with its viewers, and works Tests Coverage.
/// Usage: IdePackage [screenshots folder]   (under xvfb-run)
/// </summary>
static class Program
{
    static OutputService Output => (OutputService)CommonServices.Output;

    [STAThread]
    static int Main(string[] args)
    {
        string shots = Path.GetFullPath(args.Length > 0 ? args[0] : "screenshots");
        Directory.CreateDirectory(shots);
        Output.WriteToConsole = false;
        // The IDE's install folder holds GXtestFiles (the build puts it under out/)
        for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            if (Directory.Exists(Path.Combine(dir.FullName, "out", "GXtestFiles")))
            {
                Artech.Common.Helpers.IO.PathHelper.PackagesPath = Path.Combine(dir.FullName, "out");
                break;
            }

        // The IDE starts the package and restores its windows (menu commands), then the user opens a KB
        KnowledgeBase kb = CreateKB(Path.Combine(Path.GetTempPath(), "gxtest-idepackage-kb"));
        KBModel model = kb.DesignModel;
        PackageLoader.Load(new GXtestPackage());
        Exec(CommandKeys.TestExplorerCommand);
        Exec(CommandKeys.TestResultsCommand);
        Exec(CommandKeys.TestsCoverageCommand);
        KnowledgeBase.Current = kb;
        EventTopics.Fire(EventTopics.KBOpened, null, new KBEventArgs(kb));
        EventTopics.Fire("event://KnowledgeBase/AfterSetActiveVersion", null, new KBEventArgs(kb));
        Console.WriteLine("Build type combo: " + string.Join(", ", ((ComboList)UIServices.Menu.GetMenuItem(GXtestPackage.Guid, "TestsBuildType")).Items.Select(i => i.Key)));
        Shot(shots, "TestsExplorer", UIServices.ToolWindows.GetForm(TestsExplorer.Guid));
        Shot(shots, "TestResults", UIServices.ToolWindows.GetForm(TestCasesResult.Guid));
        Shot(shots, "TestsCoverage", UIServices.ToolWindows.GetForm(TestsCoverage.Guid));

        // The KB explorer asks the package for the nodes under a testable object
        model.SetPropertyValue(Properties.Unit.ShowTestsAsObjectsChildrenPropertyName, true);
        IModelTreeNode unitTests = UIServices.ModelTree.GetModelTree().GetNodes(Procedure.Get(model, new QualifiedName("Calc"))).FirstOrDefault();
        Console.WriteLine("KB explorer under Calc: " + unitTests + " -> " + string.Join(", ", unitTests?.Nodes.Select(n => n.Text) ?? new string[0]));

        // The run commands: each stops at the licence check and says so in the output
        Procedure calcTest = Procedure.Get(model, new QualifiedName("Tests.CalcTest"));
        KBObject suite = model.Objects.First(o => o is TestSuite);
        Run(CommandKeys.RunAllTestsCommand, null);
        Run(CommandKeys.RunAllUnitTestsCommand, null);
        Run(CommandKeys.RunTests, calcTest);
        Run(CommandKeys.RunSuites, suite);
        Run(CommandKeys.RunObjectTests, Procedure.Get(model, new QualifiedName("Calc")));
        UIServices.DocumentManager.OpenDocument(calcTest, new OpenDocumentOptions());
        Run(CommandKeys.RunCurrentTest, null);
        Run(CommandKeys.RecordMockingData, calcTest);
        Run(CommandKeys.RebuildAllTestsCommand, null);

        // The create commands
        Run(CommandKeys.CreateUnitTestObject, Procedure.Get(model, new QualifiedName("Calc")));
        Run(CommandKeys.CreateRestTestObject, Procedure.Get(model, new QualifiedName("GetPrice")));
        Exec(CommandKeys.CreateWebUITestObject, WebPanel.Get(model, new QualifiedName("Home")));
        Exec(CommandKeys.CreateMockObject, Procedure.Get(model, new QualifiedName("Calc")));
        WaitFor("Create", () => model.Objects.Any(o => o.Name.StartsWith("CalcMock")) && model.Objects.Any(o => o.Name.StartsWith("HomeWebTest")));
        Console.WriteLine("Created: " + string.Join(", ", model.Objects.Where(o => o.Name.StartsWith("CalcMock") || o.Name.StartsWith("HomeWebTest")).Select(o => o.QualifiedNameString)));

        // Record a test: the recorder is a Chrome extension that is not here; what it would record goes to the clipboard
        RegisterChrome();
        string before = string.Join(",", model.Objects.Select(o => o.Name));
        UIServices.Environment.Invoke(() => Clipboard.SetText("what the user copied before"));
        Exec(CommandKeys.RecordTest);
        Procedure recorded = null;
        WaitFor("RecordTest", () => (recorded = model.Objects.OfType<Procedure>().FirstOrDefault(p => !before.Split(',').Contains(p.Name))) != null);
        Thread.Sleep(1000); // the user records in the browser
        UIServices.Environment.Invoke(() => Clipboard.SetText("&driver.Start()\n&driver.Go('http://localhost/home')\n&driver.Click('Enter')\n&driver.End()"));
        WaitFor("RecordTest source", () => recorded.ProcedurePart.Source.Contains("&driver.Go"));
        Console.WriteLine("Recorded into " + recorded.Name + ":\n" + recorded.ProcedurePart.Source);

        // Stop and the build-type combo
        Console.WriteLine("StopTestsExecution: state " + UIServices.Commands.QueryState(CommandKeys.StopTestsExecution));
        Exec(CommandKeys.StopTestsExecution);
        ((ComboList)UIServices.Menu.GetMenuItem(GXtestPackage.Guid, "TestsBuildType")).Select("NoBuild");
        Console.WriteLine("TestsBuildType property: " + model.GetPropertyValue(Properties.General.TestsBuildTypePropertyName));

        // The IDE's object events: a new test is saved, a test deleted, an import done
        Procedure added = new Procedure(model) { Name = "TotalTest" };
        added.SetPropertyValue(TestObjectsHelper.UnitTestProperty, true);
        added.Parent = calcTest.Parent;
        added.Save();
        EventTopics.Fire("event://KnowledgeBase/AfterSaveKBObject", null, new KBObjectEventArgs(added));
        EventTopics.Fire("event://KnowledgeBase/AfterKBObjectImport", null, new KBEventArgs(kb));
        UIServices.Environment.DoEvents();
        Shot(shots, "TestsExplorer-after-save", UIServices.ToolWindows.GetForm(TestsExplorer.Guid));

        // The test suite editor: add a test, set continue-on-error, reject an object that is not a test, save
        UIServices.DocumentManager.OpenDocument(suite, new OpenDocumentOptions());
        var editor = (StructEditor)UIServices.DocumentManager.GetEditor(suite, typeof(TestSuiteStructurePart).GUID);
        UIServices.Environment.Invoke(() =>
        {
            StructItem step = editor.AddItem("Test", "TotalTest");
            editor.SetCellValue(step, "ContinueOnError", false);
            Console.WriteLine("Add Calc to the suite: " + (editor.AddItem("Test", "Calc") != null) + " (" + editor.LastError + ")");
        });
        UIServices.DocumentManager.Save(false, suite);
        Console.WriteLine("Suite steps: " + string.Join(", ", ((TestSuite)suite).Definition.Steps.Select(s => s.Test.Name + (s.ContinueOnError ? "" : " (stop on error)"))));
        Shot(shots, "TestSuiteEditor", UIServices.DocumentManager.GetForm(suite));

        // Create a unit test with typed parameter values, then the results of a run, then the coverage (the pointer away from the
        // windows: under Mono a tooltip they show on hovering a disabled button ends the UI thread)
        UIServices.Environment.Invoke(() => Cursor.Position = new Point(1279, 1023));
        Procedure generated = CreateUnitTestWithTypedValues(model, shots);
        ShowTestResults(kb, generated, shots);
        ShowTestsCoverage(model, shots);

        Console.WriteLine();
        Console.WriteLine("Errors in the output panes:");
        foreach (OutputLine line in Output.History.Where(l => l.Kind == OutputLineKind.Error))
            Console.WriteLine("  " + line);
        Console.WriteLine("Screenshots in " + shots);
        UIServices.Environment.Invoke(() => Application.ExitThread());   // the IDE closes: its windows' loop ends before the process
        return 0;
    }

    /// <summary>A KB with a module, a folder of tests, a suite and objects to test.</summary>
    static KnowledgeBase CreateKB(string folder)
    {
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
        KnowledgeBase kb = new KnowledgeBase(folder, "Demo");
        KBModel model = kb.DesignModel;
        PackageLoader.Load(new PackageBL());
        BLServices.ModuleManager.AddServer(new LocalFileSystemModuleManagerServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "modules")));
        BLServices.ModuleManager.Install(model, BLServices.ModuleManager.ListServers().SelectMany(s => s.List()).First());

        Procedure calc = new Procedure(model) { Name = "Calc" };
        calc.Variables.Add("Amount", "Numeric(10.2)");
        calc.Variables.Add("Total", "Numeric(12.2)");
        calc.Rules.Source = "parm(in:&Amount, out:&Total);";
        calc.ProcedurePart.Source = "&Total = &Amount * 2";
        calc.Save();
        Procedure price = new Procedure(model) { Name = "GetPrice" };
        price.Variables.Add("ProductId", "Numeric(6.0)");
        price.Variables.Add("Price", "Numeric(10.2)");
        price.Rules.Source = "parm(in:&ProductId, out:&Price);";
        price.SetPropertyValue("idISPRCWEBSERVICE", true);
        price.SetPropertyValue("REST", true);
        price.Save();
        WebPanel home = new WebPanel(model) { Name = "Home" };
        home.Variables.Add("Name", "Character(20)");
        GxControl table = home.WebForm.Add(new GxControl(RuntimeControlType.Table, "Table1"));
        table.Add(new GxControl(RuntimeControlType.Edit, "vName") { BasedOn = home.Variables.Get("Name") });
        table.Add(new GxControl(RuntimeControlType.Button, "Enter") { Caption = "Confirm" });
        home.Save();
        model.Environment.TargetModel.SetPropertyValue("idGenMockeableObject", "Yes");
        // the generator's namespace; the web tests open the application's pages in headless Chromium
        GxGenerator generator = model.Environment.TargetModel.GetAs<Artech.Genexus.Common.GxModel>().Generator;
        generator.Properties.SetPropertyValue("CSHARP_NAME_SPACE", "EldeRen.Programs");
        generator.Properties.SetPropertyValue("WebRoot", "file://");
        model.SetPropertyValue("TestWebArgs", "--headless --no-sandbox --disable-gpu --disable-dev-shm-usage --no-first-run --disable-background-networking");

        Module tests = new Module(model) { Name = "Tests" };
        tests.Save();
        Procedure calcTest = Test(model, tests, "CalcTest", TestObjectsHelper.UnitTestProperty, "&Total = Calc(10)\nGXtest.AssertNumericEquals(20, &Total, 'doubles')");
        Test(model, tests, "PriceTest", TestObjectsHelper.RestTestProperty, "&Price = GetPrice(1)");
        Test(model, model.RootModule, "WelcomeWebTest", TestObjectsHelper.UITestWebProperty, "&driver.Go('http://localhost/home')");
        Procedure disabled = Test(model, tests, "OldTest", TestObjectsHelper.UnitTestProperty, string.Empty);
        disabled.SetPropertyValue(TestObjectsHelper.TestEnabledProperty, false);
        disabled.Save();
        TestSuite suite = new TestSuite(model) { Name = "Nightly" };
        suite.Definition.Steps.Add(new TestSuiteStep(suite.Definition) { Test = calcTest });
        suite.Save();
        return kb;
    }

    static Procedure Test(KBModel model, KBObject parent, string name, string kindProperty, string source)
    {
        Procedure test = new Procedure(model) { Name = name, Parent = parent };
        test.SetPropertyValue(kindProperty, true);
        if (kindProperty != TestObjectsHelper.UnitTestProperty)
            test.SetPropertyValue(TestObjectsHelper.UITestProperty, kindProperty == TestObjectsHelper.UITestWebProperty);
        test.ProcedurePart.Source = source;
        test.Save();
        return test;
    }

    /// <summary>
    /// "Create unit test" when the parameter values come from the user (Prompt): the dialog lists the target's parameters and the
    /// user types the values of the data sets. The command then goes on to Generator.Generate, which the licence check stops; the
    /// generator's steps behind the check then make the test and its data pool from the dialog's values.
    /// </summary>
    static Procedure CreateUnitTestWithTypedValues(KBModel model, string shots)
    {
        Procedure calc = new Procedure(model) { Name = "Discount" };
        calc.Variables.Add("Amount", "Numeric(10.2)");
        calc.Variables.Add("Rate", "Numeric(4.2)");
        calc.Variables.Add("Customer", "Character(20)");
        calc.Variables.Add("Total", "Numeric(12.2)");
        calc.Rules.Source = "parm(in:&Amount, in:&Rate, in:&Customer, out:&Total);";
        calc.ProcedurePart.Source = "&Total = &Amount * (1 - &Rate / 100)";
        calc.Save();
        model.SetPropertyValue(Properties.Unit.Generation.ParameterValuesSourcePropertyName, TestGenSource.CAATFO);
        int lines = Output.History.Count;
        System.Threading.Tasks.Task<bool> command = System.Threading.Tasks.Task.Run(() => UIServices.Commands.Exec(CommandKeys.CreateUnitTestObject, calc));
        CUTFOInputValues dialog = null;
        WaitFor("the parameter values dialog", () => (dialog = UIServices.Environment.Invoke(() => Application.OpenForms.OfType<CUTFOInputValues>().FirstOrDefault())) != null);
        UIServices.Environment.Invoke(() =>
        {
            TypeValues(dialog, "Amount", "100, 250.5");
            TypeValues(dialog, "Rate", "10");
            TypeValues(dialog, "Customer", "'Ana', 'Bob'");
        });
        Shot(shots, "CUTFOInputValues", dialog);
        UIServices.Environment.Invoke(() => Find<Button>(dialog, "okButton").PerformClick());
        command.Wait();
        WaitFor("CreateUnitTestObject", () => Output.History.Skip(lines).Any(l => l.Kind == OutputLineKind.Error));
        Console.WriteLine("CreateUnitTestObject with typed values: " + string.Join(" | ", Output.History.Skip(lines).Where(l => l.Kind == OutputLineKind.Error)));

        // Behind the licence check: the generation data as the command makes it, the dialog's values, then the generator's steps
        TestGenData data = KbHost.DemoKb.GenData(model, "Discount");
        UIServices.Environment.Invoke(() =>
        {
            using (CUTFOInputValues typed = new CUTFOInputValues(data))
            {
                DataGridView grid = Find<DataGridView>(typed, "parametersGrid");
                Console.WriteLine("The dialog lists: " + string.Join(", ", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value)));
                TypeValues(typed, "Amount", "100, 250.5");
                TypeValues(typed, "Rate", "10");
                TypeValues(typed, "Customer", "'Ana', 'Bob'");
                typed.RetrieveTestGenData(ref data);
            }
        });
        KbHost.DemoKb.GenerateBehindLicenceCheck(data);
        Console.WriteLine($"Generated {data.Test.QualifiedNameString}, data pool {data.DataProvider.Name}:\n{data.DataProvider.DataProviderSource.Source}");
        return (Procedure)data.Test;
    }

    /// <summary>What the user types in the dialog's grid: the values of a parameter, separated by commas.</summary>
    static void TypeValues(Form dialog, string parameter, string values)
    {
        DataGridView grid = Find<DataGridView>(dialog, "parametersGrid");
        DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => parameter.Equals(r.Cells[0].Value));
        grid.CurrentCell = row.Cells[2];
        row.Cells[2].Value = values;
    }

    /// <summary>
    /// Test Results. A GeneXus build lays the examples' compiled objects into the KB's target web folder; the user runs the tests:
    /// the package's run commands go as far as the licence check, which refuses here, and behind it the Executor's own steps run
    /// the runner there, read its results and keep them in the KB's TestResults history; the package hands them to the window.
    /// </summary>
    static void ShowTestResults(KnowledgeBase kb, Procedure generated, string shots)
    {
        KBModel model = kb.DesignModel;
        AddRunnerTests(model);
        Build(kb);
        RunTests(model, "WebTest", "WebTestMissing");
        ExecutionResult last = RunTests(model, "StateSuite", "UnitTestPass", "UnitTestFail", "DataPoolTest", generated.QualifiedNameString);

        TestCasesResult window = TestCasesResult.GetInstance();
        Form form = UIServices.ToolWindows.GetForm(TestCasesResult.Guid);
        window.RefreshTestResults(last);
        UIServices.Environment.DoEvents();
        UIServices.Environment.Invoke(() => Console.WriteLine("Test Results: " + DescribeResults(window)));
        Shot(shots, "TestResults-run", form);

        // The steps of the failed unit test; a filter button hides the passed tests
        TreeView tree = Find<TreeView>(window, "testResultsTree");
        DataGridView steps = Find<DataGridView>(window, "stepsGrid");
        UIServices.Environment.Invoke(() =>
        {
            tree.SelectedNode = FindNode(tree.Nodes, "UnitTestFail");
            Console.WriteLine("Steps of UnitTestFail: " + DescribeSteps(steps));
        });
        Shot(shots, "TestResults-steps", form);
        UIServices.Environment.Invoke(() =>
        {
            Button passed = window.Controls.Find("firstPictureBtn", true).OfType<Button>().First();
            passed.PerformClick();
            Console.WriteLine($"Filter {passed.Tag} off: " + string.Join(", ", tree.Nodes.Cast<TreeNode>().Select(n => n.Text)));
        });
        Shot(shots, "TestResults-filtered", form);
        UIServices.Environment.Invoke(() => window.Controls.Find("firstPictureBtn", true).OfType<Button>().First().PerformClick());

        // The diff of the failed assertion, then the jump to its line (a double-click on the step)
        UIServices.Environment.Invoke(() =>
        {
            tree.SelectedNode = FindNode(tree.Nodes, "UnitTestFail");
            Raise(steps, "OnCellContentClick", new DataGridViewCellEventArgs(5, 0));
        });
        Shot(shots, "AssertionResultViewer", ViewerForm<AssertionResultViewer>());
        UIServices.Environment.Invoke(() => Raise(steps, "OnCellDoubleClick", new DataGridViewCellEventArgs(2, 0)));
        Procedure unitTestFail = Procedure.Get(model, new QualifiedName("UnitTestFail"));
        UIServices.Environment.Invoke(() => Console.WriteLine("Jump to the source: " + UIServices.Environment.ActiveDocument?.Object.Name + " selects '"
            + AllControls(UIServices.DocumentManager.GetForm(unitTestFail)).OfType<TextBox>().Select(t => t.SelectedText).FirstOrDefault(t => t.Length > 0) + "'"));
        Shot(shots, "TestResults-jump", UIServices.DocumentManager.GetForm(unitTestFail));

        // "Set as expected" on the generated test's failed assertions: the first one ticked in the window, the second from its viewer
        int mark = Output.History.Count;
        UIServices.Environment.Invoke(() =>
        {
            tree.SelectedNode = FindNode(tree.Nodes, generated.QualifiedNameString);
            Console.WriteLine($"Steps of {generated.QualifiedNameString}: " + DescribeSteps(steps));
            foreach (DataGridViewRow row in steps.Rows.Cast<DataGridViewRow>().Skip(1))
                row.Cells[0].Value = false;
            window.Controls.Find("setAsExpectedBtn", true).OfType<Button>().First().PerformClick();
            Raise(steps, "OnCellContentClick", new DataGridViewCellEventArgs(5, 1));
        });
        Shot(shots, "AssertionResultViewer-set", ViewerForm<AssertionResultViewer>());
        UIServices.Environment.Invoke(() => Find<Button>(ViewerForm<AssertionResultViewer>(), "setAsExpectedBtn").PerformClick());
        Console.WriteLine("Set as expected: " + string.Join(" | ", Output.History.Skip(mark)));
        Console.WriteLine("Data pool now:\n" + model.Objects.OfType<DataProvider>().First(d => d.Name == generated.Name + "Data").DataProviderSource.Source);

        // The HTML export (what the button does once the save dialog has the path)
        string report = Path.Combine(shots, "TestResults.html");
        mark = Output.History.Count;
        UIServices.Environment.Invoke(() => Call(window, "ExportTests", report));
        Console.WriteLine("HTML export: " + string.Join(" | ", Output.History.Skip(mark)) + (File.Exists(report) ? $" ({new FileInfo(report).Length} bytes)" : string.Empty));

        // A past results file from the combo: the web test with a step's screenshot and the exception's stack trace
        UIServices.Environment.Invoke(() =>
        {
            ComboBox combo = Find<ComboBox>(window, "executionResultCombo");
            Console.WriteLine("Results files: " + string.Join(", ", combo.Items.Cast<object>()));
            combo.SelectedIndex = 1;
            Console.WriteLine("Past run: " + DescribeResults(window));
            tree.SelectedNode = FindNode(tree.Nodes, "WebTest");
            Console.WriteLine("Steps of WebTest: " + steps.Rows.Count + " rows");
        });
        Shot(shots, "TestResults-past", form);
        UIServices.Environment.Invoke(() => Raise(steps, "OnCellContentClick", new DataGridViewCellEventArgs(5, steps.Rows.Cast<DataGridViewRow>().First(r => r.Tag is Command c && File.Exists(c.Screenshot)).Index)));
        Shot(shots, "ScreenshotViewer", ViewerForm<ScreenshotViewer>());
        UIServices.Environment.Invoke(() =>
        {
            tree.SelectedNode = FindNode(tree.Nodes, "WebTestMissing");
            Raise(steps, "OnCellContentClick", new DataGridViewCellEventArgs(5, steps.Rows.Cast<DataGridViewRow>().First(r => r.Tag is ExceptionItem).Index));
        });
        Shot(shots, "ExceptionsViewer", ViewerForm<ExceptionsViewer>());

        // Repeat all and repeat failed, on the last run: both stop at the licence check
        UIServices.Environment.Invoke(() => Find<ComboBox>(window, "executionResultCombo").SelectedIndex = 0);
        foreach (string button in new[] { "repeatExecution", "repeatFailedButton" })
        {
            mark = Output.History.Count;
            UIServices.Environment.Invoke(() => window.Controls.Find(button, true).OfType<Button>().First().PerformClick());
            WaitFor(button, () => Output.History.Skip(mark).Any(l => l.Kind == OutputLineKind.Error));
            Thread.Sleep(300);
            UIServices.Environment.DoEvents();
            Console.WriteLine(button + ": " + string.Join(" | ", Output.History.Skip(mark)));
        }
    }

    /// <summary>The tests the examples' procedures are built from, as they are in the KB, and a suite with a set-up and a tear-down.</summary>
    static void AddRunnerTests(KBModel model)
    {
        foreach (var (name, kind, source) in new[]
        {
            ("UnitTestPass", TestObjectsHelper.UnitTestProperty, "&Total = 2 + 3\nAssertNumericEquals(5, &Total, 'Sum of two numbers')"),
            ("UnitTestFail", TestObjectsHelper.UnitTestProperty, "&Total = 2 + 3\n&Name = Trim('  GXtest ')\nAssertNumericEquals(6, &Total, 'Sum is wrong on purpose')"),
            ("DataPoolTest", TestObjectsHelper.UnitTestProperty, "&DataPool = ReadCSV('data/products.csv', ',', true)"),
            ("SuiteStateTest", TestObjectsHelper.UnitTestProperty, "&State = GetSessionValue('state')"),
            ("WebTest", TestObjectsHelper.UITestWebProperty, "&driver.Start()\n&driver.Go(&Page)\n&driver.TypeByID('vNAME', 'Ana')\n&driver.End()"),
            ("WebTestMissing", TestObjectsHelper.UITestWebProperty, "&driver.Start()\n&driver.Go(&Page)\n&driver.ClickByID('BUTTONDELETE')\n&driver.End()"),
        })
        {
            Procedure test = Test(model, model.RootModule, name, kind, source);
            test.Variables.Add("Total", "Numeric(10.2)");
            test.Save();
        }
        TestSuite suite = new TestSuite(model) { Name = "StateSuite" };
        foreach (string name in new[] { "SetUpData", "TearDownData" })
            new Procedure(model) { Name = name }.Save();
        suite.SetupObject = new KBObjectReference(Procedure.Get(model, new QualifiedName("SetUpData")));
        suite.TeardownObject = new KBObjectReference(Procedure.Get(model, new QualifiedName("TearDownData")));
        suite.Definition.Steps.Add(new TestSuiteStep(suite.Definition) { Test = Procedure.Get(model, new QualifiedName("SuiteStateTest")), Iterations = 2 });
        suite.Save();
    }

    /// <summary>What a GeneXus build leaves in the target web folder: the compiled objects in bin/, the application's data and pages.</summary>
    static void Build(KnowledgeBase kb)
    {
        string examples = Path.Combine(Artech.Common.Helpers.IO.PathHelper.PackagesPath, "..", "examples");
        string web = Path.Combine(kb.Location, kb.DesignModel.Environment.TargetModel.TargetPath, "web");
        foreach (string folder in new[] { "bin", "data", "web" })
        {
            Directory.CreateDirectory(Path.Combine(web, folder));
            foreach (string file in Directory.GetFiles(Path.Combine(examples, folder)))
                File.Copy(file, Path.Combine(web, folder, Path.GetFileName(file)), true);
        }
        Directory.CreateDirectory(Path.Combine(web, "results"));   // where the web tests save their screenshots
    }

    /// <summary>
    /// The user runs tests and suites: the package's commands stop at the licence check. Behind it, what Executor.RunTests does after
    /// its own check, in its order: the runner laid in web/bin and run on the execution file, its results read and kept in the history.
    /// </summary>
    static ExecutionResult RunTests(KBModel model, params string[] names)
    {
        List<KBObject> objects = names.Select(n => model.Objects.First(o => o.QualifiedNameString == n)).ToList();
        Run(CommandKeys.RunTests, objects.Where(o => !(o is TestSuite)).ToList());
        if (objects.Any(o => o is TestSuite))
            Run(CommandKeys.RunSuites, objects.Where(o => o is TestSuite).ToList());

        var selection = new TestsSelection();
        foreach (KBObject obj in objects)
            if (obj is TestSuite)
                selection.Suites.Add(obj.QualifiedNameString);
            else
                selection.AddTest(obj);
        var data = new ExecutionData(model, selection);
        var executor = new Executor(data);
        executor.SetUp();
        data.LoadDefaultProperties(KBManager.GetGeneratorType(model));
        Call(data, "SetDefaultFilesLocations");
        Call(executor, "SetUpCoverage");
        Call(executor, "ExecuteTestsRunner");
        ExecutionResult result = TestResultsReader.ReadResultsFromXML(data.RunnerExecData.TargetResultsFile);
        typeof(Executor).GetField("executionResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(executor, result);
        Call(executor, "ProcessCoverageData");
        TestsManager.LoadCancelledObjects(data, result);
        Call(executor, "SaveExecutionResultToHistory");
        Console.WriteLine($"Run {string.Join(", ", names)}: {result.ResultsCount} results, {result.Start:HH:mm:ss}");
        return result;
    }

    static string DescribeResults(TestCasesResult window)
    {
        TreeView tree = Find<TreeView>(window, "testResultsTree");
        var filters = new[] { "first", "second", "third", "fourth", "fifth", "sixth" }
            .Select(n => window.Controls.Find(n + "PictureBtn", true).OfType<Button>().First()).Where(b => b.Visible)
            .Select(b => b.Tag + " " + window.Controls.Find(b.Name.Replace("PictureBtn", "Label"), true)[0].Text.Trim());
        return $"{Find<Label>(window, "testsRanLabel").Text} {Find<Label>(window, "testsRan").Text}; filters {string.Join(", ", filters)}; tree "
            + string.Join(", ", AllNodes(tree.Nodes).Select(n => $"{n.Text} [icon {n.ImageIndex}]"));
    }

    static string DescribeSteps(DataGridView steps)
    {
        return string.Join("; ", steps.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>()
            .Where(c => c.OwningColumn.Visible && (c.Value is string || c.Value is bool || c.Value is int)).Select(c => c.Value))));
    }

    static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(AllNodes(n.Nodes)));

    static IEnumerable<Control> AllControls(Control control) => control == null ? Enumerable.Empty<Control>() : control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

    static TreeNode FindNode(TreeNodeCollection nodes, string name) => AllNodes(nodes).First(n => ((RunnableResult)n.Tag).Name == name);

    static T Find<T>(Control root, string name) where T : Control => root.Controls.Find(name, true).OfType<T>().First();

    /// <summary>The form of the viewer the window opened (a tool window of its own).</summary>
    static Form ViewerForm<T>() => UIServices.ToolWindows.GetForm(UIServices.ToolWindows.ToolWindows.OfType<T>().Cast<IToolWindow>().First().Id);

    /// <summary>What the control does on a user's click (the protected On... that raises the event).</summary>
    static void Raise(Control control, string method, EventArgs args)
    {
        control.GetType().GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });
    }

    static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(target, args);
    }

    /// <summary>
    /// Tests Coverage: Load computes each testable object's status, the filter and search narrow the grid, Ignore (ticked rows) and
    /// the context menu's Ignore/Unignore switch "Ignore for test coverage", Open opens the object.
    /// </summary>
    static void ShowTestsCoverage(KBModel model, string shots)
    {
        TestsCoverage window = TestsCoverage.GetInstance();
        Form form = UIServices.ToolWindows.GetForm(TestsCoverage.Guid);
        DataGridView grid = Find<DataGridView>(window, "objectsGrid");
        Func<string> describe = () => UIServices.Environment.Invoke(() => $"coverage {Find<Label>(window, "coverageValue").Text}, {Find<Label>(window, "totalObjectsValue").Text} objects: "
            + string.Join(", ", grid.Rows.Cast<DataGridViewRow>().Select(r => $"{r.Cells[2].Value} {r.Cells[4].Value} ({r.DefaultCellStyle.ForeColor.Name})")));
        Action load = () =>
        {
            UIServices.Environment.Invoke(() => Find<Label>(window, "coverageValue").Text = string.Empty);
            UIServices.Environment.Invoke(() => Find<Button>(window, "LoadDataButton").PerformClick());
            WaitFor("coverage", () => UIServices.Environment.Invoke(() => Find<Label>(window, "coverageValue").Text.Length > 0 && window.Enabled));
        };
        load();
        Console.WriteLine("Tests Coverage: " + describe());
        Shot(shots, "TestsCoverage-loaded", form);
        UIServices.Environment.Invoke(() => Find<ComboBox>(window, "statusFilterComboBox").SelectedIndex = 2);
        Console.WriteLine("Filter not covered: " + describe());
        UIServices.Environment.Invoke(() => Find<TextBox>(window, "searchBox").Text = "Price");
        Console.WriteLine("And search 'Price': " + describe());
        Shot(shots, "TestsCoverage-filtered", form);
        UIServices.Environment.Invoke(() =>
        {
            Find<TextBox>(window, "searchBox").Text = string.Empty;
            Find<ComboBox>(window, "statusFilterComboBox").SelectedIndex = 0;
        });

        // Tick GetPrice and press Ignore; then Unignore it from the context menu; then Open it
        UIServices.Environment.Invoke(() =>
        {
            grid.Rows.Cast<DataGridViewRow>().First(r => "GetPrice".Equals(r.Cells[2].Value)).Cells[0].Value = true;
            Find<Button>(window, "ignoreButton").PerformClick();
        });
        WaitFor("coverage", () => UIServices.Environment.Invoke(() => window.Enabled));
        Console.WriteLine("Ignore GetPrice: " + describe());
        Shot(shots, "TestsCoverage-ignored", form);
        UIServices.Environment.Invoke(() =>
        {
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().First(r => "GetPrice".Equals(r.Cells[2].Value)).Selected = true;
            grid.ContextMenuStrip.Items["ignoreUningnoreToolStripMenuItem"].PerformClick();
        });
        Thread.Sleep(500);
        WaitFor("coverage", () => UIServices.Environment.Invoke(() => window.Enabled));
        Console.WriteLine("Unignore GetPrice: " + describe());
        UIServices.Environment.Invoke(() =>
        {
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().First(r => "GetPrice".Equals(r.Cells[2].Value)).Selected = true;
            grid.ContextMenuStrip.Items["openToolStripMenuItem"].PerformClick();
        });
        Console.WriteLine("Open: " + UIServices.Environment.ActiveDocument?.Object.Name);
    }

    /// <summary>Runs a command as a menu does, on the selection given.</summary>
    static bool Exec(CommandKey key, object selection = null)
    {
        bool done = UIServices.Commands.Exec(key, selection);
        Console.WriteLine($"{key}: {(done ? "ran" : "did not run")}");
        return done;
    }

    /// <summary>Runs a command whose work goes on in the background and waits for what it writes to the output.</summary>
    static void Run(CommandKey key, object selection)
    {
        int lines = Output.History.Count;
        Console.WriteLine($"{key}: state {UIServices.Commands.QueryState(key, selection)}");
        if (Exec(key, selection))
            WaitFor(key.Name, () => Output.History.Skip(lines).Any(l => l.Kind == OutputLineKind.Error));
        foreach (OutputLine line in Output.History.Skip(lines).Where(l => l.Kind == OutputLineKind.Error))
            Console.WriteLine("    " + line);
    }

    static void WaitFor(string what, Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
            Thread.Sleep(100);
        UIServices.Environment.DoEvents();
        if (!done())
            Console.WriteLine($"    ({what}: nothing after 30 s)");
    }

    /// <summary>The machine's part: Chrome registered as the recorder needs it (here the Chromium of the machine, if any).</summary>
    static void RegisterChrome()
    {
        using (RegistryKey browsers = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Clients\StartMenuInternet\Google Chrome"))
            browsers.SetValue(string.Empty, "Google Chrome");
        string chromium = new[] { "/usr/bin/chromium", "/usr/bin/chromium-browser", "/usr/bin/google-chrome" }.FirstOrDefault(File.Exists) ?? "/bin/true";
        using (RegistryKey app = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe"))
            app.SetValue(string.Empty, chromium);
    }

    /// <summary>Saves a picture of the window.</summary>
    static void Shot(string folder, string name, Form form)
    {
        if (form == null)
        {
            Console.WriteLine($"  ({name} is not open)");
            return;
        }
        Rectangle bounds = UIServices.Environment.Invoke(() =>
        {
            form.BringToFront();
            form.Activate();
            form.Refresh();
            return form.Bounds;
        });
        Thread.Sleep(500);
        UIServices.Environment.DoEvents();
        using (Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height))
        {
            using (Graphics graphics = Graphics.FromImage(bitmap))
                graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            bitmap.Save(Path.Combine(folder, name + ".png"), ImageFormat.Png);
        }
        Console.WriteLine($"  screenshot {name}.png");
    }
}
