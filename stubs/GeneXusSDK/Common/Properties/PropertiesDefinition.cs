// Stand-in for a set of property definitions of the GeneXus SDK (Artech.Common.Properties), registered under a key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Artech.Common.Properties
{
    public class PropertiesDefinition : IEnumerable<PropDefinition>
    {
        private readonly List<PropDefinition> definitions = new List<PropDefinition>();

        public PropertiesDefinition(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public void Add(PropDefinition definition)
        {
            definitions.RemoveAll(d => string.Equals(d.Name, definition.Name, StringComparison.OrdinalIgnoreCase));
            definitions.Add(definition);
        }

        public PropDefinition AddDefinition(string name, Type type, object defaultValue, params Attribute[] attributes)
        {
            PropDefinition definition = new PropDefinition(name, type) { DefaultValue = defaultValue, Attributes = attributes ?? new Attribute[0] };
            Add(definition);
            return definition;
        }

        public PropDefinition GetPropDefinition(string name)
        {
            return definitions.LastOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<PropDefinition> GetEnumerator() => definitions.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
