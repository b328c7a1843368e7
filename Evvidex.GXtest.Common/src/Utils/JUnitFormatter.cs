using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.Common.Misc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Evvidex.GXtest.Common.Utils
{
    public class JUnitFormatter
    {
        public JUnitFormatter()
        { }

        public static void ConvertXml(List<TestResult> testsListResults, string outputPath)
        {
            XDocument formattedDocument = new XDocument
            {
                Declaration = new XDeclaration("1.0", "utf-8", "")
            };

            XElement rootElem = new XElement("testsuites");
            XElement testSuite = new XElement("testsuite");

            if (testsListResults != null)
            {
                int totalFailures = 0;
                double totalDuration = 0;

                foreach (var testRes in testsListResults)
                {
                    if (testRes.Result == Misc.Enums.ResultType.EXCEPTION)
                    {
                        ExceptionItem exc = new ExceptionItem
                        {
                            Message = testRes.ErrorMsg,
                            StackTrace = testRes.ErrorStack,
                            Result = Misc.Enums.ResultType.EXCEPTION
                        };
                        testRes.Items.Add(exc);
                    }

                    if (testRes.Name != null)
                    {
                        double continuousTestDuration = 0;
                        XElement testCase = new XElement("testcase");
                        testCase.Add(new XAttribute("name", testRes.Name));
                        continuousTestDuration = double.Parse(testRes.ElapsedTime.ToString()) / 1000;
                        testCase.Add(new XAttribute("time", continuousTestDuration.ToString().Replace(',', '.')));
                        totalDuration += continuousTestDuration;
                        int testCaseFailuresCant;
                        IterateTestCaseAssertions(testRes.Items, formattedDocument, ref testCase, out testCaseFailuresCant);
                        testCase.Add(new XAttribute("failures", testCaseFailuresCant));
                        totalFailures += testCaseFailuresCant;
                        testSuite.Add(testCase);
                    }
                }

                testSuite.Add(new XAttribute("name", "Tests"));
                testSuite.Add(new XAttribute("tests", testsListResults.Count));
                testSuite.Add(new XAttribute("failures", totalFailures));
                testSuite.Add(new XAttribute("time", totalDuration.ToString().Replace(',', '.')));
                rootElem.Add(testSuite);
            }

            formattedDocument.Add(rootElem);
            formattedDocument.Save(outputPath);
        }

        private static void IterateTestCaseAssertions(List<Item> testCaseAssertionsList, XDocument formattedDocument, ref XElement testCaseElement, out int failedSteps)
        {
            failedSteps = 0;

            if (testCaseAssertionsList != null)
            {
                foreach (var assertion in testCaseAssertionsList)
                {
                    if (assertion.Result == Misc.Enums.ResultType.ERROR || assertion.Result == Misc.Enums.ResultType.EXCEPTION)
                    {
                        failedSteps++;
                        string errMsg = "";
                        if (assertion is Assertion asrt)
                        {
                            string _errMsg = asrt.ErrorMsg ?? "";
                            string expected = asrt.Expected ?? "";
                            string obtained = asrt.Obtained ?? "";
                            errMsg = string.Format("ErrorMsg: {0} \nExpected: {1} \nObtained: {2}", _errMsg, expected, obtained);
                        }
                        else
                        {
                            if (assertion is Command cmd)
                            {
                                errMsg = $"Command {cmd.NameAndParams} failed. Error detail: {cmd.Detail}";
                            }
                            else
                            {
                                if (assertion is ExceptionItem exc)
                                {
                                    errMsg = $"Exception occurred: {exc.StackTrace}";
                                }
                            }
                        }

                        XElement fail = new XElement("failure");
                        fail.Add(new XAttribute("message", errMsg));
                        testCaseElement.Add(fail);
                    }
                }
            }
        }

        public static bool XMLCompare(XDocument primary, XDocument secondary)
        {
            primary = DeleteTimeInXML(primary);
            secondary = DeleteTimeInXML(secondary);
            return XNode.DeepEquals(primary, secondary);
        }

        private static XDocument DeleteTimeInXML(XDocument xml)
        {
            //Remove time elements to make comparison.
            if (xml != null)
            {
                var timedElems = xml.Descendants().Where(e => e.Attribute("time") != null);
                foreach (var elem in timedElems)
                {
                    elem.Attribute("time").Remove();
                }
            }
            return xml;
        }

    }
}
