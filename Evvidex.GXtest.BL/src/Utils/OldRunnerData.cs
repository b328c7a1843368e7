/*
 * Holds execution data in the older runner format: unit and UI test names, UI settings and a
 * results file path. It is read from a JSON file and converted into a RunnerExecData. LoadFromFile
 * fills in absent sections so later code can iterate the lists and read the settings without null
 * checks, and settings missing from the file fall back to model properties. The private origin
 * flag is set by LoadFromFile after a successful read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Utils;
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;

namespace Evvidex.GXtest.BL.Utils
{
    public class OldRunnerData
    {
        public Unit Unit { get; set; }
        public UI UI { get; set; }
        public string XmlResultsFile { get; set; }
        private bool FromFile { get; set; }

        /// <summary>
        /// The given lists are used as passed; null lists stay null here, unlike the parameterless
        /// constructor, which creates empty ones.
        /// </summary>
        public OldRunnerData(List<string> unitTests, List<string> uiTests)
        {
            Unit = new Unit { Tests = unitTests };
            UI = new UI { Tests = uiTests, Settings = new Settings() };
        }

        public OldRunnerData()
        {
            Unit = new Unit { Tests = new List<string>() };
            UI = new UI { Settings = new Settings(), Tests = new List<string>() };
        }

        /// <summary>
        /// Unknown test types throw; adding relies on the target list being non-null.
        /// </summary>
        public void AddTest(TestType testType, string testName)
        {
            switch (testType)
            {
                case TestType.Unit:
                    this.Unit.Tests.Add(testName);
                    break;
                case TestType.UI:
                    this.UI.Tests.Add(testName);
                    break;
                default:
                    throw new Exception(UntranslatedMsgs.InvalidTestTypeOnSetUp);
            }
        }

        internal void SetFromFile(bool value)
        {
            FromFile = value;
        }

        internal bool GetFromFile()
        {
            return FromFile;
        }

        /// <summary>
        /// Empty or unreadable content returns a default instance whose origin flag stays false,
        /// because the early return skips SetFromFile.
        /// </summary>
        public static OldRunnerData LoadFromFile(string executionDataFileName, KBModel designModel)
        {
            OldRunnerData ret = new OldRunnerData();
            string contentFromFile = FileReaderUtils.GetContentFromFile(executionDataFileName);
            if (string.IsNullOrEmpty(contentFromFile))
                return ret;
            // The text is encoded as UTF-16 into a memory stream, which is what the JSON
            // serializer reads from.
            using (var ms = new MemoryStream(Encoding.Unicode.GetBytes(contentFromFile)))
            {
                ret = (OldRunnerData)new DataContractJsonSerializer(typeof(OldRunnerData)).ReadObject(ms);
                ret.UI = ret.UI ?? new UI() ;
                if (ret.UI.Tests == null)
                {
                    ret.UI.Tests = new List<string>();
                }
                ret.Unit = ret.Unit ?? new Unit();
                if (ret.Unit.Tests == null)
                {
                    ret.Unit.Tests = new List<string>();
                }
                ret.UI.Settings = ret.UI.Settings ?? new Settings();
                // Key presence is checked on the lowercased raw text, so a key in any letter case
                // counts as present. Screenshot and HTML modes fall back to target-model
                // properties, while the browser comes from the design model.
                if (!contentFromFile.ToLower().Contains("\"screenshotmode\":"))
                {
                    ret.UI.Settings.ScreenshotMode = (CommandsSaveMode)designModel.Environment.TargetModel.GetPropertyValue(Constants.ScreenshotMode);
                }
                if (!contentFromFile.ToLower().Contains("\"htmlmode\":"))
                {
                    ret.UI.Settings.HtmlMode = (CommandsSaveMode)designModel.Environment.TargetModel.GetPropertyValue(Constants.HtmlMode);
                }
                if (!contentFromFile.ToLower().Contains("\"browser\":"))
                {
                    ret.UI.Settings.Browser = (Common.Misc.Enums.Browser)designModel.GetPropertyValue(Constants.DefaultBrowserPropName);
                }
            }

            ret.SetFromFile(true);
            return ret;
        }
        
        /// <summary>
        /// Copies the internal results path and web settings, puts the target results file in the
        /// knowledge base directory, and adds unit tests before UI tests in list order. Relies on
        /// UI.Settings being non-null, which both constructors and LoadFromFile set up.
        /// </summary>
        public RunnerExecData ToNewRunnerExecData(string kbLocation, bool fromFile)
        {
            var newExecData = new RunnerExecData
            {
                InternalResultsFile = XmlResultsFile,
                WebSettings = UI.Settings.ToWebSettings(),
                TargetResultsFile = Path.Combine(kbLocation, ConfigSettings.TestResultFileName)
            };
            foreach (var unitTest in Unit.Tests)
            {
                newExecData.Tests.Add(new Tests.Test(unitTest, TestType.Unit));
            }
            foreach (var uiTest in UI.Tests)
            {
                newExecData.Tests.Add(new Tests.Test(uiTest, TestType.UI));
            }
            newExecData.SetFromFile(fromFile);
            return newExecData;
        }
        
    }

    public class Unit
    {
        public List<string> Tests { get; set; }
    }
}
