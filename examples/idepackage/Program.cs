using System;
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
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Types;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.UI;
using Evvidex.GXtest.UI.Package;
using Evvidex.GXtest.UI.Windows;
using GeneXus.Packages.ModuleManager;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Win32;

/// <summary>
/// Does what the GeneXus IDE does with the GXtest package, and no more: opens a KB, starts the packages, raises the
/// IDE's events, runs the package's commands as its menus would, opens its windows and edits a test suite.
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

        Console.WriteLine();
        Console.WriteLine("Errors in the output panes:");
        foreach (OutputLine line in Output.History.Where(l => l.Kind == OutputLineKind.Error))
            Console.WriteLine("  " + line);
        Console.WriteLine("Screenshots in " + shots);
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
