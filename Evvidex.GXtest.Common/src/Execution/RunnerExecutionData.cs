using System.Collections.Generic;
using System.Linq;
using Evvidex.GXtest.Common.Misc;
using Enums = Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.Common.Execution
{
    public class RunnerExecutionData
    {
        private bool targetResultsFileIsFixed = false;

        public string TargetResultsFile { get; set; } = string.Empty;

        public string InternalResultsFile { get; set; } = string.Empty;

        public string DriversFolder { get; set; } = string.Empty;

        public string KBNamespace { get; set; } = string.Empty;

        public RestSettings RestSettings { get; set; } = new RestSettings();

        public WebSettings WebSettings { get; set; } = new WebSettings();

        public List<Suite> Suites { get; set; } = new List<Suite>();

        public List<Test> Tests { get; set; } = new List<Test>();

        public RunnerExecutionData()
        {
        }

        /// <summary>
        /// Tells if there's any REST test to be executed 
        /// </summary>
        /// <returns></returns>
        public bool AnyRestTest()
        {
            var anyRestTest = Tests.Any(test => test.TestType == Enums.TestType.Rest);

            if (anyRestTest)
            {
                return true;
            }

            // If it is a suite, go through the whole structure till find any REST test
            if (Suites?.Count > 0)
            {
                foreach (var suite in Suites)
                {
                    var anyIterationOrSuiteRestTest = suite.Tests.Any(test => test.TestType == Enums.TestType.Rest);

                    if (anyIterationOrSuiteRestTest)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tells if there's any WEB test to be executed
        /// </summary>
        /// <returns></returns>
        public bool AnyWebTest()
        {
            var anyWebTest = Tests.Any(test => test.TestType == Enums.TestType.Web);

            if (anyWebTest)
            {
                return true;
            }

            // If it is a suite, go through the whole structure till find any WEB test
            if (Suites?.Count > 0)
            {
                foreach (var suite in Suites)
                {
                    var anyIterationOrSuiteWebTest = suite.Tests.Any(test => test.TestType == Enums.TestType.Web);

                    if (anyIterationOrSuiteWebTest)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void SetTargetResultsFileAsFixed(bool value)
        {
            targetResultsFileIsFixed = value;
        }

        public bool IsTargetResultsFileFixed()
        {
            return targetResultsFileIsFixed;
        }

        /// <summary>
        /// Returns true if any test has a MockFile assigned
        /// </summary>
        /// <returns></returns>
        public bool AnyMockedTest()
        {
            var anyMockedTest = Tests.Any(test => !string.IsNullOrEmpty(test.MockFile));

            if (anyMockedTest)
            {
                return true;
            }

            // If it is a suite, go through the whole structure till find any mocked test
            if (Suites?.Count > 0)
            {
                foreach (var suite in Suites)
                {
                    var anyIterationOrSuiteMockedTest = suite.Tests.Any(test => !string.IsNullOrEmpty(test.MockFile));

                    if (anyIterationOrSuiteMockedTest)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    public class Suite
    {
        public Suite()
        {
        }

        public bool ContinueOnError { get; set; } = true;

        public string Name { get; set; }

        public List<Test> Tests { get; set; } = new List<Test>();

        public uint RetriesOnError { get; set; }

        public string SetUpObjectName { get; set; }

        public string TearDownObjectName { get; set; }

        public void AddTest(Test test)
        {
            if (Tests == null)
            {
                Tests = new List<Test>();
            }

            Tests.Add(test);
        }
    }
}
