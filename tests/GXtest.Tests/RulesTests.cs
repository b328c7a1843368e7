using System.Collections.Generic;
using System.IO;
using EldeRen.Programs.gxtest;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Generic;
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.UI.Utils.SourceCodeMatcher;
using Xunit;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace GXtest.Tests
{
    public class RulesTests
    {
        private static GenericTestResult TestWith(params ResultType[] results)
        {
            var test = new GenericTestResult { Steps = new List<GenericStep>() };
            foreach (var result in results) test.Steps.Add(new GenericStep { Result = result });
            test.UpdateResult();
            return test;
        }

        [Fact]
        public void TestAndSuiteResultsTakeTheWorstStep()
        {
            Assert.Equal(ResultType.WARNING, TestWith().Result);
            Assert.Equal(ResultType.OK, TestWith(ResultType.OK, ResultType.OK).Result);
            Assert.Equal(ResultType.ERROR, TestWith(ResultType.OK, ResultType.ERROR, ResultType.WARNING).Result);
            Assert.Equal(ResultType.EXCEPTION, TestWith(ResultType.ERROR, ResultType.EXCEPTION).Result);

            var suite = new GenericSuiteResult();
            suite.UpdateResult();
            Assert.Equal(ResultType.WARNING, suite.Result);
            suite.TestResults.Add(TestWith(ResultType.OK));
            suite.TestResults.Add(TestWith(ResultType.ERROR));
            suite.UpdateResult();
            Assert.Equal(ResultType.Failed, suite.Result);
        }

        [Fact]
        public void DataPoolReadsColumnsByNameAndToleratesMissingOnes()
        {
            var csv = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            File.WriteAllText(csv, "Name;Age\nAna;31\n");
            var pool = new readcsv().executeUdp(csv, ";", true);
            var row = (SdtDataPoolRow)pool.gxTpr_Rows.Item(1);
            Assert.Equal("Ana", new getvaluefromrow().executeUdp(pool, row, "Name"));
            Assert.Equal(31, new getintegervaluefromrow().executeUdp(pool, row, "Age"));
            Assert.Equal("", new getvaluefromrow().executeUdp(pool, row, "Email"));

            Assert.Equal(0, new readcsv().executeUdp(csv + ".missing", ";", true).gxTpr_Rows.Count);
        }

        [Fact]
        public void SourceLookupsTakeLiteralsAndLineEndingsAsWritten()
        {
            Assert.Equal(2, StringUtils.FindFunctionInvocation("&driver.Click(true)\n&driver.Click('Save')", "Click(Save)").line);
            Assert.Equal(0, SourceCodeMatcherUtils.Rank("true", "Save", AssertionType.GeneralAssertion));
            Assert.Equal(1, StringUtils.FindFirstDifferences("line one\r\nline two\r\n", "line one\r\nline 2\r\n").line);
            string items = "Items\n{\n\tItem\n\t{\n\t\tName = 'a (b'\n\t}\n}";
            Assert.Equal(items, StringUtils.MatchObject("Items", "TestCaseId = '1'\n" + items + "\n"));
        }
    }
}
