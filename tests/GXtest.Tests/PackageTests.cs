using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Artech.Architecture.BL.Framework.Packages;
using Artech.Architecture.BL.Framework.Services;
using Artech.Architecture.Common.Events;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.ModelExplorer.Nodes;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Controls.Editors;
using Artech.Common.Framework.Commands;
using Artech.Genexus.Common.Controls;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Types;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.UI;
using Evvidex.GXtest.UI.Editors.TestSuiteStructure;
using Evvidex.GXtest.UI.Package;
using Evvidex.GXtest.UI.Windows;
using GeneXus.Packages.ModuleManager;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Win32;
using Xunit;
using TreeNode = System.Windows.Forms.TreeNode;
using Module = Artech.Architecture.Common.Objects.Module;

namespace GXtest.Tests;

/// <summary>The IDE package (006) as the GeneXus IDE drives it: the stand-in's UI services, a KB with tests, GXtestPackage.</summary>
public class PackageTests
{
    private const string Refused = "The KB is not linked to a GeneXus Server.";
    private static readonly object Gate = new object();
    private static KnowledgeBase kb;
    private static GXtestPackage package;

    private static OutputService Output => (OutputService)CommonServices.Output;
    private static KBModel Model => kb.DesignModel;

    public PackageTests()
    {
        lock (Gate)
        {
            if (kb == null)
                Start();
        }
        KnowledgeBase.Current = kb;
        string gxtestFiles = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "out");
        if (Directory.Exists(Path.Combine(gxtestFiles, "GXtestFiles")))
            Artech.Common.Helpers.IO.PathHelper.PackagesPath = Path.GetFullPath(gxtestFiles);
    }

    /// <summary>What the IDE does: starts the packages, restores the package's windows, opens the KB.</summary>
    private static void Start()
    {
        if (!PackageLoader.Loaded.OfType<PackageBL>().Any())
            PackageLoader.Load(new PackageBL());
        string folder = Path.Combine(Path.GetTempPath(), "gxtest-packagetests-" + Guid.NewGuid().ToString("N"));
        kb = new KnowledgeBase(folder, "Demo");
        string modules = Path.Combine(folder, "modules");
        Directory.CreateDirectory(modules);
        File.WriteAllText(Path.Combine(modules, "GXtest.xml"), "<ModulePackage id='c15952e4-b902-4846-9bdf-dc28e92e77d4' name='GXtest' version='4.1.0'><Object type='ExternalObject' name='Webdriver'/>"
            + "<Object type='SDT' name='RestSettings'><Item name='Host' type='Character(100)'/></Object></ModulePackage>");
        BLServices.ModuleManager.AddServer(new LocalFileSystemModuleManagerServer(modules));
        BLServices.ModuleManager.Install(kb.DesignModel, BLServices.ModuleManager.ListServers().OfType<LocalFileSystemModuleManagerServer>().Last().List().First());

        Procedure calc = new Procedure(Model) { Name = "Calc" };
        calc.Variables.Add("Amount", "Numeric(10.2)");
        calc.Variables.Add("Total", "Numeric(12.2)");
        calc.Rules.Source = "parm(in:&Amount, out:&Total);";
        calc.Save();
        Procedure price = new Procedure(Model) { Name = "GetPrice" };
        price.Variables.Add("Id", "Numeric(6.0)");
        price.Rules.Source = "parm(in:&Id);";
        price.SetPropertyValue("idISPRCWEBSERVICE", true);
        price.SetPropertyValue("REST", true);
        price.Save();
        WebPanel home = new WebPanel(Model) { Name = "Home" };
        home.WebForm.Add(new GxControl(RuntimeControlType.Button, "Enter") { Caption = "Confirm" });
        home.Save();
        Model.Environment.TargetModel.SetPropertyValue("idGenMockeableObject", "Yes");
        Module tests = new Module(Model) { Name = "Tests" };
        tests.Save();
        Module other = new Module(Model) { Name = "Other" };
        other.Save();
        Procedure calcTest = NewTest("CalcTest", tests, TestObjectsHelper.UnitTestProperty);
        calcTest.ProcedurePart.Source = "&Total = Calc(1)";
        calcTest.Save();
        NewTest("OldTest", tests, TestObjectsHelper.UnitTestProperty);
        NewTest("PriceTest", other, TestObjectsHelper.RestTestProperty);
        TestSuite suite = new TestSuite(Model) { Name = "Nightly" };
        suite.Definition.Steps.Add(new TestSuiteStep(suite.Definition) { Test = calcTest });
        suite.Save();

        package = new GXtestPackage();
        PackageLoader.Load(package);
        UIServices.Commands.Exec(CommandKeys.TestExplorerCommand);
        KnowledgeBase.Current = kb;
        EventTopics.Fire(EventTopics.KBOpened, null, new KBEventArgs(kb));
        EventTopics.Fire("event://KnowledgeBase/AfterSetActiveVersion", null, new KBEventArgs(kb));
        UIServices.Environment.DoEvents();
    }

    private static Procedure NewTest(string name, KBObject parent, string kind)
    {
        Procedure test = new Procedure(Model) { Name = name, Parent = parent };
        test.SetPropertyValue(kind, true);
        test.Save();
        return test;
    }

    private static Procedure Proc(string name) => Procedure.Get(Model, new QualifiedName(name));

    private static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

    private static object Call(object target, string name, params object[] args) =>
        target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target, args);

    /// <summary>Runs the command on the selection and returns the output lines (GXtest pane) written until one contains the text.</summary>
    private static string ExecAndWait(CommandKey key, object selection, string expected)
    {
        int from = Output.History.Count;
        Assert.True(UIServices.Commands.Exec(key, selection), key + " did not run");
        return WaitForOutput(from, expected);
    }

    private static string WaitForOutput(int from, string expected)
    {
        string text = string.Empty;
        for (int i = 0; i < 300; i++)
        {
            text = string.Join("\n", Output.History.Skip(from).Select(l => l.ToString()));
            if (text.Contains(expected))
                break;
            Thread.Sleep(100);
        }
        return text;
    }

    private static void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
            Thread.Sleep(100);
        UIServices.Environment.DoEvents();
    }

    private static string[] ExplorerNodes()
    {
        UIServices.Environment.DoEvents();
        TreeView tree = Field<TreeView>(TestsExplorer.GetInstance(), "TestsTree");
        return UIServices.Environment.Invoke(() => Flatten(tree.Nodes).Select(n => n.Text).ToArray());
    }

    private static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Flatten(n.Nodes)));

    [Fact]
    public void InitializeRegistersTheSuiteEditorTheCommandTargetAndTheBuildTypeCombo()
    {
        Assert.Equal(typeof(TestSuiteStructureEditor), package.Editors[typeof(TestSuiteStructurePart).GUID]);
        Assert.Equal("CommandManager", package.CommandTargets.Single().GetType().Name);
        Assert.Equal(CommandState.Enabled, UIServices.Commands.QueryState(CommandKeys.RunAllTestsCommand));
        ComboList combo = (ComboList)UIServices.Menu.GetMenuItem(GXtestPackage.Guid, "TestsBuildType");
        Assert.Equal(new[] { "NoBuild", "TheseOnly", "Build", "Rebuild" }, combo.Items.Select(i => i.Key));
    }

    [Fact]
    public void CreateToolWindowServesTheThreeWindowsAndTheExplorerGetsItsIcons()
    {
        Assert.IsType<TestsExplorer>(package.CreateToolWindow(TestsExplorer.Guid));
        Assert.IsType<TestCasesResult>(package.CreateToolWindow(TestCasesResult.Guid));
        Assert.IsType<TestsCoverage>(package.CreateToolWindow(TestsCoverage.Guid));
        TreeView tree = Field<TreeView>(TestsExplorer.GetInstance(), "TestsTree");
        Assert.Equal(11, tree.ImageList.Images.Count);
    }

    [Fact]
    public void TheKBExplorerGetsAUnitTestsNodeUnderATestedObject()
    {
        Model.SetPropertyValue(Properties.Unit.ShowTestsAsObjectsChildrenPropertyName, true);
        UIServices.ModelTree.GetModelTree().ReloadNodes(Proc("Calc"));
        IModelTreeNode node = UIServices.ModelTree.GetModelTree().GetNodes(Proc("Calc")).Single();
        Model.SetPropertyValue(Properties.Unit.ShowTestsAsObjectsChildrenPropertyName, false);
        Assert.Equal("Unit Tests", node.Text);
        Assert.Equal(new[] { "CalcTest" }, node.Nodes.Select(n => n.Text));
    }

    [Fact]
    public void RunTestsRefusesByLicenceInTheOutputPane()
    {
        string output = ExecAndWait(CommandKeys.RunTests, Proc("Tests.CalcTest"), Refused);
        Assert.Contains("[GXtest] error: " + Refused, output);
    }

    [Fact]
    public void BehindTheLicenceCheckTheRunIsSetUpAndReachesTheExecutor()
    {
        Model.SetPropertyValue(Properties.General.TestsBuildTypePropertyName, "NoBuild");
        ((ComboList)UIServices.Menu.GetMenuItem(GXtestPackage.Guid, "TestsBuildType")).Value = "NoBuild";
        var data = new Evvidex.GXtest.BL.TestExecution.ExecutionData(Model, new TestsSelection(Proc("Tests.CalcTest")));
        int from = Output.History.Count;
        Call(package, "SetUpAndBuild", data, false);
        var executor = Field<Evvidex.GXtest.BL.TestExecution.Executor>(package, "executor");
        executor.RunTests();
        string output = WaitForOutput(from, Refused);
        Assert.Contains("Set-up finished", output);
        Assert.Contains(Refused, output);
    }

    [Fact]
    public void RebuildAllBuildsAllTheTests()
    {
        ((ComboList)UIServices.Menu.GetMenuItem(GXtestPackage.Guid, "TestsBuildType")).Value = "Build";
        string output = ExecAndWait(CommandKeys.RebuildAllTestsCommand, null, "build failed");
        Assert.Contains("[Build] error: Cannot", output);
        Assert.Contains("Tests.CalcTest", output);
        Assert.Contains("[GXtest] error: The test was not run because the build failed.", output);
    }

    [Fact]
    public void TheOpenCommandsShowTheThreeWindows()
    {
        foreach (CommandKey key in new[] { CommandKeys.TestExplorerCommand, CommandKeys.TestResultsCommand, CommandKeys.TestsCoverageCommand })
            Assert.True(UIServices.Commands.Exec(key));
        foreach (Guid id in new[] { TestsExplorer.Guid, TestCasesResult.Guid, TestsCoverage.Guid })
            Assert.True(UIServices.Environment.Invoke(() => UIServices.ToolWindows.GetForm(id)?.Visible ?? false));
    }

    [Theory]
    [InlineData("CreateUnitTest", "Calc")]
    [InlineData("CreateRestTest", "GetPrice")]
    public void CreateUnitAndRestTestsRefuseByLicence(string command, string target)
    {
        Assert.Equal(CommandState.Enabled, UIServices.Commands.QueryState(new CommandKey(GXtestPackage.Guid, command), Proc(target)));
        Assert.Contains(Refused, ExecAndWait(new CommandKey(GXtestPackage.Guid, command), Proc(target), Refused));
    }

    [Fact]
    public void CreateWebUITestGeneratesAWebTestOfThePanel()
    {
        Assert.True(UIServices.Commands.Exec(CommandKeys.CreateWebUITestObject, WebPanel.Get(Model, new QualifiedName("Home"))));
        WaitFor(() => Proc("HomeWebTest") != null);
        Assert.True(TestObjectsHelper.IsUITest(Proc("HomeWebTest")));
        Assert.Contains("Confirm", Proc("HomeWebTest").ProcedurePart.Source);
    }

    [Fact]
    public void CreateMockClonesTheProcedureWithAStub()
    {
        Assert.True(UIServices.Commands.Exec(CommandKeys.CreateMockObject, Proc("Calc")));
        WaitFor(() => Model.Objects.Any(o => o.Name.StartsWith("CalcMock")));
        Procedure mock = Model.Objects.OfType<Procedure>().First(o => o.Name.StartsWith("CalcMock"));
        Assert.Contains("// &Total = ...", mock.ProcedurePart.Source);
        Assert.Equal("parm(in:&Amount, out:&Total);", mock.Rules.Source);
    }

    [Fact]
    public void RecordTestPutsWhatTheRecorderCopiedIntoANewWebTest()
    {
        using (RegistryKey browsers = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Clients\StartMenuInternet\Google Chrome"))
            browsers.SetValue(string.Empty, "Google Chrome");
        using (RegistryKey app = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe"))
            app.SetValue(string.Empty, "/bin/true");
        UIServices.Environment.Invoke(() => Clipboard.SetText("copied before"));
        string[] before = Model.Objects.Select(o => o.Name).ToArray();
        Assert.True(UIServices.Commands.Exec(CommandKeys.RecordTest));
        Procedure recorded = Model.Objects.OfType<Procedure>().Single(p => !before.Contains(p.Name));
        Thread.Sleep(1000); // the user records in the browser
        UIServices.Environment.Invoke(() => Clipboard.SetText("&driver.Go('http://localhost')"));
        WaitFor(() => recorded.ProcedurePart.Source.Contains("&driver.Go"));
        Assert.Equal("&driver.Go('http://localhost')", recorded.ProcedurePart.Source);
        Assert.Equal(Evvidex.GXtest.Common.Misc.Enums.TestTypeExtended.UITestWeb, TestObjectsHelper.GetTestTypeExtended(recorded));
    }

    [Fact]
    public void StopIsDisabledWhenNothingRuns()
    {
        Assert.Equal(CommandState.Disabled, UIServices.Commands.QueryState(CommandKeys.StopTestsExecution));
        Assert.True(UIServices.Commands.Exec(CommandKeys.StopTestsExecution));
    }

    [Fact]
    public void TheBuildTypeComboStoresTheChoiceInTheModel()
    {
        ((ComboList)UIServices.Menu.GetMenuItem(GXtestPackage.Guid, "TestsBuildType")).Select("Rebuild");
        Assert.Equal("Rebuild", Model.GetPropertyValue(Properties.General.TestsBuildTypePropertyName).ToString());
    }

    [Fact]
    public void TheExplorerShowsTestsAndSuitesByModuleAndFiltersThem()
    {
        Assert.Contains("Tests", ExplorerNodes());
        Assert.Contains("Nightly", ExplorerNodes());
        TestsExplorer explorer = TestsExplorer.GetInstance();
        UIServices.Environment.Invoke(() => Field<ComboBox>(explorer, "testTypeFilter").SelectedIndex = 4);
        string[] rest = ExplorerNodes();
        UIServices.Environment.Invoke(() => Field<ComboBox>(explorer, "testTypeFilter").SelectedIndex = 0);
        UIServices.Environment.Invoke(() => Field<TextBox>(explorer, "searchBox").Text = "old");
        string[] found = ExplorerNodes();
        UIServices.Environment.Invoke(() => Field<TextBox>(explorer, "searchBox").Text = string.Empty);
        Assert.Contains("PriceTest", rest);
        Assert.DoesNotContain("CalcTest", rest);
        Assert.Contains("OldTest", found);
        Assert.DoesNotContain("CalcTest", found);
    }

    [Fact]
    public void TickingATestAndItsSuiteSelectsThemForTheRun()
    {
        TestsExplorer explorer = TestsExplorer.GetInstance();
        TreeView tree = Field<TreeView>(explorer, "TestsTree");
        Type treeViewUtils = typeof(TestsExplorer).Assembly.GetType("Evvidex.GXtest.UI.Utils.TreeViewUtils");
        TestsSelection selected = UIServices.Environment.Invoke(() =>
        {
            Flatten(tree.Nodes).First(n => n.Text == "CalcTest").Checked = true;
            Flatten(tree.Nodes).First(n => n.Text == "Nightly").Checked = true;
            var selection = (TestsSelection)treeViewUtils.GetMethod("GetSelectedTests", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { tree.Nodes, false });
            Flatten(tree.Nodes).ToList().ForEach(n => n.Checked = false);
            return selection;
        });
        Assert.Equal(new[] { "Tests.CalcTest" }, selected.RunnerTests.Select(t => t.Name));
        Assert.Equal(new[] { "Nightly" }, selected.Suites);
    }

    [Fact]
    public void DisableAndEnableATestFromTheExplorer()
    {
        TestsExplorer explorer = TestsExplorer.GetInstance();
        TreeView tree = Field<TreeView>(explorer, "TestsTree");
        UIServices.Environment.Invoke(() =>
        {
            tree.SelectedNode = Flatten(tree.Nodes).First(n => n.Text == "OldTest");
            Call(explorer, "DisableTest_Click", null, EventArgs.Empty);
        });
        Assert.False(Proc("Tests.OldTest").GetPropertyValue<bool>(TestObjectsHelper.TestEnabledProperty));
        UIServices.Environment.Invoke(() => Call(explorer, "EnableTest_Click", null, EventArgs.Empty));
        Assert.True(Proc("Tests.OldTest").GetPropertyValue<bool>(TestObjectsHelper.TestEnabledProperty));
    }

    [Fact]
    public void DraggingATestOntoAModuleMovesIt()
    {
        Procedure moved = NewTest("MovedTest", Module.Get(Model, new QualifiedName("Tests")), TestObjectsHelper.UnitTestProperty);
        EventTopics.Fire("event://KnowledgeBase/AfterKBObjectImport", null, new KBEventArgs(kb));
        TestsExplorer explorer = TestsExplorer.GetInstance();
        TreeView tree = Field<TreeView>(explorer, "TestsTree");
        UIServices.Environment.DoEvents();
        UIServices.Environment.Invoke(() =>
        {
            TreeNode dragged = Flatten(tree.Nodes).First(n => n.Text == "MovedTest");
            TreeNode target = Flatten(tree.Nodes).First(n => n.Text == "Other");
            var point = tree.PointToScreen(new System.Drawing.Point(target.Bounds.X + 5, target.Bounds.Y + target.Bounds.Height / 2));
            var args = new DragEventArgs(new DataObject(dragged), 0, point.X, point.Y, DragDropEffects.Move, DragDropEffects.Move);
            Call(explorer, "TestsTree_DragDrop", tree, args);
        });
        Assert.Equal("Other", moved.Module.Name);
    }

    [Fact]
    public void TheSuiteEditorAddsATestSetsContinueOnErrorRejectsANonTestAndSavesToThePart()
    {
        TestSuite suite = (TestSuite)Model.Objects.First(o => o.Name == "Nightly");
        UIServices.DocumentManager.OpenDocument(suite, new OpenDocumentOptions());
        StructEditor editor = (StructEditor)UIServices.DocumentManager.GetEditor(suite, typeof(TestSuiteStructurePart).GUID);
        StructItem added = null, rejected = null;
        UIServices.Environment.Invoke(() =>
        {
            added = editor.AddItem("Test", "PriceTest");
            editor.SetCellValue(added, "ContinueOnError", false);
            rejected = editor.AddItem("Test", "Calc");
        });
        Assert.Null(rejected);
        Assert.Contains("is not a test", editor.LastError);
        UIServices.DocumentManager.Save(false, suite);
        UIServices.DocumentManager.CloseDocument(suite);
        TestSuiteStep step = suite.Definition.Steps.Single(s => s.Test?.Name == "PriceTest");
        Assert.False(step.ContinueOnError);
        Assert.Equal(2, suite.Definition.Steps.Count);
        suite.Definition.Steps.Remove(step);
        suite.Save();
    }

    [Fact]
    public void ANewTestObjectIsCheckedByLicenceBeforeItIsInitialised()
    {
        Procedure created = NewTest("NewUnitTest", Model.RootModule, TestObjectsHelper.UnitTestProperty);
        int from = Output.History.Count;
        EventTopics.Fire("event://UI/AfterCreateKBObject", null, new KBObjectEventArgs(created));
        Assert.Contains(Refused, WaitForOutput(from, Refused));
        Assert.Equal(string.Empty, created.Rules.Source ?? string.Empty);
    }

    [Fact]
    public void SavingDeletingAndImportingRefreshTheExplorer()
    {
        Procedure saved = NewTest("SavedTest", Model.RootModule, TestObjectsHelper.UnitTestProperty);
        EventTopics.Fire("event://KnowledgeBase/AfterSaveKBObject", null, new KBObjectEventArgs(saved));
        Assert.Contains("SavedTest", ExplorerNodes());
        saved.Delete();
        EventTopics.Fire("event://UI/AfterDeleteKBObject", null, new KBObjectEventArgs(saved));
        Assert.DoesNotContain("SavedTest", ExplorerNodes());
        NewTest("ImportedTest", Model.RootModule, TestObjectsHelper.UnitTestProperty);
        EventTopics.Fire("event://KnowledgeBase/AfterKBObjectImport", null, new KBEventArgs(kb));
        Assert.Contains("ImportedTest", ExplorerNodes());
    }
}
