/*
 * Describes one test to run: its name, type, iteration and retry counts, error policy and an
 * optional mock file. For data-contract serialization the TestType enum travels as its name
 * through a private string property, while the enum property itself carries no DataMember.
 */
using System;
using System.Runtime.Serialization;
using Enums = Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.Common.Execution
{
    [DataContract]
    public class Test
    {
        [DataMember]
        public bool ContinueOnError { get; set; } = true;

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public uint Iterations { get; set; } = 1;

        [DataMember]
        public uint RetriesOnError { get; set; }

        public Enums.TestType TestType { get; set; }

        [DataMember]
        public string MockFile { get; set; } = string.Empty;

        [DataMember(Name = "TestType")]
        private string TestTypeString
        {
            get
            {
                return Enum.GetName(typeof(Enums.TestType), TestType);
            }
            set
            {
                // Enum.Parse here is case-sensitive and throws on a name that is not a TestType
                // member.
                TestType = (Enums.TestType)Enum.Parse(typeof(Enums.TestType), value);
            }
        }

        public Test(string name, bool continueOnError, uint iterations, Enums.TestType testType, uint retries)
        {
            Name = name;
            ContinueOnError = continueOnError;
            Iterations = iterations;
            TestType = testType;
            RetriesOnError = retries;
        }

        /// <summary>
        /// ContinueOnError stays true, Iterations stays 1 and RetriesOnError stays 0, all from
        /// their initializers.
        /// </summary>
        public Test(string name, Enums.TestType testType)
        {
            Name = name;
            TestType = testType;
        }

        public Test()
        {
        }
    }
}
