/*
 * Describes one test by name, type, iteration count and error handling, and is serialized as a
 * data contract.
 */
using System.Runtime.Serialization;
using Evvidex.GXtest.Common.Misc;

namespace Evvidex.GXtest.Common.Tests
{
    [DataContract]
    public class Test
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public uint Iterations { get; set; } = 1;
        [DataMember]
        public bool ContinueOnError { get; set; } = true;
        [DataMember]
        public uint RetriesOnError { get; set; } = 0;
        /// <summary>
        /// Not a data member itself; it is written and read as its enum name through
        /// TestTypeString.
        /// </summary>
        public Enums.TestType TestType { get; set; }

        [DataMember(Name = "TestType")]
        private string TestTypeString
        {
            get
            {
                return System.Enum.GetName(typeof(Enums.TestType), TestType);
            }
            set
            {
                // Enum.Parse with these arguments is case-sensitive and throws on a name that
                // TestType does not define, so an unknown type string fails deserialization.
                TestType = (Enums.TestType)System.Enum.Parse(typeof(Enums.TestType), value);
            }
        }

        public Test(string name, bool continueOnError, uint iterations, Enums.TestType testType, uint retries)
        {
            this.Name = name;
            this.ContinueOnError = continueOnError;
            this.Iterations = iterations;
            this.TestType = testType;
            this.RetriesOnError = retries;
        }

        /// <summary>
        /// Iterations stays 1, ContinueOnError stays true and RetriesOnError stays 0, as set by the
        /// property initializers.
        /// </summary>
        public Test(string name, Enums.TestType testType)
        {
            Name = name;
            TestType = testType;
        }

        public Test() { }
    }
}
