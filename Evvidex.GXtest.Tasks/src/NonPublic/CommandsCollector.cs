/*
 * Holds one map per target environment (Java, .NET, .NET Core), each from a normalized command key
 * to the per-browser record of its uses. ReportCommands fills one map per run, and the whole
 * object round-trips through a JSON file with the data contract serializer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvidex.GXtest.Tasks.NonPublic
{
    [DataContract]
    internal class CommandsCollector
    {
        [DataMember]
        public Dictionary<string, EnvironmentCommands> JavaEnvironment { get; set; } = new Dictionary<string, EnvironmentCommands>();

        [DataMember]
        public Dictionary<string, EnvironmentCommands> NetEnvironment { get; set; } = new Dictionary<string, EnvironmentCommands>();

        [DataMember]
        public Dictionary<string, EnvironmentCommands> NetCoreEnvironment { get; set; } = new Dictionary<string, EnvironmentCommands>();
    }
}
