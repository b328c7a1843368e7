/*
 * Holds what one run needs: the tests to execute, either as a flat Tests list or grouped inside
 * Suites, plus result file paths, the drivers folder, the namespace and web settings. The
 * constructors fill Tests from ready Test objects or from lists of unit and web test names, and
 * AddTest accepts only Unit and Web tests. AnyWebTest searches both the flat list and every suite.
 * Two private flags, whether the data came from a file and whether the target results file is
 * fixed, are written and read only through their paired set and get methods.
 */
using Evvidex.GXtest.Common.Results;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvidex.GXtest.Common.Tests
{
    public class ExecutionData
    {
        private bool targetResultsFileIsFixed = false;
        public string TargetResultsFile { get; set; } = string.Empty;
        public string InternalResultsFile { get; set; } = string.Empty;
        public string DriversFolder { get; set; } = string.Empty;
        public string KBNamespace { get; set; } = string.Empty;
        public WebSettings WebSettings { get; set; } = new WebSettings();
        public List<Suite> Suites { get; set; } = new List<Suite>();
        public List<Test> Tests { get; set; } = new List<Test>();

        public ExecutionData(List<Test> tests)
        {
            // The caller's list object itself is kept, so later AddTest calls also add to that
            // same list.
            this.Tests = tests;
        }

        public ExecutionData(List<string> unitTests, List<string> webTests)
        {
            // Unit names are appended before web names, and each becomes a Test with the default
            // iteration and error settings.
            unitTests.ForEach(u => Tests.Add(new Test(u, Misc.Enums.TestType.Unit)));
            webTests.ForEach(u => Tests.Add(new Test(u, Misc.Enums.TestType.Web)));
        }

        public ExecutionData() { }

        private bool FromFile { get; set; }

        public void AddTest(Misc.Enums.TestType testType, Test test)
        {
            switch (testType)
            {
                case Misc.Enums.TestType.Unit:
                case Misc.Enums.TestType.Web:
                    Tests.Add(test);
                    break;
                // SD and any other value fall through to the throw, so only Unit and Web tests are
                // ever added here.
                case Misc.Enums.TestType.SD:
                default:
                    throw new Exception(UntranslatedMsgs.InvalidTestTypeOnSetUp);
            }
        }

        internal bool AnyWebTest()
        {
            if (this.Tests.Any(test => test.TestType == Misc.Enums.TestType.Web))
            {
                return true;
            }

            // A null Suites gives a null count, and that comparison is false, so the loop is
            // skipped.
            if (Suites?.Count > 0)
            {
                foreach (var suite in Suites)
                {
                    if (suite.Tests.Any(test => test.TestType == Misc.Enums.TestType.Web))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void AddTest(Misc.Enums.TestType testType, string testName)
        {
            // The new Test still passes the type check in the other overload, so an SD name throws
            // instead of being added.
            AddTest(testType, new Test(testName, testType));
        }
        internal void SetFromFile(bool value)
        {
            FromFile = value;
        }

        internal bool GetFromFile()
        {
            return FromFile;
        }

        public void SetTargetResultsFileAsFixed(bool value)
        {
            targetResultsFileIsFixed = value;
        }

        internal bool IsTargetResultsFileFixed()
        {
            return targetResultsFileIsFixed;
        }
    }
}
