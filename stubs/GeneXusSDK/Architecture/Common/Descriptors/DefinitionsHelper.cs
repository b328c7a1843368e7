// Stand-in for the property-definition registry of the GeneXus SDK (Artech.Architecture.Common.Descriptors): what packages add per object kind.
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Common.Properties;

namespace Artech.Architecture.Common.Descriptors
{
    public static class DefinitionsHelper
    {
        private static readonly Dictionary<string, List<PropertiesDefinition>> registry = new Dictionary<string, List<PropertiesDefinition>>();

        public static string GetPropertiesDefinitionKey<T>() => GetPropertiesDefinitionKey(typeof(T));

        public static string GetPropertiesDefinitionKey(Type type) => type.FullName;

        /// <summary>Adds definitions under a key (a later definition of the same property wins).</summary>
        public static void Register(string key, PropertiesDefinition definitions)
        {
            lock (registry)
            {
                if (!registry.TryGetValue(key, out List<PropertiesDefinition> list))
                    registry[key] = list = new List<PropertiesDefinition>();
                list.Add(definitions);
            }
        }

        public static IEnumerable<PropDefinition> GetDefinitions(string key)
        {
            lock (registry)
            {
                return registry.TryGetValue(key, out List<PropertiesDefinition> list)
                    ? list.SelectMany(d => d).ToList()
                    : new List<PropDefinition>();
            }
        }
    }
}
