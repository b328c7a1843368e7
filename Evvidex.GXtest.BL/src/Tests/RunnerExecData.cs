/*
 * Holds the runner's inputs: the results file paths, the web settings, the suites and a list of
 * tests. It also carries two flags, one saying whether the data came from a file and one saying
 * whether the target results file is fixed. Constructors fill the tests from a ready-made list,
 * from separate unit and web name lists, or from a TestsSelection whose suite names are resolved
 * against a model.
 */
using System;
using System.Collections.Generic;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Results;
using static Evvidex.GXtest.Common.Misc.Enums;
using Artech.Architecture.Common.Objects;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Utils;

namespace Evvidex.GXtest.BL.Tests
{
    public class RunnerExecData
    {
        /// <summary>
        /// Both results paths start as empty strings, not null.
        /// </summary>
        public string TargetResultsFile { get; set; } = "";

        public string InternalResultsFile { get; set; } = "";

        public WebSettings WebSettings { get; set; } = new WebSettings();

        public List<Suite> Suites { get; set; } = new List<Suite>();

        public List<Test> Tests { get; set; } = new List<Test>();

        /// <summary>
        /// If true, we load from file and we don't change path files
        /// </summary>
        private bool FromFile { get; set; }

        /// <summary>
        /// Only SetTargetResultsFileAsFixed changes this flag, and IsTargetResultsFileFixed reads
        /// it.
        /// </summary>
        private bool TargetResultsFileIsFixed = false;

        public RunnerExecData(List<Test> tests)
        {
            // The list is stored as given, not copied.
            this.Tests = tests;
        }

        public RunnerExecData(List<string> unitTests, List<string> webTests)
        {
            // Unit tests are added first and web tests after them. A null list throws.
            unitTests.ForEach((u) => this.Tests.Add(new Test(u, TestType.UNIT)));
            webTests.ForEach((u) => this.Tests.Add(new Test(u, TestType.WEB)));
        }

        public RunnerExecData()
        {
        }

        /// <summary>
        /// Tests is the selection's own list instance. Any suite that TestSuite.Get does not find
        /// (a null result) is skipped without a message.
        /// </summary>
        public RunnerExecData(KBModel model, TestsSelection selection)
        {
            this.Tests = selection.RunnerTests;
            foreach (var suite in selection.Suites)
            {
                TestSuite testSuite = TestSuite.Get(model, suite);
                if (testSuite != null)
                {
                    var newSuite = new Suite(testSuite);
                    Suites.Add(newSuite);
                }
            }
        }

        /// <summary>
        /// Only UNIT and WEB are accepted; any other type throws. The test's own TestType is not
        /// checked against testType.
        /// </summary>
        public void AddTest(TestType testType, Test test)
        {
            switch (testType)
            {
                case TestType.UNIT:
                case TestType.WEB:
                    this.Tests.Add(test);
                    break;
                default:
                    throw new Exception(UntranslatedMsgs.InvalidTestTypeOnSetUp);
            }
        }

        public void AddTest(TestType testType, string testName)
        {
            // The new Test gets the same type as the argument, so the two always agree on this
            // path.
            this.AddTest(testType, new Test(testName, testType));
        }

        internal void SetFromFile(bool value)
        {
            this.FromFile = value;
        }

        internal bool GetFromFile()
        {
            return FromFile;
        }

        public void SetTargetResultsFileAsFixed(bool value)
        {
            TargetResultsFileIsFixed = value;
        }

        /// <summary>
        /// If the target file has been fixed, we don't change it anymore
        /// </summary>
        internal bool IsTargetResultsFileFixed()
        {
            return TargetResultsFileIsFixed;
        }
    }
}
