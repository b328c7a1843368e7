/*
 * Holds the outcome of one run: standalone test results plus suite results whose own Tests lists
 * hold further results, along with the run's start and end times and its web and REST settings.
 * Each counting method walks both levels. It adds the standalone tests to the tests inside every
 * suite whose Tests list is not null, and filters by concrete result class or by ResultType.
 * Before the HTML report is built, HasAnyAttachment tells whether any command step points at a
 * screenshot or HTML file. ReplaceAttachmentPaths then copies those files into the report folder
 * and rewrites each command's path so the report can reach it.
 */
using Evvidex.GXtest.Common.Execution;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.Common.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Evvidex.GXtest.Common.Results
{
    /// <summary>
    /// Result of an execution. 
    /// Contains a reference to Suites Results and a list of tests that didn't correspond ot be in a Suite
    /// </summary>
    [Serializable]
    public class ExecutionResult
    {
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Each suite keeps its tests in its own Tests list, so the counting methods below look
        /// inside these entries as well as at TestResults.
        /// </summary>
        public List<SuiteResult> SuiteResults { get; set; } = new List<SuiteResult>();
        public List<TestResult> TestResults { get; set; } = new List<TestResult>();

        /// <summary>
        /// A null name is stored as empty so ToString never prints "null" inside the quotes.
        /// </summary>
        public ExecutionResult(string name)
        {
            Name = name ?? string.Empty;
        }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor; GenerateHTMLReport deserializes an
        /// ExecutionResult through it.
        /// </summary>
        public ExecutionResult() { }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public WebSettings WebSettings { get; set; }
        public RestSettings RestSettings { get; set; }

        /// <summary>
        /// Counts top-level entries only: a suite counts as one however many tests it holds, so 2
        /// standalone tests and 3 suites give 5.
        /// </summary>
        public int ResultsCount => TestResults.Count + SuiteResults.Count;

        /// <summary>
        /// Counts REST results among standalone tests and inside each suite that has a Tests list;
        /// suites with a null list add nothing.
        /// </summary>
        public int RestTestResultsCount()
        {
            var testsInSuitesCount = 0;
            SuiteResults.ForEach(sr =>
            {
                if (sr.Tests != null)
                {
                    testsInSuitesCount += sr.Tests.Count(tr => tr is RestTestResult);
                }
            });
            return TestResults.Count(tr => tr is RestTestResult) + testsInSuitesCount;
        }

        /// <summary>
        /// Total of all test results at both levels, for example 4 standalone tests plus suites of
        /// 3 and 2 tests gives 9.
        /// </summary>
        public int TestResultsCount()
        {
            var testsInSuitesCount = 0;
            SuiteResults.ForEach(sr =>
            {
                if (sr.Tests != null)
                {
                    testsInSuitesCount += sr.Tests.Count;
                }
            });
            return TestResults.Count + testsInSuitesCount;
        }

        public int WebTestResultsCount()
        {
            var testsInSuitesCount = 0;
            SuiteResults.ForEach(sr =>
            {
                if (sr.Tests != null)
                {
                    testsInSuitesCount += sr.Tests.Count(tr => tr is WebTestResult);
                }
            });
            return TestResults.Count(tr => tr is WebTestResult) + testsInSuitesCount;
        }

        /// <summary>
        /// A test counts as run when its result is OK, ERROR, EXCEPTION or WARNING; any other
        /// value, such as SKIPPED, is left out.
        /// </summary>
        public int RanTestResultsCount()
        {
            return Count(new List<ResultType>() { ResultType.OK, ResultType.ERROR, ResultType.EXCEPTION, ResultType.WARNING });
        }

        public int Count(ResultType result)
        {
            return Count(new List<ResultType>() { result });
        }

        public int Count(ResultType result1, ResultType result2)
        {
            return Count(new List<ResultType>() { result1, result2 });
        }

        /// <summary>
        /// Shared by every Count overload: a test is counted when its Result is in the list, so a
        /// list holding a value twice still counts each test once.
        /// </summary>
        public int Count(List<ResultType> results)
        {
            var testsInSuitesCount = 0;
            SuiteResults.ForEach(sr =>
            {
                if (sr.Tests != null)
                {
                    testsInSuitesCount += sr.Tests.Count(t => results.Contains(t.Result));
                }
            });
            return TestResults.Count(x => results.Contains(x.Result)) + testsInSuitesCount;
        }

        /// <summary>
        /// Lists standalone tests before suites and omits either heading when that list is empty or
        /// null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Execution result '" + Name + "'");
            sb.AppendLine($"Start: {Start}. End: {End}");
            if (TestResults != null && TestResults.Count > 0)
            {
                sb.AppendLine("Standalone tests");
                foreach (var testResult in TestResults)
                {
                    sb.AppendLine(testResult.ToString());
                }
            }
            if (SuiteResults != null && SuiteResults.Count > 0)
            {
                sb.AppendLine("-- SUITE RESULTS -- ");
                foreach (var suiteResult in SuiteResults)
                {
                    sb.AppendLine(suiteResult.ToString());
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Looks at every test type, not only web tests, and is true as soon as one command has a
        /// screenshot or HTML flag set; it does not check that the files exist.
        /// </summary>
        internal bool HasAnyAttachment() => SuiteResults.Any( sr => sr.Tests.Any(x => x.Items.Any(s => 
                                                s is Command cm && (cm.HasScreenshot || cm.HasHtml)))) ||
                         TestResults.Any(x => x.Items.Any(s => s is Command cm && (cm.HasScreenshot || cm.HasHtml)));
                                                
        /// <summary>
        /// Only commands inside WebTestResult entries are rewritten, at suite level and standalone,
        /// and the objects are changed in place, which is why GenerateHTMLReport calls this on a
        /// deserialized copy.
        /// </summary>
        internal void ReplaceAttachmentPaths(string targetFolderPath)
        {
            foreach (var suiteResult in SuiteResults)
            {
                foreach (var test in suiteResult.Tests)
                {
                    if (test is WebTestResult wTest)
                    {
                        foreach (var step in wTest.Items)
                        {
                            if (step is Command cm)
                            {
                                ReplaceCommandAttachmentPaths(cm, targetFolderPath);
                            }
                        }
                    }
                }
            }
            foreach (var test in TestResults)
            {
                if (test is WebTestResult wTest)
                {
                    foreach (var step in wTest.Items)
                    {
                        if (step is Command cm)
                        {
                            ReplaceCommandAttachmentPaths(cm, targetFolderPath);
                        }
                    }
                }
            }
        }

        private static void ReplaceCommandAttachmentPaths(Command command, string folderPath)
        {
            // Copies one file into the report folder and returns a path relative to the folder's
            // parent, where the HTML file sits; with folder "out/report" and file "tmp/shot.png"
            // it copies to "out/report/shot.png" (or a GetUniqueFileName variant) and returns
            // "report/shot.png" passed through NormalizePath.
            string CopyAttachment(string attachmentPath)
            {
                var uniqueName = FileReaderUtils.GetUniqueFileName(folderPath, Path.GetFileName(attachmentPath));
                var targetPath = Path.Combine(folderPath, uniqueName);
                File.Copy(attachmentPath, targetPath);
                return StringUtils.NormalizePath(Path.Combine(Path.GetFileName(folderPath), uniqueName));
            }

            // A path whose file is gone is left as it was, and nothing is copied.
            if (command.HasScreenshot && File.Exists(command.Screenshot))
            {
                command.Screenshot = CopyAttachment(command.Screenshot);
            }

            if (command.HasHtml && File.Exists(command.Html))
            {
                command.Html = CopyAttachment(command.Html);
            }
        }
    }
}
