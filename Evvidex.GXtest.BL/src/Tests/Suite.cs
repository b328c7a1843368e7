/*
 * Describes a test suite as a serializable object that is either built from a test suite object in
 * the KB or created empty and filled through AddTest. Its tests are kept as Test items in the
 * suite's step order. The data member names fix the keys used when it is serialized.
 */
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvidex.GXtest.BL.Tests
{
    [DataContract]
    public class Suite
    {
        [DataMember(Name = "Name")]
        public string Name { get; set; }
        [DataMember(Name = "RetriesOnError")]
        public uint RetriesOnError { get; set; }
        /// <summary>
        /// Defaults to true until the suite object or a caller sets it.
        /// </summary>
        [DataMember(Name = "ContinueOnError")]
        public bool ContinueOnError { get; set; } = true;
        [DataMember(Name = "SetUpObjectName")]
        public string SetUpObjectName { get; set; }
        [DataMember(Name = "TearDownObjectName")]
        public string TearDownObjectName { get; set; }
        [DataMember(Name = "Tests")]
        public List<Test> Tests { get; set; } = new List<Test>();


        /// <summary>
        /// Constructor from GXObject
        /// </summary>
        /// <param name="suiteObject"></param>
        public Suite(GXObjects.TestSuite suiteObject)
        {
            Name = suiteObject.QualifiedNameString;
            ContinueOnError = suiteObject.ContinueOnError;
            RetriesOnError = suiteObject.RetriesOnError;
            // A missing setup or teardown object becomes an empty string, not null.
            SetUpObjectName = suiteObject.SetupObject?.GetFullQualifiedName(suiteObject.Model) ?? "";
            TearDownObjectName = suiteObject.TeardownObject?.GetFullQualifiedName(suiteObject.Model) ?? "";
            // Each step becomes one Test with its own continue-on-error, iterations and retries,
            // in step order; the test type comes from the object the step references.
            if (suiteObject.Definition.Steps != null && suiteObject.Definition.Steps.Count > 0)
            {
                foreach (GXObjects.TestSuiteStep test in suiteObject.Definition.Steps)
                {
                    TestType testType = Package.TestObjectsHelper.GetTestType(test.Test);
                    Tests.Add(new Test(test.Test.QualifiedNameString, test.ContinueOnError, test.Iterations, testType, test.RetriesOnError));
                }
            }
        }

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public Suite()
        {
        }

        /// <summary>
        /// Add a test at the end of the Suite
        /// </summary>
        /// <param name="test"></param>
        public void AddTest(Test test)
        {
            // Tests has a public setter and can be null, so the list is created on demand before
            // adding.
            if (Tests == null)
                Tests = new List<Test>();
            Tests.Add(test);
        }

    }
}
