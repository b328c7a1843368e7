/*
 * Converts a results XML file into Allure XML report files in a target folder: one
 * "*-testsuite.xml" per suite, plus an optional environment.properties file and copies of
 * screenshot and HTML attachments. ToAllureXml checks the source, picks or creates the folder,
 * deletes earlier suite and attachment files, then reads the results and passes them to Convert.
 * Convert wraps standalone tests into an extra suite, builds a shared labels element and the
 * properties file, and writes one document per suite. GetSuiteNode builds each suite's test cases,
 * and IterateSteps lays the steps out on a timeline built from command durations, calling
 * CreateAttachmentElement to copy files next to the reports.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Evvidex.GXtest.Common.Utils;

namespace Evvidex.GXtest.Common.Results.Exporter
{
    public static class ToAllure
    {
        /// <summary>
        /// Only the root test-suite element is placed in this namespace; every child element is
        /// created without one, so children sit in no namespace.
        /// </summary>
        private static XNamespace ns2 = "urn:model.allure.qatools.yandex.ru";

        /// <summary>
        /// Throws FileNotFoundException when the source file is missing; labels may be null.
        /// Returns the full paths of the suite files written.
        /// </summary>
        public static List<string> ToAllureXml(string sourceResultsFile, string targetPath, List<KeyValuePair<string, string>> labels)
        {
            if (!File.Exists(sourceResultsFile))
            {
                throw new FileNotFoundException(string.Format(Messages.FileNotFound, sourceResultsFile), sourceResultsFile);
            }

            // An empty or null target means the reports go into the source file's own folder.
            if (string.IsNullOrEmpty(targetPath))
            {
                targetPath = Path.GetDirectoryName(sourceResultsFile);
                Console.Out.WriteLine(string.Format(Messages.EmptyDirSetDefault, targetPath));
            }

            if (!Directory.Exists(targetPath))
            {
                Console.Out.Write(string.Format(Messages.DirNotFoundTryingCreation, targetPath));
                Directory.CreateDirectory(targetPath);
                Console.Out.WriteLine("OK");
            }

            // Only top-level files matching these two patterns are removed, which are the same
            // patterns Convert and CreateAttachmentElement use for their output.
            // environment.properties is not among them and is replaced only when Convert writes a
            // new one.
            List<string> previousFiles = new List<string>(Directory.GetFiles(targetPath, "*-testsuite.xml", SearchOption.TopDirectoryOnly));
            previousFiles.AddRange(new List<string>(Directory.GetFiles(targetPath, "*-attachment.*", SearchOption.TopDirectoryOnly)));

            // Cleanup directory for previous executions.
            foreach (var file in previousFiles)
            {
                File.Delete(file);
            }

            return Convert(TestResultsReader.ReadResultsFromXML(sourceResultsFile), targetPath, labels);
        }

        /// <summary>
        /// Mutates results by appending a wrapper suite, then writes one report per suite in
        /// SuiteResults order and returns their paths.
        /// </summary>
        private static List<string> Convert(ExecutionResult results, string outputFolderPath, List<KeyValuePair<string, string>> labels)
        {
            // The null-conditional comparison is false when TestResults is null, so no wrapper is
            // made for a null or empty list.
            if (results.TestResults?.Count > 0)
            {
                SuiteResult standaloneTestsWrapper = new SuiteResult
                {
                    Name = "Standalone test results",
                    Tests = results.TestResults,
                    Start = results.Start,
                    End = results.End
                };

                // Epoch will be calculated from the last suite data.
                if (results.SuiteResults?.Count > 0)
                {
                    // The wrapper starts where the last non-skipped suite ended, so its tests
                    // follow the suites on the timeline. Example: suites A (ends 10:05) and B
                    // (skipped) give a start of 10:05; with no non-skipped suite it keeps
                    // results.Start.
                    standaloneTestsWrapper.Start = results.SuiteResults.LastOrDefault(s => s.Result != ResultType.SKIPPED)?.End ?? results.Start;
                }

                // Appended last, so the standalone tests are written after all real suites.
                results.SuiteResults.Add(standaloneTestsWrapper);
            }

            // One labels element is built once and added to every suite; LINQ to XML clones an
            // element that already has a parent, so each suite document receives its own copy.
            XElement labelsXElement = null;

            if (labels != null && labels.Count > 0)
            {
                labelsXElement = new XElement("labels");

                foreach (var label in labels)
                {
                    labelsXElement.Add(new XElement("label",
                        new XAttribute("name", label.Key),
                        new XAttribute("value", label.Value)));
                }
            }

            // The properties file is written only when there are labels or web settings. Each
            // label becomes a "key=value" line, followed by fixed web-setting keys.
            if ((labels != null && labels.Count > 0) || results.WebSettings != null)
            {
                StringBuilder propertiesContent = new StringBuilder();

                if (labels != null)
                {
                    foreach (var property in labels)
                    {
                        propertiesContent.AppendLine(property.Key + "=" + property.Value);
                    }
                }

                if (results.WebSettings != null)
                {
                    propertiesContent.AppendLine("BaseURL=" + results.WebSettings.BaseURL);
                    propertiesContent.AppendLine(string.Format("Browser={0}", results.WebSettings.Browser));
                    propertiesContent.AppendLine("Arguments=" + results.WebSettings.Arguments);
                    propertiesContent.AppendLine(string.Format("ScreenshotSaveMode={0}", results.WebSettings.ScreenshotMode));
                    propertiesContent.AppendLine(string.Format("HTMLSaveMode={0}", results.WebSettings.HtmlMode));
                    propertiesContent.AppendLine("FileUploadBaseDir=" + results.WebSettings.FileUploadBasePath);
                }

                File.WriteAllText(Path.Combine(outputFolderPath, "environment.properties"), propertiesContent.ToString());
            }

            List<string> createdReports = new List<string>();
            foreach (var suiteResult in results.SuiteResults)
            {
                XDocument suiteDocument = new XDocument
                {
                    Declaration = new XDeclaration("1.0", "utf-8", "no")
                };

                // Every suite receives the execution start as its base time. It is passed by
                // value, so changes GetSuiteNode makes to it do not carry over to the next suite.
                XElement testSuite = GetSuiteNode(suiteResult, outputFolderPath, GetEpochTime(results.Start));
                if (labelsXElement != null)
                {
                    testSuite.Add(labelsXElement);
                }

                suiteDocument.Add(testSuite);

                // The random GUID name fits the "*-testsuite.xml" pattern, so the next run's
                // cleanup removes it.
                string filePath = Path.Combine(outputFolderPath, string.Format("{0}-testsuite.xml", Guid.NewGuid()));
                // UTF8Encoding(false) writes no byte-order mark, matching the utf-8 declaration.
                using (XmlTextWriter writer = new XmlTextWriter(filePath, new UTF8Encoding(false)))
                {
                    writer.Formatting = Formatting.Indented;
                    writer.Indentation = 4;

                    suiteDocument.Save(writer);
                }

                createdReports.Add(filePath);
            }

            return createdReports;
        }

        /// <summary>
        /// Returns null for a null suite. dateBase is the timestamp given to skipped entries; for a
        /// non-skipped suite it is replaced by the suite's end time, so skipped tests inside it are
        /// stamped at that end.
        /// </summary>
        private static XElement GetSuiteNode(SuiteResult suiteResult, string outputFolderPath, long dateBase)
        {
            XElement xtestSuite = null;

            if (suiteResult != null)
            {
                xtestSuite = new XElement(ns2 + "test-suite",
                    new XAttribute(XNamespace.Xmlns + "ns2", ns2));

                xtestSuite.Add(new XElement("name", suiteResult.Name));
                xtestSuite.Add(new XElement("title", suiteResult.Name)); // Used in latest Allure 2 and Reqpack.

                // A skipped suite gets a zero-length span at dateBase instead of its own times.
                if (suiteResult.Result != ResultType.SKIPPED)
                {
                    xtestSuite.Add(new XAttribute("start", GetEpochTime(suiteResult.Start)));
                    xtestSuite.Add(new XAttribute("stop", GetEpochTime(suiteResult.End)));
                    dateBase = GetEpochTime(suiteResult.End);
                }
                else
                {
                    xtestSuite.Add(new XAttribute("start", dateBase)); // Restart with previous test.
                    xtestSuite.Add(new XAttribute("stop", dateBase));
                }

                XElement xtestCases = new XElement("test-cases");

                foreach (var testResult in suiteResult.Tests)
                {
                    XElement xtestCase = new XElement("test-case");

                    xtestCase.Add(new XElement("name", testResult.Name));
                    xtestCase.Add(new XElement("title", testResult.Name)); // Used in latest Allure 2 and Reqpack.

                    // Status mapping: EXCEPTION becomes failed with the error message and stack
                    // trace, SKIPPED becomes skipped, and any other result is failed only when
                    // failed assertions plus failed commands exceed zero. Example: 0 assertions
                    // and 2 commands failed gives "failed".
                    if (testResult.Result == ResultType.EXCEPTION)
                    {
                        xtestCase.Add(new XAttribute("status", "failed"));
                        XElement xfailure = new XElement("failure");
                        xfailure.Add(new XElement("message", testResult.ErrorMsg));
                        xfailure.Add(new XElement("stack-trace", testResult.ErrorStack));
                        xtestCase.Add(xfailure);
                    }
                    else if (testResult.Result == ResultType.SKIPPED)
                    {
                        xtestCase.Add(new XAttribute("status", "skipped"));
                    }
                    else
                    {
                        xtestCase.Add(new XAttribute("status",
                            (testResult.AssertionsFailed + testResult.CommandsFailed > 0) ? "failed" : "passed"));
                    }

                    // Non-skipped tests use their own times, and their steps are laid out starting
                    // at the test's start.
                    if (testResult.Result != ResultType.SKIPPED)
                    {
                        long testStart = GetEpochTime(testResult.Start);
                        xtestCase.Add(new XAttribute("start", testStart));
                        xtestCase.Add(new XAttribute("stop", GetEpochTime(testResult.End)));

                        // Browser parameters are added only for web tests whose items include at
                        // least one Command, since that is when IterateSteps returns true.
                        if (IterateSteps(testResult.Items, ref xtestCase, testStart, outputFolderPath))
                        {
                            // Is Web test and there is parsed Steps.
                            if (testResult is WebTestResult webTest)
                            {
                                XElement xtestParams = new XElement("parameters");

                                XElement browserParameter = new XElement("parameter");
                                browserParameter.Add(new XAttribute("name", "Browser"));
                                browserParameter.Add(new XAttribute("value", webTest.Browser));
                                browserParameter.Add(new XAttribute("kind", "argument"));
                                xtestParams.Add(browserParameter);

                                XElement browserVersionParameter = new XElement("parameter");
                                browserVersionParameter.Add(new XAttribute("name", "BrowserVersion"));
                                browserVersionParameter.Add(new XAttribute("value", webTest.BrowserVersion));
                                browserVersionParameter.Add(new XAttribute("kind", "argument"));
                                xtestParams.Add(browserVersionParameter);

                                xtestCase.Add(xtestParams);
                            }
                        }
                    }
                    else
                    {
                        xtestCase.Add(new XAttribute("start", dateBase)); // Restart with previous test.
                        xtestCase.Add(new XAttribute("stop", dateBase));
                    }

                    xtestCases.Add(xtestCase);
                }

                xtestSuite.Add(xtestCases);
            }

            return xtestSuite;
        }

        /// <summary>
        /// DateTimeOffset uses the DateTime's Kind: Utc values are taken as UTC, while Local and
        /// Unspecified are taken as local time. The result is milliseconds since the Unix epoch.
        /// </summary>
        private static long GetEpochTime(DateTime dateTime)
        {
            return new DateTimeOffset(dateTime).ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Returns false without adding anything when items is null. Otherwise it always adds a
        /// steps element, even an empty one, and returns true only if at least one item is a
        /// Command.
        /// </summary>
        private static bool IterateSteps(List<Item> items, ref XElement testCaseElement,
                                        long baseTime, string outputFolderPath)
        {
            if (items == null)
            {
                return false;
            }

            bool parsed = false;
            XElement steps = new XElement("steps");

            foreach (var item in items)
            {
                XElement step = new XElement("step");
                // A command's detail or obtained value appears in the title only when the item is
                // also a Step; other items use their plain Name.
                Command command = item as Command;
                if (item is Step stepItem)
                {
                    // Error and exception commands show their detail, e.g. "Click(Login)" with
                    // detail "not found" gives "Click(Login) => not found". Otherwise a non-empty
                    // obtained value is quoted, e.g. "GetText(Label): 'Hello'".
                    if (command != null && (
                        command.Result == ResultType.ERROR || command.Result == ResultType.EXCEPTION)
                    )
                    {
                        // Record the error as step name.
                        step.Add(new XElement("title", stepItem.NameAndParams + " => " + command.Detail));
                        step.Add(new XElement("name", stepItem.NameAndParams + " => " + command.Detail));
                    }
                    else if (command != null && !string.IsNullOrEmpty(command.Obtained))
                    {
                        // Grab step that is not default and contains value.
                        step.Add(new XElement("title", 
                            stepItem.NameAndParams + ": '" + command.Obtained  + "'"));
                        step.Add(new XElement("name",
                            stepItem.NameAndParams + ": '" + command.Obtained + "'"));
                    }
                    else
                    {
                        step.Add(new XElement("title", stepItem.NameAndParams));
                        step.Add(new XElement("name", stepItem.NameAndParams));
                    }
                }
                else
                {
                    step.Add(new XElement("title", item.Name));
                    step.Add(new XElement("name", item.Name));
                }

                // Steps are placed back to back: each starts where the previous one stopped, and
                // only Commands move the clock, adding command.Time straight to the millisecond
                // timestamp. Example: base 1000 with commands of 200 and 300 gives 1000–1200 and
                // 1200–1500; a non-command item in between gets a zero-length span.
                step.Add(new XAttribute("start", baseTime));

                if (command != null)
                {
                    parsed = true;
                    baseTime += command.Time;
                }
                step.Add(new XAttribute("stop", baseTime));

                // Results outside these four cases, such as SKIPPED, leave the step without a
                // status attribute.
                switch (item.Result)
                {
                    case ResultType.OK:
                        step.Add(new XAttribute("status", "passed"));
                        break;
                    case ResultType.WARNING:
                        step.Add(new XAttribute("status", "passed"));
                        break;
                    case ResultType.ERROR:
                        step.Add(new XAttribute("status", "failed"));
                        break;
                    case ResultType.EXCEPTION:
                        step.Add(new XAttribute("status", "broken"));
                        break;
                }

                if (command != null)
                {
                    if (command.HasScreenshot || command.HasHtml)
                    {
                        XElement attachments = new XElement("attachments");

                        if (command.HasScreenshot)
                        {
                            // The extension is taken from the screenshot path without its dot,
                            // e.g. "shot.png" gives "png" and a type of "image/png".
                            string extension = Path.GetExtension(command.Screenshot).Replace(".", string.Empty);
                            attachments.Add(CreateAttachmentElement("Screenshot", command.Screenshot, extension, true, outputFolderPath));
                        }

                        if (command.HasHtml)
                        {
                            attachments.Add(CreateAttachmentElement("HTML", command.Html, "html", false, outputFolderPath));
                        }

                        step.Add(attachments);
                    }
                }

                steps.Add(step);
            }

            testCaseElement.Add(steps);

            return parsed;
        }

        /// <summary>
        /// The copy is named from a GUID that FileReaderUtils.GetGuidFromFileContent returns for
        /// the file, plus "-attachment." and the extension, and any existing file with that name is
        /// overwritten. On any exception the error is printed and an attachment element with no
        /// attributes is returned, which the caller still adds.
        /// </summary>
        private static XElement CreateAttachmentElement(string name, string attachmentPath, string extension, bool isImage, string outputPath)
        {
            var attachment = new XElement("attachment");

            try
            {
                string attachFileName = FileReaderUtils.GetGuidFromFileContent(attachmentPath) + "-attachment." + extension;
                string attachFilePath = Path.Combine(outputPath, attachFileName);
                File.Copy(attachmentPath, attachFilePath, true);

                attachment.Add(new XAttribute("source", attachFileName));
                attachment.Add(new XAttribute("title", name));
                if (isImage)
                {
                    attachment.Add(new XAttribute("type", "image/" + extension));
                }
                else
                {
                    // Non-image attachments carry the bare extension as their type, which is
                    // "html" for the HTML capture.
                    attachment.Add(new XAttribute("type", extension));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error creating attachment element: {ex.Message}");
            }

            return attachment;
        }
    }
}
