using System.IO;
using System.Xml.Linq;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.Common.Utils;
using Xunit;

namespace GXtest.Tests
{
    public class MockTests
    {
        private static string Obtained(XDocument results)
        {
            var test = RunnerHost.Test(results, "StockTest");
            return (string)test.Element("Result") + " " + (string)test.Element("Steps").Element("Step").Element("Obtained");
        }

        /// <summary>A web folder set up for recording the way the business layer does it: cache config and flag file</summary>
        private static RunnerHost RecordingHost()
        {
            var host = new RunnerHost();
            File.Copy(Path.Combine(RunnerHost.Root, "out", "GXtestFiles", "Cache", "net", "CloudServices.dev.config"), Path.Combine(host.WebFolder, "CloudServices.dev.config"));
            File.Create(Path.Combine(host.WebFolder, Constants.MockRecFlagFileName)).Close();
            return host;
        }

        /// <summary>Records StockTest's queries</summary>
        private static RunnerHost Record(string runner)
        {
            var host = RecordingHost();
            var results = host.Run(runner, "mock.json");
            Assert.True(host.ExitCode == 0, host.Output);
            Assert.Equal("OK 10.0000000000", Obtained(results));
            Assert.Equal("1", File.ReadAllText(Path.Combine(host.WebFolder, Constants.MockCountFileName)));
            Assert.Contains("SELECT [ProductStock] FROM [Product] WHERE [ProductId] = 1", File.ReadAllText(Path.Combine(host.WebFolder, StringUtils.GetMockFileName("StockTest"))));
            File.Delete(Path.Combine(host.WebFolder, Constants.MockRecFlagFileName));
            return host;
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void PlaysRecordedAnswers(string runner)
        {
            var host = Record(runner);
            Assert.Equal("9", File.ReadAllText(Path.Combine(host.WebFolder, "data", "stock.txt")));

            var results = host.Run(runner, "mock.json");
            Assert.True(host.ExitCode == 0, host.Output);
            Assert.Equal("OK 10.0000000000", Obtained(results));
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void UnrecordedQueryGoesToTheDatabase(string runner)
        {
            var host = Record(runner);
            var recorded = File.ReadAllText(Path.Combine(host.WebFolder, StringUtils.GetMockFileName("StockTest")));
            File.WriteAllText(Path.Combine(host.WebFolder, "data", "other.json"), recorded.Replace("[ProductId] = 1", "[ProductId] = 2"));
            host.WriteExecutionFile("mock.json", File.ReadAllText(Path.Combine(host.WebFolder, "mock.json")).Replace("StockTest_mockingData.json", "data/other.json"));

            var results = host.Run(runner, "mock.json");
            Assert.True(host.ExitCode == 0, host.Output);
            Assert.Equal("ERROR 9.0000000000", Obtained(results));
        }

        [Fact]
        public void EachRecordedTestKeepsOnlyItsOwnQueries()
        {
            var host = RecordingHost();
            host.WriteExecutionFile("mock.json", File.ReadAllText(Path.Combine(host.WebFolder, "mock.json"))
                .Replace("\"Tests\": [", "\"Tests\": [ { \"Name\": \"StockTest\", \"TestType\": \"Unit\" }, { \"Name\": \"UnitTestPass\", \"TestType\": \"Unit\" },"));

            host.Run("netcore", "mock.json");
            Assert.Equal("1", File.ReadAllText(Path.Combine(host.WebFolder, Constants.MockCountFileName)));
            Assert.False(File.Exists(Path.Combine(host.WebFolder, StringUtils.GetMockFileName("UnitTestPass"))));
        }
    }
}
