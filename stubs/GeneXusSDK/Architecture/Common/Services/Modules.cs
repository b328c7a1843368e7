// Stand-in for import options and module packages of the GeneXus SDK (Artech.Architecture.Common.Services).
using System.Collections.Generic;

namespace Artech.Architecture.Common.Services
{
    public class ImportOptions
    {
        public static ImportOptions Default => new ImportOptions();

        /// <summary>Whether imported objects replace existing objects of the same kind and name.</summary>
        public bool Overwrite { get; set; } = true;

        /// <summary>Marks the imported objects read-only (as the objects of an installed module are).</summary>
        public bool ReadOnly { get; set; }

        /// <summary>The module the imported objects go to when they name none ("" or null: the root module).</summary>
        public string TargetModule { get; set; }
    }

    /// <summary>A module package found by a module server: its file, identifier, name and version.</summary>
    public class ModulePackage
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string Path { get; set; }

        public override string ToString() => $"{Name} {Version} ({ID})";
    }

    public interface IModuleManagerServer
    {
        string Name { get; }
        IEnumerable<ModulePackage> List();
    }
}
