using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.BL.Coverage;
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.Common.Results;
using KbHost;
using Xunit;
using static Evvidex.GXtest.Common.Misc.Enums;
using Properties = Evvidex.GXtest.BL.Package.Properties;

namespace GXtest.Tests
{
    /// <summary>Test coverage on the example's stand-in KB (examples/ide) with its coverage tests, and the trace of their run (examples/coverage).</summary>
    public class CoverageTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "gxtest-kb-" + Guid.NewGuid().ToString("N"));
        private readonly KBModel model;

        public CoverageTests()
        {
            DemoKb.StartPackage();
            model = DemoKb.Create(folder).DesignModel;
            DemoKb.AddCoverageTests(model);
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private string Web => Path.Combine(model.KB.Location, model.Environment.TargetModel.TargetPath, "web");

        private Dictionary<string, CoverageStatus> Statuses(ObjectCoverageDataLoader loader) => loader.Load().Values.ToDictionary(d => d.Name, d => d.Status);

        [Fact]
        public void TheLoaderGivesEachTestableObjectItsStatusAndTheNumbers()
        {
            var loader = new ObjectCoverageDataLoader(model);
            var data = loader.Load();

            // not covered first, then covered, then ignored; Log is ignored though CalcTest calls it, GetPrice only has a disabled test
            Assert.Equal(new[] { ("GetPrice", CoverageStatus.NotCovered), ("Client", CoverageStatus.NotCovered), ("Calc", CoverageStatus.Covered),
                                 ("CustomerList", CoverageStatus.Covered), ("Log", CoverageStatus.Ignored) }, data.Values.Select(d => (d.Name, d.Status)));
            // coverage %, total (covered and not covered), covered, ignored: what MeasureTestsCoverage publishes
            Assert.Equal((50, 4, 2, 1), loader.GetCurrentCoverageValues());
        }

        [Fact]
        public void GeneratedObjectsAndObjectsNotGeneratedAreIgnoredByDefault()
        {
            var generated = new Procedure(model) { Name = "Generated" };
            generated.SetPropertyValue(Properties.General.GeneratedObjectPropertyName, true);
            generated.Save();
            var notGenerated = new Procedure(model) { Name = "NotGenerated" };
            notGenerated.SetPropertyValue("GenerateObject", false);
            notGenerated.Save();
            var client = model.Objects.OfType<Transaction>().Single(t => t.Name == "Client");
            client.SetPropertyValue(Properties.General.GeneratedObjectPropertyName, true);

            var statuses = Statuses(new ObjectCoverageDataLoader(model));
            Assert.Equal(CoverageStatus.Ignored, statuses["Generated"]);
            Assert.Equal(CoverageStatus.Ignored, statuses["NotGenerated"]);
            Assert.Equal(CoverageStatus.Ignored, statuses["Client"]);
            Assert.Equal(CoverageStatus.NotCovered, statuses["GetPrice"]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ARunWithCoverageOnGivesEachTestTheLinesRunOfTheObjectsItCalled(bool olderTraceInWeb)
        {
            Directory.CreateDirectory(Web);
            string trace = Path.Combine(Web, "gxperf.gxd");
            if (olderTraceInWeb)
                File.WriteAllText(trace, "#session\nCalcTest\t6\t1\tCalc\nCalc\t4\t1\n");
            string older = olderTraceInWeb ? File.ReadAllText(trace) : null;
            model.Environment.TargetModel.SetPropertyValue("idGenCodeCoverageInfo", "Yes");
            var executor = new Executor(new ExecutionData(model, new TestsSelection()));

            // Executor.RunTests after its licence check, its coverage steps: set up, the runner runs and writes its trace, results read, processed
            Call(executor, "SetUpCoverage");
            File.Copy(Path.Combine(RunnerHost.Examples, "coverage", "gxperf.gxd"), trace);
            ExecutionResult result = TestResultsReader.ReadResultsFromXML(Path.Combine(RunnerHost.Examples, "coverage", "TestResults.xml"));
            typeof(Executor).GetField("executionResult", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(executor, result);
            Call(executor, "ProcessCoverageData");

            // CalcTest called Calc (3 of 4 lines run) and Log (2 of 2); CustomerListTest called CustomerList (5 of 5)
            Assert.Equal(new[] { ("CalcTest", 83), ("CustomerListTest", 100) }, result.TestResults.Select(t => (t.Name, t.CoverageInt)));
            string saved = Directory.GetFiles(Web, "gxtestTraceFile_*.gxd").Single();
            Assert.Equal(File.ReadAllText(Path.Combine(RunnerHost.Examples, "coverage", "gxperf.gxd")), File.ReadAllText(saved));
            if (olderTraceInWeb)
                Assert.Equal(older, File.ReadAllText(trace));
        }

        private static void Call(object target, string method) => target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, null);
    }
}
