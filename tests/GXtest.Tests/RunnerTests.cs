using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace GXtest.Tests
{
    public class RunnerTests
    {
        private static string[] Steps(XElement test, string field)
        {
            return test.Element("Steps").Elements("Step").Select(s => (string)s.Element(field)).ToArray();
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void RunsUnitAndRestTests(string runner)
        {
            var host = new RunnerHost();
            var results = host.Run(runner, "unit.json");
            Assert.True(host.ExitCode == 0, host.Output);

            var pass = RunnerHost.Test(results, "UnitTestPass");
            Assert.Equal("OK", (string)pass.Element("Result"));
            Assert.Equal(new[] { "AssertNumericEquals", "AssertStringEquals", "AssertBoolEquals", "AssertTrue" }, Steps(pass, "Name"));
            Assert.All(Steps(pass, "Result"), r => Assert.Equal("OK", r));

            var fail = RunnerHost.Test(results, "UnitTestFail");
            Assert.Equal("ERROR", (string)fail.Element("Result"));
            var step = fail.Element("Steps").Element("Step");
            Assert.Equal(new[] { "ERROR", "6.0000000000", "5.0000000000" }, new[] { (string)step.Element("Result"), (string)step.Element("Expected"), (string)step.Element("Obtained") });

            var pool = RunnerHost.Test(results, "DataPoolTest");
            Assert.Equal("OK", (string)pool.Element("Result"));
            Assert.Contains("Total of Monitor", Steps(pool, "Info"));
            Assert.Contains("540.0000000000", Steps(pool, "Obtained"));

            var rest = RunnerHost.Test(results, "RestTest");
            Assert.Equal("OK", (string)rest.Element("Result"));
            Assert.Equal(new[] { "localhost", "40080.0000000000", "false", "/api/v1" }, Steps(rest, "Obtained"));
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void RunsSuitesWithSetUpIterationsRetriesAndSkips(string runner)
        {
            var host = new RunnerHost();
            var results = host.Run(runner, "suites.json");
            Assert.True(host.ExitCode == 0, host.Output);
            var suites = results.Root.Element("SuiteResults").Elements("SuiteResult").ToList();

            Assert.Equal("OK", (string)suites[0].Element("Result"));
            Assert.Equal(2, suites[0].Descendants("TestResult").Count(t => (string)t.Element("Name") == "SuiteStateTest"));
            Assert.Contains("cleaned", System.IO.File.ReadAllText(System.IO.Path.Combine(host.WebFolder, "examplestate")));

            Assert.Equal("ERROR", (string)suites[1].Element("Result"));
            Assert.Equal("1", (string)suites[1].Element("RetriesMade"));
            Assert.Equal("1", (string)RunnerHost.Test(suites[1], "UnitTestFail").Element("RetriesMade"));
            Assert.Equal("SKIPPED", (string)RunnerHost.Test(suites[1], "UnitTestPass").Element("Result"));

            Assert.Equal("SKIPPED", (string)suites[2].Element("Result"));
            Assert.Equal("SKIPPED", (string)RunnerHost.Test(suites[2], "UnitTestPass").Element("Result"));
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void ReportsNothingToRunAndMissingTests(string runner)
        {
            var host = new RunnerHost();
            host.WriteExecutionFile("empty.json", "{ \"TargetResultsFile\": \"results/empty.xml\" }");
            host.Run(runner, "empty.json");
            Assert.Equal(1, host.ExitCode);
            Assert.Contains("error: nothing to run", host.Output);

            host.WriteExecutionFile("missing.json", "{ \"TargetResultsFile\": \"results/missing.xml\", \"InternalResultsFile\": \"gxtest4\", \"KBNamespace\": \"EldeRen.Programs\","
                + " \"Tests\": [ { \"Name\": \"NoSuchTest\", \"TestType\": \"Unit\" }, { \"Name\": \"UnitTestPass\", \"TestType\": \"Unit\" } ] }");
            var results = host.Run(runner, "missing.json");
            Assert.Equal(0, host.ExitCode);
            var missing = RunnerHost.Test(results, "NoSuchTest");
            Assert.Equal("EXCEPTION", (string)missing.Element("Result"));
            Assert.Contains("nosuchtest", (string)missing.Element("ErrorMsg"));
            Assert.Equal("OK", (string)RunnerHost.Test(results, "UnitTestPass").Element("Result"));
        }
    }
}
