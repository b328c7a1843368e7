/*
 * Records, for one command key, every use seen per browser as a list of "call|test" strings. The
 * Count properties are serialized alongside the lists so CommandResultsToCSV can read totals
 * directly.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Evvidex.GXtest.Tasks.NonPublic
{
    [DataContract]
    internal class EnvironmentCommands
    {
        [DataMember]
        public List<string> IE { get; set; } = new List<string>();

        [DataMember]
        public List<string> Firefox { get; set; } = new List<string>();

        [DataMember]
        public List<string> Chrome { get; set; } = new List<string>();

        [DataMember]
        public List<string> Edge { get; set; } = new List<string>();

        /// <summary>
        /// The setter is empty, so a count read from JSON is discarded and the value always equals
        /// IE.Count. The same holds for the three counts below.
        /// </summary>
        [DataMember]
        public int IECount { get { return IE.Count; } set { } }

        [DataMember]
        public int FirefoxCount { get { return Firefox.Count; } set { } }

        [DataMember]
        public int ChromeCount { get { return Chrome.Count; } set { } }

        [DataMember]
        public int EdgeCount { get { return Edge.Count; } set { } }
    }
}
