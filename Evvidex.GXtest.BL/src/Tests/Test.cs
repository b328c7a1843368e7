/*
 * Holds one test entry for a run or a suite: name, type, retry count, continue-on-error flag and
 * iteration count. The type is serialized by its enum name through a private string property, not
 * as a number.
 */
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using System;
using System.Runtime.Serialization;

namespace Evvidex.GXtest.BL.Tests
{
    [DataContract]
    public class Test
    {
        [DataMember(Name = "Name")]
        public string Name { get; set; }
        [DataMember(Name = "RetriesOnError")]
        public uint RetriesOnError { get; set; }
        /// <summary>
        /// Not a data member itself; TestTypeString carries its value when serialized.
        /// </summary>
        public TestType TestType { get; set; }
        [DataMember(Name = "TestType")]
        string TestTypeString
        {
            get
            {
                // Round-trips the enum by name; setting a name that is not a TestType member makes
                // Enum.Parse throw.
                return Enum.GetName(typeof(TestType), TestType);
            }
            set
            {
                TestType = (TestType)Enum.Parse(typeof(TestType), value);
            }
        }
        [DataMember(Name = "ContinueOnError")]
        public bool ContinueOnError { get; set; } = true;
        [DataMember(Name = "Iterations")]
        public uint Iterations { get; set; } = 1;

        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="continueOnError"></param>
        /// <param name="iterations"></param>
        /// <param name="testType"></param>
        public Test(string name, bool continueOnError, uint iterations, TestType testType, uint retries)
        {
            this.Name = name;
            this.ContinueOnError = continueOnError;
            this.Iterations = iterations;
            this.TestType = testType;
            this.RetriesOnError = retries;
        }
        /// <summary>
        /// Secondary constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="testType"></param>
        public Test(string name, TestType testType)
        {
            // Leaves the defaults in place: continue on error true, one iteration and zero
            // retries.
            this.Name = name;
            this.TestType = testType;
        }
        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public Test()
        {
        }

    }
}
