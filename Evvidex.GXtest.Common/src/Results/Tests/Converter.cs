/*
 * Turns the generic result tree read from XML into the specific result classes. The execution
 * overload converts its test and suite lists, and each suite converts its own tests. Each test is
 * dispatched on TestType to a Unit, Rest or Web result. Step conversion, called from result
 * constructors such as RestTestResult, dispatches on ItemType to Assertion or Command. Null input
 * gives null, a missing list gives an empty one, and an unknown type throws, aborting the whole
 * conversion.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results.Generic;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using System;
using System.Collections.Generic;

namespace Evvidex.GXtest.Common.Results.Tests
{
    public class Converter
    {
        public static TestResult ConvertToSpecificResult(GenericTestResult generic)
        {
            if (generic == null)
            {
                return null;
            }

            // Only these three types convert; any other TestType throws.
            switch (generic.TestType)
            {
                case TestType.Unit:
                    return new UnitTestResult(generic);
                case TestType.Rest:
                    return new RestTestResult(generic);
                case TestType.Web:
                    return new WebTestResult(generic);
                default:
                    throw new Exception("Unexpected test result to convert: " + generic.TestType.ToString());
            }
        }

        public static SuiteResult ConvertToSpecificResult(GenericSuiteResult generic)
        {
            if (generic == null)
            {
                return null;
            }

            // A null entry in TestResults becomes a null entry here, so list positions are kept.
            List<TestResult> tests = new List<TestResult>();
            if (generic.TestResults != null)
            {
                generic.TestResults.ForEach(t => tests.Add(ConvertToSpecificResult(t)));
            }            

            // Nullable Start and End fall back to DateTime.MinValue; SetUpObjectName and
            // TearDownObjectName map to differently cased properties.
            return new SuiteResult
            {
                ContinueOnError = generic.ContinueOnError,
                End = generic.End ?? DateTime.MinValue,
                ErrorMsg = generic.ErrorMsg,
                ErrorStack = generic.ErrorStack,
                Name = generic.Name,
                Result = generic.Result,
                RetriesMade = generic.RetriesMade,
                RetriesOnError = generic.RetriesOnError,
                SetupObjectName = generic.SetUpObjectName,
                Start = generic.Start ?? DateTime.MinValue,
                TeardownObjectName = generic.TearDownObjectName,
                Tests = tests
            };
        }

        /// <summary>
        /// The four assertion item types all become Assertion, whose constructor maps them further.
        /// </summary>
        internal static Item ConvertToSpecificResult(GenericStep generic)
        {
            if (generic == null)
            {
                return null;
            }

            switch (generic.Type)
            {
                case ItemType.Bool:
                case ItemType.Numeric:
                case ItemType.String:
                case ItemType.True:
                    return new Assertion(generic);
                case ItemType.Command:
                    return new Command(generic);
                default:
                    throw new Exception("Unexpected item type to convert: " + generic.Type.ToString());
            }
        }

        /// <summary>
        /// Both lists in the result are non-null though possibly empty; Start, End and the settings
        /// objects are assigned as they are.
        /// </summary>
        public static ExecutionResult ConvertToSpecificResult(GenericExecutionResult generic) {
            if (generic == null) {
                return null;
            }

            List<TestResult> tests = new List<TestResult>();
            if (generic.TestResults != null) {
                generic.TestResults.ForEach(t => tests.Add(ConvertToSpecificResult(t)));
            }

            List<SuiteResult> suites = new List<SuiteResult>();
            if (generic.SuiteResults != null)
            {
                generic.SuiteResults.ForEach(s => suites.Add(ConvertToSpecificResult(s)));
            }

            return new ExecutionResult
            {
                End = generic.End,
                Name = generic.Name,
                Start = generic.Start,
                WebSettings = generic.WebSettings,
                RestSettings = generic.RestSettings,
                TestResults = tests,
                SuiteResults = suites
            };
        }
    }
}
