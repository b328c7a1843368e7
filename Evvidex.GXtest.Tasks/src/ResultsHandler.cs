using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using System.Text;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.Tasks
{
    /// <summary>
    /// Text of a run's results for the build log: each suite and test with its result and a summary line;
    /// detailed, the full results of every test and step after it.
    /// </summary>
    internal static class ResultsHandler
    {
        internal static string GetStringFromResults(ExecutionResult results, bool detailed)
        {
            StringBuilder sb = new StringBuilder();
            foreach (SuiteResult suite in results.SuiteResults)
            {
                sb.AppendLine($"Suite {suite.Name}: {suite.Result}");
                foreach (TestResult test in suite.Tests)
                {
                    sb.AppendLine($"  {test.Name}: {test.Result}");
                }
            }
            foreach (TestResult test in results.TestResults)
            {
                sb.AppendLine($"{test.Name}: {test.Result}");
            }
            sb.Append($"Tests: {results.TestResultsCount()}, passed: {results.Count(ResultType.OK)}, with warnings: {results.Count(ResultType.WARNING)}, " +
                      $"failed: {results.Count(ResultType.ERROR, ResultType.EXCEPTION)}, skipped: {results.Count(ResultType.SKIPPED)}");
            if (detailed)
            {
                sb.AppendLine();
                sb.Append(results.ToString());
            }
            return sb.ToString();
        }
    }
}
