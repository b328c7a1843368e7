// Stand-in for object dependencies of the GeneXus SDK (Artech.Architecture.Common.Packages, Artech.Architecture.Common.CommonLayer).
using System.Collections.Generic;

namespace Artech.Architecture.Common.Packages
{
    public class KBObjectDependency
    {
        public KBObjectDependency(string type, string id, params KeyValuePair<string, string>[] properties)
        {
            Type = type;
            Id = id;
            foreach (KeyValuePair<string, string> property in properties ?? new KeyValuePair<string, string>[0])
                Properties[property.Key] = property.Value;
        }

        public string Type { get; }
        public string Id { get; }
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    /// <summary>Resolves object references met while importing (KMW).</summary>
    public interface IReferenceResolver
    {
    }

}

namespace Artech.Architecture.Common.Services
{
    /// <summary>The IDE's services handed to a package when it is initialized.</summary>
    public interface IGxServiceProvider
    {
    }
}

namespace Artech.Architecture.Common.CommonLayer
{
    public enum DependencyType
    {
        NotBefore,
        NotAfter
    }
}
