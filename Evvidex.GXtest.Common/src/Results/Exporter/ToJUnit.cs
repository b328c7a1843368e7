/*
 * Turns a results XML file into a JUnit-style XML report. ToJUnitXml checks that the source
 * exists, resolves the output path and reads the results through TestResultsReader. Convert then
 * builds a testsuites root, wraps standalone tests in an extra suite, and emits one testsuite per
 * suite through ConvertSuiteResult. ConvertTestResult emits a testcase for each test, and
 * ConvertItem adds a failure element for each ERROR or EXCEPTION item. The locateFirstDifference
 * field is instance state: each ToJUnitXml call sets it, and GetFirstDifferenceSpeech reads it
 * later.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Evvidex.GXtest.Common.Execution;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.Common.Utils;

namespace Evvidex.GXtest.Common.Results.Exporter
{
    public class ToJUnit
    {
        /// <summary>
        /// Read only by GetFirstDifferenceSpeech and overwritten at the start of every ToJUnitXml
        /// call.
        /// </summary>
        private bool locateFirstDifference = true;

        /// <summary>
        /// Returns the path actually written, which differs from target when target is empty or
        /// names an existing directory.
        /// </summary>
        public string ToJUnitXml(string sourceResultsFile, string target, bool locateFirstDifferenceInAssertions = true)
        {
            if (!File.Exists(sourceResultsFile))
            {
                throw new FileNotFoundException(string.Format(Messages.FileNotFound, sourceResultsFile), sourceResultsFile);
            }

            locateFirstDifference = locateFirstDifferenceInAssertions;

            // Holds the parent directory of target, computed before target may be replaced; it is
            // empty when target is empty or has no directory part.
            var targetDir = string.IsNullOrEmpty(target) ? string.Empty : Path.GetDirectoryName(target);
            if (string.IsNullOrEmpty(target))
            {
                // With no target, the report goes beside the source file. For example, source
                // runs\res.xml gives target runs, which is completed to a file name below.
                target = Path.GetDirectoryName(sourceResultsFile);
                Console.Out.WriteLine(string.Format(Messages.EmptyDirSetDefault, target));
            }
            else if (!string.IsNullOrEmpty(targetDir) && !Directory.Exists(targetDir))
            {
                Console.Out.Write(string.Format(Messages.DirNotFoundTryingCreation, targetDir));
                // Only the parent is created, so target is then treated as a file name unless it
                // already existed as a directory.
                Directory.CreateDirectory(targetDir);
                Console.Out.WriteLine("OK");
            }

            // An empty target remains when the source path has no directory part, and Path.Combine
            // then yields a bare file name relative to the working directory. For example, res.xml
            // becomes res-JUnit-<yyyy-MM-dd--HH-mm-ss>.xml.
            if (Directory.Exists(target) || string.IsNullOrEmpty(target))
            {
                var filename = Path.GetFileNameWithoutExtension(sourceResultsFile);
                var timestamp = DateTime.Now.ToString("yyyy-MM-dd--HH-mm-ss");
                target = Path.Combine(target, filename + "-JUnit-" + timestamp + ".xml");
            }

            var results = TestResultsReader.ReadResultsFromXML(sourceResultsFile);
            Convert(results, target);

            return target;
        }

        /// <summary>
        /// Writes the document only at the end. The passed results object is changed along the way,
        /// because the standalone wrapper is appended to results.SuiteResults.
        /// </summary>
        private void Convert(ExecutionResult results, string outputPath)
        {
            var d = new XDocument { Declaration = new XDeclaration("1.0", "utf-8", string.Empty) };
            var root = new XElement("testsuites");
            root.Add(new XAttribute("name", "GXtest execution results"));
            // Durations are written in seconds, and any comma becomes a dot, so a culture with a
            // decimal comma still emits 12.5 rather than 12,5.
            root.Add(new XAttribute("time", (results.End - results.Start).TotalSeconds.ToString().Replace(',', '.')));
            root.Add(new XAttribute("tests", results.TestResultsCount()));
            root.Add(new XAttribute("failures", results.Count(Enums.ResultType.ERROR)));
            root.Add(new XAttribute("errors", results.Count(Enums.ResultType.EXCEPTION)));

            // Convert Standalone Tests w/ an extra SuiteResult for those
            if (results.TestResults?.Count > 0)
            {
                // The wrapper references results.TestResults directly and starts with the
                // execution's own start and end times.
                var standaloneTestsWrapper = new SuiteResult
                {
                    Name = "Standalone test results", Tests = results.TestResults,
                    Start = results.Start, End = results.End
                };

                // Try to set better timestamp for suite wrapper (using last non-skipped suite end time or reusing execution start time)
                if (results.SuiteResults?.Count > 0)
                {
                    // Start moves to the End of the last suite whose result is not SKIPPED, or
                    // falls back to the execution start when every suite was skipped. The
                    // wrapper's time is then the execution end minus that value.
                    standaloneTestsWrapper.Start = results.SuiteResults.LastOrDefault(s => s.Result != Enums.ResultType.SKIPPED)?.End ?? results.Start;
                }

                // The wrapper is appended last, so it is emitted after all real suites.
                results.SuiteResults.Add(standaloneTestsWrapper);
            }

            // Convert Test Suites
            foreach (var suiteResult in results.SuiteResults)
            {
                var xml = ConvertSuiteResult(suiteResult, results.WebSettings);
                root.Add(xml);
            }

            d.Add(root);
            d.Save(outputPath);
        }

        /// <summary>
        /// Emits six of the web settings as property elements; LogLevel, VerifyStopsExecution and
        /// FullPageScreenshot are left out. Enum values are written through ToString, which gives
        /// the member name.
        /// </summary>
        private XElement CreateWebSettingsNode(WebSettings webSettings)
        {
            var propertiesXml = new XElement("properties");
            var browserNode = CreatePropertyElement("Browser", webSettings.Browser);
            propertiesXml.Add(browserNode);
            var baseUrlNode = CreatePropertyElement("BaseURL", webSettings.BaseURL);
            propertiesXml.Add(baseUrlNode);
            var fileUploadBasePathNode = CreatePropertyElement("FileUploadBasePath", webSettings.FileUploadBasePath);
            propertiesXml.Add(fileUploadBasePathNode);
            var screenshotModeNode = CreatePropertyElement("ScreenshotMode", webSettings.ScreenshotMode);
            propertiesXml.Add(screenshotModeNode);
            var htmlModeNode = CreatePropertyElement("HtmlMode", webSettings.HtmlMode);
            propertiesXml.Add(htmlModeNode);
            var argumentsNode = CreatePropertyElement("Arguments", webSettings.Arguments);
            propertiesXml.Add(argumentsNode);

            return propertiesXml;
        }

        private XElement ConvertSuiteResult(SuiteResult suiteResult, WebSettings webSettings)
        {
            var suiteXml = new XElement("testsuite");

            // Attributes
            suiteXml.Add(new XAttribute("name", suiteResult.Name));
            // Counts come from the suite's own test list: failures are ERROR results and errors
            // are EXCEPTION results, the same split the root uses.
            suiteXml.Add(new XAttribute("tests", suiteResult.Tests?.Count));
            suiteXml.Add(new XAttribute("failures", suiteResult.Tests?.Count(t => t.Result == Enums.ResultType.ERROR)));
            suiteXml.Add(new XAttribute("errors", suiteResult.Tests?.Count(t => t.Result == Enums.ResultType.EXCEPTION)));
            suiteXml.Add(new XAttribute("skipped", suiteResult.Tests?.Count(t => t.Result == Enums.ResultType.SKIPPED)));
            suiteXml.Add(new XAttribute("time", (suiteResult.End - suiteResult.Start).TotalSeconds.ToString().Replace(',', '.')));
            // Written as yyyy-MM-ddTHH:mm:ss with no time-zone offset; the escaped colons stop the
            // culture's time separator from replacing them.
            suiteXml.Add(new XAttribute("timestamp", $@"{suiteResult.Start:yyyy-MM-ddTHH\:mm\:ss}"));

            // Properties
            var propertiesXml = new XElement("properties");

            // Web Settings (if any)
            if (suiteResult.Tests.Count(t => t is WebTestResult) > 0)
            {
                // When the suite holds any WebTestResult, the empty properties element is replaced
                // by the web settings one, so the properties below are appended after the six web
                // settings.
                propertiesXml = CreateWebSettingsNode(webSettings);
            }

            // RetriesMade & RetriesOnError
            if (suiteResult.RetriesMade > 0)
            {
                // Both retry properties appear only when at least one retry happened; with
                // RetriesMade at 0, neither is written even if RetriesOnError is set.
                var retriesMadeNode = CreatePropertyElement("RetriesMade", suiteResult.RetriesMade);
                propertiesXml.Add(retriesMadeNode);
                var retriesOnErrorNode = CreatePropertyElement("RetriesOnError", suiteResult.RetriesOnError);
                propertiesXml.Add(retriesOnErrorNode);
            }

            // Objects (if any)
            if (!string.IsNullOrEmpty(suiteResult.SetupObjectName))
            {
                var setupObjNode = CreatePropertyElement("SetupObject", suiteResult.SetupObjectName);
                propertiesXml.Add(setupObjNode);
            }

            if (!string.IsNullOrEmpty(suiteResult.TeardownObjectName))
            {
                var teardownObjNode = CreatePropertyElement("TeardownObject", suiteResult.TeardownObjectName);
                propertiesXml.Add(teardownObjNode);
            }

            // ContinueOnError is written for every suite, so the properties element always has at
            // least one child.
            var continueOnErrorNode = CreatePropertyElement("ContinueOnError", suiteResult.ContinueOnError);
            propertiesXml.Add(continueOnErrorNode);
            suiteXml.Add(propertiesXml);

            // System Out Error
            if (!string.IsNullOrEmpty(suiteResult.ErrorMsg))
            {
                // Message and stack are joined by a newline in one system-err element, which is
                // emitted only when a message exists.
                suiteXml.Add(new XElement("system-err", $"{suiteResult.ErrorMsg}\n{suiteResult.ErrorStack}"));
            }

            // Tests
            if (suiteResult.Tests != null)
            {
                foreach (var testResult in suiteResult.Tests)
                {
                    var testXml = ConvertTestResult(testResult);
                    suiteXml.Add(testXml);
                }
            }

            return suiteXml;
        }

        /// <summary>
        /// Creates a JUnit compatible node for any given Name/Value pair
        /// </summary>
        /// <param name="propName"></param>
        /// <param name="propValue"></param>
        /// <returns>XElement</returns>
        private XElement CreatePropertyElement(string propName, object propValue)
        {
            var propertyNode = new XElement("property");
            propertyNode.Add(new XAttribute("name", propName));
            // A null value becomes an empty string, because XAttribute rejects a null value.
            propertyNode.Add(new XAttribute("value", propValue ?? string.Empty));
            return propertyNode;
        }

        private XElement ConvertTestResult(TestResult testResult)
        {
            var testCaseXml = new XElement("testcase");
            testCaseXml.Add(new XAttribute("name", testResult.Name));
            // ElapsedTime is divided by 1000.0, so 1534 becomes 1.534 seconds.
            var elapsedTime = testResult.ElapsedTime / 1000.0;
            testCaseXml.Add(new XAttribute("time", elapsedTime.ToString().Replace(',', '.')));
            testCaseXml.Add(new XAttribute("assertions", testResult.Items?.Count));
            testCaseXml.Add(new XAttribute("status", testResult.Result));

            // Mark SKIPPED Tests as such
            if (testResult.Result == Enums.ResultType.SKIPPED)
            {
                var skippedElement = new XElement("skipped");
                skippedElement.Add(new XAttribute("message", "Test skipped"));
                testCaseXml.Add(skippedElement);
            }

            // Failure subnodes for ERROR/EXCEPTION items (first priority in gxtest)
            foreach (var item in testResult.Items)
            {
                // Each ERROR or EXCEPTION item becomes its own failure element, in item order;
                // other items add nothing.
                if (item.Result == Enums.ResultType.ERROR || item.Result == Enums.ResultType.EXCEPTION)
                {
                    var failureXml = ConvertItem(item);
                    testCaseXml.Add(failureXml);
                }
            }

            // Also include an error subnode for possible test failures (second priority in gxtest)
            if (!string.IsNullOrEmpty(testResult.ErrorMsg))
            {
                // The stack trace goes into the element text and the message into its attribute.
                var testErrorXml = new XElement("error", testResult.ErrorStack);
                testErrorXml.Add(new XAttribute("message", testResult.ErrorMsg));
                testCaseXml.Add(testErrorXml);
            }

            // Add failures count attribute
            testCaseXml.Add(new XAttribute("failures", testResult.Items.Count(i => i.Result == Enums.ResultType.ERROR || i.Result == Enums.ResultType.EXCEPTION)));

            // The failures attribute, added after the child elements, equals the number of failure
            // elements created from items.
            return testCaseXml;
        }

        private XElement ConvertItem(Item item)
        {
            var message = string.Empty;

            // Builds the message according to the item's kind. Any other item type leaves the
            // message empty, and the failure element is still created.
            if (item is Assertion assertion)
            {
                var errorMsg = assertion.ErrorMsg ?? string.Empty;
                var expected = assertion.Expected ?? string.Empty;
                var obtained = assertion.Obtained ?? string.Empty;
                // The first-difference text, when present, sits between the message line and the
                // full Expected and Obtained values.
                message = $"Message: {errorMsg} \n{GetFirstDifferenceSpeech(expected, obtained)}" +
                          $"Expected: {expected} \nObtained: {obtained}";
            }
            else if (item is Command command)
            {
                message = $"Command {command.NameAndParams} failed. Error detail: {command.Detail}";
            }
            else
            {
                if (item is ExceptionItem exceptionItem)
                {
                    message = $"Exception occurred: {exceptionItem.StackTrace}";
                }
            }

            var failureXml = new XElement("failure");
            failureXml.Add(new XAttribute("message", message));

            return failureXml;
        }

        private string GetFirstDifferenceSpeech(string expected, string obtained)
        {
            // The flag must be on and both values must be longer than 20 characters. For example,
            // lengths 21 and 40 qualify, while 20 and 40 return an empty string.
            if (locateFirstDifference && expected.Length > 20 && obtained.Length > 20)
            {
                var firstDifference = StringUtils.FindFirstDifferences(expected, obtained);
                var firstDiffQuotes = $"\n=> First difference found\nExpected: {firstDifference.Item3}\nObtained: {firstDifference.Item4}\n\n";

                // Item2 is printed with 1 added, so a tuple value of 4 shows as position 5; Item3
                // and Item4 are the excerpts quoted above.
                var diffLocation = $"Found at position {firstDifference.Item2 + 1}";
                // A line number, also with 1 added, is appended only when either value contains a
                // newline.
                var containsMultipleLines = expected.Contains('\n') || obtained.Contains('\n');
                if (containsMultipleLines)
                {
                    diffLocation += $" in line {firstDifference.Item1 + 1}";
                }

                return firstDiffQuotes + diffLocation + " of the full values:\n";
            }

            return string.Empty;
        }
    }
}
