/*
 * Records test progress in a results file. Each call reads the whole file, parses the result
 * stored as text inside its root node, changes it and saves it back under the session key. Step
 * results are appended to the step list, and browser details overwrite the stored values. Failures
 * are logged, not thrown.
 */
using System;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Utils;

namespace Evvidex.GXtest.Webdriver
{
    internal class XMLReporter
    {
        private string gxtest4_filePath = string.Empty;
        private const string SessionKey = "gxtest4";

        internal XMLReporter(string filePathToReport)
        {
            gxtest4_filePath = filePathToReport;
        }

        internal void ReportCommandResult(GenericStep commandResult)
        {
            try
            {
                // The result is parsed from the file again on every call, so earlier steps are
                // kept only through what was saved to the file.
                GenericTestResult result = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(gxtest4_filePath).InnerText);
                result.Steps.Add(commandResult);
                XmlUtils.SaveAsSession(SessionKey, result, gxtest4_filePath);
            }
            catch (Exception e)
            {
                // Only the stack trace is logged, not the exception message.
                Logger.GetLogger().LogError("Exception reporting command result: " + e.StackTrace);
            }
        }

        internal void ReportBrowserAndVersion(string browser, string browserVersion)
        {
            try
            {
                GenericTestResult result = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(gxtest4_filePath).InnerText);
                result.Browser = browser;
                result.BrowserVersion = browserVersion;
                XmlUtils.SaveAsSession(SessionKey, result, gxtest4_filePath);
            }
            catch (Exception e)
            {
                Logger.GetLogger().LogError("Exception reporting browser: " + e.StackTrace);
            }
        }
    }
}
