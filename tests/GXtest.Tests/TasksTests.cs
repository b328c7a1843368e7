using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common.Helpers.IO;
using Artech.Generator.SmartDevices.Run;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Entities;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.Tasks;
using GXtest.Examples;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;
using Xunit;
using static Evvidex.GXtest.Common.Misc.Enums;

// The SDK stand-in keeps the IDE's state in statics (open KB, output, paths): test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GXtest.Tests
{
    /// <summary>One `dotnet msbuild` run of examples/msbuild/tasks.proj on a runner's results file.</summary>
    public class MsBuildRun
    {
        internal string Folder { get; } = Path.Combine(Path.GetTempPath(), "gxtest-msbuild-" + Guid.NewGuid().ToString("N"));
        internal string Output { get; }
        internal string Out => Path.Combine(Folder, "out");

        public MsBuildRun()
        {
            var runner = new RunnerHost();
            runner.Run("netcore", "suites.json");
            var results = Path.Combine(runner.WebFolder, "results", "suites.xml");
            // the expected file: the same run with one test's result changed
            Directory.CreateDirectory(Path.Combine(Folder, "expected"));
            var expected = XDocument.Load(results);
            RunnerHost.Test(expected, "UnitTestPass").Element("Result").Value = "ERROR";
            expected.Save(Path.Combine(Folder, "expected", "suites.xml"));
            File.WriteAllText(Path.Combine(Folder, "web.xml"), WebResults);

            var start = new ProcessStartInfo("dotnet", "msbuild -nologo -nr:false \"" + Path.Combine(RunnerHost.Examples, "msbuild", "tasks.proj") +
                "\" -t:Export;Missing;Commands;Licensed;Execution;Compare" + $" \"-p:ResultsFile={results}\" \"-p:ExpectedFile={Path.Combine(Folder, "expected", "suites.xml")}\"" +
                $" \"-p:WebResultsFile={Path.Combine(Folder, "web.xml")}\" \"-p:OutDir={Out}/\"")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                var stderr = process.StandardError.ReadToEndAsync();
                Output = process.StandardOutput.ReadToEnd() + stderr.Result;
                process.WaitForExit();
            }
        }

        private const string WebResults = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ExecutionResult><Name>web</Name><SuiteResults /><TestResults><TestResult><TestType>Web</TestType><Name>WebTest</Name><Result>OK</Result><Steps>
<Step><Type>Command</Type><Name>Go</Name><NameAndParams>Go(http://localhost/home)</NameAndParams><Result>OK</Result></Step>
<Step><Type>Command</Type><Name>Type</Name><NameAndParams>Type(vNAME, Ana)</NameAndParams><Result>OK</Result></Step>
<Step><Type>Command</Type><Name>Click</Name><NameAndParams>Click(Confirm)</NameAndParams><Result>OK</Result></Step>
<Step><Type>Command</Type><Name>Click</Name><NameAndParams>Click(Grid1, 2)</NameAndParams><Result>OK</Result></Step>
</Steps></TestResult></TestResults></ExecutionResult>";
    }

    public class MsBuildTasksTests : IClassFixture<MsBuildRun>
    {
        private readonly MsBuildRun run;

        public MsBuildTasksTests(MsBuildRun run)
        {
            this.run = run;
        }

        [Fact]
        public void ExportsResultsToHtmlJUnitAndAllure()
        {
            var html = File.ReadAllText(Path.Combine(run.Out, "report.html"));
            Assert.Contains("StateSuite", html);
            Assert.Contains("SuiteStateTest", html);
            Assert.Contains("AssertNumericEquals", html);

            var junit = XDocument.Load(Path.Combine(run.Out, "junit.xml"));
            var stateSuite = junit.Descendants("testsuite").Single(s => (string)s.Attribute("name") == "StateSuite");
            Assert.Equal(new[] { "SuiteStateTest", "SuiteStateTest", "RestTest" }, stateSuite.Elements("testcase").Select(t => (string)t.Attribute("name")));
            var stopSuite = junit.Descendants("testsuite").Single(s => (string)s.Attribute("name") == "StopOnFailureSuite");
            Assert.Equal("1", (string)stopSuite.Attribute("failures"));

            var allure = Directory.GetFiles(Path.Combine(run.Out, "allure"), "*-testsuite.xml").Select(XDocument.Load).ToList();
            Assert.Equal(new[] { "SkippedSuite", "StateSuite", "StopOnFailureSuite" }, allure.Select(a => a.Root.Element("name").Value).OrderBy(n => n));
            var skipped = allure.Single(a => a.Root.Element("name").Value == "SkippedSuite");
            Assert.Equal("skipped", (string)skipped.Descendants("test-case").Single().Attribute("status"));
            Assert.Contains(skipped.Descendants("label"), l => (string)l.Attribute("name") == "Environment" && (string)l.Attribute("value") == "example");
            Assert.True(allure.Single(a => a.Root.Element("name").Value == "StateSuite").Descendants("step").Any());
        }

        [Fact]
        public void MissingSourceFileEndsTheTaskWithItsError()
        {
            Assert.Contains("error : Could not find file '" + Path.Combine(run.Out, "missing.xml") + "'", run.Output);
            Assert.Contains("Export results to HTML failed", run.Output);
            Assert.False(File.Exists(Path.Combine(run.Out, "missing.html")));
        }

        [Fact]
        public void CompareResultReportsTheDifferences()
        {
            Assert.Contains("Compare result failed", run.Output);
            Assert.Contains("Differences:", run.Output);
            Assert.Contains("ERROR", run.Output.Substring(run.Output.IndexOf("Differences:")));
        }

        [Fact]
        public void ReportCommandsAndExportToCsvCountTheWebCommands()
        {
            var csv = File.ReadAllLines(Path.Combine(run.Out, "commands.csv"));
            Assert.Contains("\"Click(control)\",0,0,0,0,1,0,0,0,0,0,0,0", csv);
            Assert.Contains("\"Click(control, row)\",0,0,0,0,1,0,0,0,0,0,0,0", csv);
            Assert.Contains("\"Type(control, row)\",0,0,0,0,1,0,0,0,0,0,0,0", csv);
            Assert.Contains("\"Go\",0,0,0,0,1,0,0,0,0,0,0,0", csv);
        }

        [Fact]
        public void CreateTestsExecutionFileWritesItsJsonUnderDotnetMsbuild()
        {
            Assert.StartsWith("{\"TargetResultsFile\":\"TestResults.xml\"", File.ReadAllText(Path.Combine(run.Out, "execution.json")));
        }

        [Fact]
        public void LicensedTasksRefuseAndUpdateTestRefsSaysItWasRemoved()
        {
            foreach (var section in new[] { "Create unit test", "Measure tests coverage", "Record mocking data" })
            {
                var at = run.Output.IndexOf("===== " + section, StringComparison.OrdinalIgnoreCase);
                Assert.True(at >= 0, section);
                var tail = run.Output.Substring(at);
                Assert.Contains("error : The KB is not linked to a GeneXus Server.", tail.Substring(0, tail.IndexOf(" failed =====")));
            }
            Assert.Contains("warning : UpdateTestRefs task was removed since it is no longer required for this version", run.Output);
        }
    }

    /// <summary>Tasks and the Executor on a KB that a host opened with tests (examples/msbuild/host).</summary>
    public class TasksTests
    {
        private static readonly string Out = Path.Combine(RunnerHost.Root, "out");

        private static KnowledgeBase OpenKB(GeneratorType generator = GeneratorType.NETCore3)
        {
            return DemoKB.Open(Path.Combine(Path.GetTempPath(), "gxtest-kb-" + Guid.NewGuid().ToString("N")), generator);
        }

        private static string Web(KnowledgeBase kb) => Path.Combine(kb.Location, kb.DesignModel.Environment.TargetModel.TargetPath, "web");

        [Fact]
        public void CreateTestsExecutionFileWritesWhatTheRunnerRuns()
        {
            var kb = OpenKB();
            var file = Path.Combine(Web(kb), "execution.json");
            var task = new CreateTestsExecutionFile { ObjectNames = "StateSuite;UnitTestPass;UnitTestFail;SetUpData", FilePath = file };
            Assert.True(new TaskHost().Run(task));
            Assert.Equal(file, task.GXtestExecutionDataFile);

            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(Out, "GXtestFiles", "netcore", "GXtestRunner.dll")}\" execution.json")
            { WorkingDirectory = Web(kb), UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(start)) { process.StandardOutput.ReadToEnd(); process.WaitForExit(); }
            var results = XDocument.Load(Path.Combine(Web(kb), "TestResults.xml"));
            Assert.Equal("OK", RunnerHost.Test(results, "UnitTestPass").Element("Result").Value);
            Assert.Equal("ERROR", RunnerHost.Test(results, "UnitTestFail").Element("Result").Value);
            Assert.Equal(2, results.Descendants("TestResult").Count(t => (string)t.Element("Name") == "SuiteStateTest"));
            Assert.DoesNotContain(results.Descendants("TestResult"), t => (string)t.Element("Name") == "SetUpData");

            var cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Web(kb));
            try { Assert.True(new TaskHost().Run(new CreateTestsExecutionFile { ObjectNames = "UnitTestPass", FilePath = "bare.json" })); }
            finally { Directory.SetCurrentDirectory(cwd); }
            Assert.True(File.Exists(Path.Combine(Web(kb), "bare.json")));
        }

        [Fact]
        public void RunTestsRefusesByLicence()
        {
            OpenKB();
            var host = new TaskHost();
            var task = new RunTests { Type = "all" };
            Assert.False(host.Run(task));
            Assert.Contains("The KB is not linked to a GeneXus Server.", host.Errors);
            Assert.Equal(0, task.ExecutedCount);
        }

        // Executor.RunTests after its licence check: the steps it takes, in its order
        private static ExecutionResult RunBehindLicenceCheck(ExecutionData data)
        {
            var executor = new Executor(data);
            executor.SetUp();
            data.LoadDefaultProperties(KBManager.GetGeneratorType(data.DesignModel));
            Call(data, "SetDefaultFilesLocations");
            Call(executor, "SetUpCoverage");
            Assert.True((bool)Call(executor, "ExecuteTestsRunner"));
            var result = TestResultsReader.ReadResultsFromXML(data.RunnerExecData.TargetResultsFile);
            TestsManager.LoadCancelledObjects(data, result);
            typeof(Executor).GetField("executionResult", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(executor, result);
            Call(executor, "SaveExecutionResultToHistory");
            return result;
        }

        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private static RunTests Totals(ExecutionResult result)
        {
            var task = new RunTests();
            typeof(RunTestsBase).GetMethod("TotalizeResults", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ExecutionResult) }, null).Invoke(task, new object[] { result });
            return task;
        }

        [Theory]
        [InlineData(GeneratorType.NETCore3)]
        [InlineData(GeneratorType.NET)]
        public void ExecutorLaysTheRunnerRunsAllTestsAndSavesTheHistory(GeneratorType generator)
        {
            var packages = PathHelper.PackagesPath;
            PathHelper.PackagesPath = Out;
            try
            {
                var kb = OpenKB(generator);
                var task = new RunTests { Type = "all" };
                var data = new ExecutionData(kb.DesignModel, new TestsSelection());
                data.LoadFromTestsSelection(TestsManager.GetAllEnabledTestsSelection(kb.DesignModel));
                var result = RunBehindLicenceCheck(data);

                var runner = generator == GeneratorType.NET ? "GXtestRunner.exe" : "GXtestRunner.dll";
                Assert.True(File.Exists(Path.Combine(Web(kb), "bin", runner)));
                Assert.True(File.Exists(Path.Combine(Web(kb), "bin", "gxtest_waiter.js")));
                Assert.Equal(new[] { "DataPoolTest", "UnitTestFail", "UnitTestPass" }, result.TestResults.Select(t => t.Name).OrderBy(n => n));
                Assert.Empty(result.SuiteResults);
                Assert.Single(Directory.GetFiles(Path.Combine(Web(kb), "..", "TestResults"), "TestResults--*.xml"));

                var totals = Totals(result);
                Assert.Equal(3, totals.ExecutedCount);
                Assert.Equal(2, totals.SuccessCount);
                Assert.Equal(1, totals.ErrorCount);
                Assert.Equal(0, totals.SkippedCount);
            }
            finally
            {
                PathHelper.PackagesPath = packages;
            }
        }

        [Fact]
        public void SelectionsByTypeModuleAndName()
        {
            var kb = OpenKB();
            var model = kb.DesignModel;
            var tests = new Artech.Architecture.Common.Objects.Module(model) { Name = "Tests" };
            tests.Save();
            var moved = Procedure.Get(model, new QualifiedName("UnitTestFail"));
            moved.Parent = tests;
            moved.Save();

            var byType = new ExecutionData(model, new TestsSelection());
            typeof(RunTests).Assembly.GetType("Evvidex.GXtest.Tasks.Helpers.ExecutionDataExtension").GetMethod("LoadTestsOfType").Invoke(null, new object[] { byType, "unit" });
            Assert.Equal(new[] { "DataPoolTest", "Tests.UnitTestFail", "UnitTestPass" }, byType.RunnerExecData.Tests.Select(t => t.Name).OrderBy(n => n));
            Assert.Empty(byType.RunnerExecData.Suites);

            var byModule = new ExecutionData(model, TestsManager.GetAllEnabledTestsSelection(tests));
            Assert.Equal("Tests.UnitTestFail", byModule.RunnerExecData.Tests.Single().Name);

            var task = new RunTests { TestObjects = new ITaskItem[] { new TaskItem("StateSuite"), new TaskItem("UnitTestPass") } };
            var byName = new ExecutionData(model, task.GetTestsSelection());
            Assert.Equal("UnitTestPass", byName.RunnerExecData.Tests.Single().Name);
            Assert.Equal(TestType.Unit, byName.RunnerExecData.Tests.Single().TestType);
            Assert.Equal(new[] { "SuiteStateTest" }, byName.RunnerExecData.Suites.Single().Tests.Select(t => t.Name));
        }

        [Fact]
        public void FixedRestBaseUrlIsKeptWhenDefaultsAreLoaded()
        {
            var kb = OpenKB();
            var rest = new Procedure(kb.DesignModel) { Name = "RestTest" };
            rest.SetPropertyValue(TestObjectsHelper.RestTestProperty, true);
            rest.Save();
            var selection = new TestsSelection();
            selection.AddTest(rest);

            var automatic = new ExecutionData(kb.DesignModel, selection);
            automatic.LoadDefaultProperties(GeneratorType.NETCore3);
            Assert.False(string.IsNullOrEmpty(automatic.RunnerExecData.RestSettings.BaseURL));

            var fixedUrl = new ExecutionData(kb.DesignModel, selection);
            fixedUrl.RunnerExecData.RestSettings.BaseURL = "http://localhost:40080/api/v1";
            fixedUrl.RunnerExecData.RestSettings.BaseURLIsFixed = true;
            fixedUrl.LoadDefaultProperties(GeneratorType.NETCore3);
            Assert.Equal("http://localhost:40080/api/v1", fixedUrl.RunnerExecData.RestSettings.BaseURL);
        }

        [Theory]
        [InlineData("ANDROID", "android.xml")]
        [InlineData("IOS", "xcode.log")]
        public void SmartDevicesTestsAreReadFromTheDeviceRunOutput(string platform, string output)
        {
            var kb = OpenKB();
            var model = kb.DesignModel;
            var main = new Procedure(model) { Name = "DemoMain" };
            main.SetPropertyValue("IsMain", true);
            main.Save();
            foreach (var name in new[] { "LoginSD", "OrderSD" })
            {
                var test = new Procedure(model) { Name = name };
                test.SetPropertyValue(TestObjectsHelper.UITestSDProperty, true);
                test.SetPropertyValue(TestObjectsHelper.SDTestTargetProperty, new KBObjectReference(main));
                test.Save();
            }
            var sd = new GxGenerator(GeneratorType.SmartDevices);
            sd.Properties.SetPropertyValue("idMainMobilePlatform", platform);
            sd.Properties.SetPropertyValue(platform, true);
            model.Environment.TargetModel.GetAs<GxModel>().Generators.Add(sd);

            var data = new ExecutionData(model, new TestsSelection());
            data.SDTests.AddRange(TestsManager.GetAllEnabledSDUITestsNames(model));
            RunSmartDevices.RecordedOutputFile = Path.Combine(RunnerHost.Examples, "sd", output);
            try
            {
                var args = new object[] { data.SDTests, null };
                var results = (List<SDTestResult>)typeof(Executor).GetMethod("RunSDTests", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Executor(data), args);
                Assert.True((bool)args[1]);
                Assert.Equal(new[] { "LoginSD", "OrderSD" }, results.Select(r => r.Name));
                Assert.True(results[0].Result == ResultType.OK && results[1].Result == ResultType.ERROR);
                Assert.Contains("Expected 3 items", results[1].ErrorMsg);
                Assert.Equal(2, results[0].Items.Count);
            }
            finally
            {
                RunSmartDevices.RecordedOutputFile = null;
            }
        }
    }
}
