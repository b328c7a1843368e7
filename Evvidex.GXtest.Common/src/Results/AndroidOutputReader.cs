/*
 * Turns an XML report whose testsuite root holds testcase elements into a list of SDTestResult
 * objects, one per named testcase. ProcessOutput loads the document and reads the suite timestamp
 * and device property once. It then hands each testcase to ReadTestResult, which builds a Command
 * for each teststep through ReadStepNode. Start times are not read per test: each result starts
 * where the previous one ended, because a running clock is advanced by each test's elapsed
 * milliseconds.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results.Tests;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Evvidex.GXtest.Common.Results
{
    public class AndroidOutputReader : ICustomOutputReader
    {
        public List<SDTestResult> ProcessOutput(StreamReader stream)
        {
            List<SDTestResult> results = new List<SDTestResult>();

            XmlDocument xmlFile = new XmlDocument();
            xmlFile.Load(stream);
            // If the timestamp can't be used this stays at DateTime.MinValue, and every start time
            // below becomes an offset from it.
            DateTime currentDate = DateTime.MinValue;
            // The absolute path matches only when the document element is testsuite; a null result
            // makes the parse below throw into the catch.
            XmlNode xmlNode = xmlFile.DocumentElement.SelectSingleNode("/testsuite");
            try {
                // A timestamp without an offset parses with Kind Unspecified, which ToLocalTime
                // treats as UTC and shifts to the machine's zone.
                currentDate = DateTime.Parse(xmlNode?.Attributes["timestamp"].Value).ToLocalTime();
            } catch {
                // do nothing if the date is null or cannot be parsed
            }
            // Read once for the suite and copied onto every result.
            string deviceName = ReadDeviceName(xmlNode);
            foreach (XmlNode testNode in xmlFile.DocumentElement.SelectNodes("/testsuite/testcase")) {
                
                // Null for a testcase without a name attribute; such nodes are skipped and do not
                // advance the clock.
                SDTestResult tr = ReadTestResult(testNode, currentDate);
                if (tr != null) {
                    tr.DeviceName = deviceName;
                    results.Add(tr);
                    // Chains start times: with a suite start of 10:00:00.000 and tests of 1500 and
                    // 250 ms, the second test starts at 10:00:01.500 and the third at
                    // 10:00:01.750.
                    currentDate = currentDate.AddMilliseconds(tr.ElapsedTime);
                }
            }
            return results;
        }

        /// <summary>
        /// A failure child element marks the test ERROR and its text becomes the stack trace; no
        /// failure element means SUCCESS.
        /// </summary>
        SDTestResult ReadTestResult(XmlNode testNode, DateTime startTime)
        {
            string testName = (testNode.Attributes["name"]?.InnerText);
            if (testName == null) {
                return null;
            }
            // A leading "test" is dropped, so testLogin becomes Login, and a name that is exactly
            // "test" becomes empty.
            if (testName.StartsWith("test")) {
                testName = testName.Substring(4);
            }
            ResultType result = testNode["failure"] == null ? ResultType.SUCCESS : ResultType.ERROR;
            string msgStackTrace = testNode["failure"]?.InnerText;
            long duration = 0;
            string durationStr = (testNode.Attributes["time"]?.InnerText);
            // The time attribute is in seconds with a dot separator, parsed with en-US so the
            // machine culture can't change it; 1.234 becomes 1234 ms, and Convert.ToInt64 rounds
            // rather than truncates. With no time attribute the duration stays 0.
            if (durationStr != null) {
                duration = Convert.ToInt64(double.Parse(durationStr, CultureInfo.CreateSpecificCulture("en-US").NumberFormat) * 1000);
            }

            List<Item> items = new List<Item>();
            // Relative path, so only steps under this testcase's own teststeps element are read.
            foreach (XmlNode stepNode in testNode.SelectNodes("teststeps/teststep")) {
                Command command = ReadStepNode(stepNode);
                if (command != null) {
                    items.Add(command);
                }
            }

            // ErrorMsg is the first line of a multi-line failure text; single-line failure text
            // gives an empty ErrorMsg while ErrorStack still holds it.
            return new SDTestResult {
                Name = testName,
                Result = result,
                Start = startTime,
                ElapsedTime = duration,
                End = startTime.AddMilliseconds(duration),
                ErrorMsg = !string.IsNullOrEmpty(msgStackTrace) && msgStackTrace.Contains("\n") ? msgStackTrace.Split('\n')[0] : string.Empty,
                ErrorStack = msgStackTrace,                
                Items = items
            };
        }

        /// <summary>
        /// The success and time attributes must be present and well formed, since bool.Parse and
        /// double.Parse throw on null or bad text and the exception propagates out of
        /// ProcessOutput.
        /// </summary>
        Command ReadStepNode(XmlNode stepNode) {
            if (stepNode == null) { return null; }

            Command c = new Command() {
                Name = stepNode.Attributes["name"]?.InnerText,
                Result = bool.Parse(stepNode.Attributes["success"]?.InnerText) ? ResultType.SUCCESS : ResultType.ERROR,
                Time = Convert.ToInt32(double.Parse(stepNode.Attributes["time"]?.InnerText, CultureInfo.CreateSpecificCulture("en-US").NumberFormat) * 1000),
                Screenshot = stepNode.Attributes["screenshot"]?.InnerText
            };
            List<string> parameters = new List<string>();
            foreach (XmlNode item in stepNode.SelectNodes("parameter")) {
                parameters.Add(item.InnerText);
            }
            // Builds the display form: a step named tap with parameters a and b gives tap(a, b),
            // and one with no parameters gives tap().
            c.NameAndParams = c.Name + "(" + string.Join(", ", parameters) + ")";
            return c;
        }

        /// <summary>
        /// Returns the value of the first property named device, or an empty string when there is
        /// none.
        /// </summary>
        private string ReadDeviceName(XmlNode testSuiteNode) {
            foreach (XmlNode property in testSuiteNode.SelectNodes("properties/property")) {
                if (property.Attributes["name"].Value == "device") {
                    return property.Attributes["value"].Value;
                }
            }
            return string.Empty;
        }
    }
}
