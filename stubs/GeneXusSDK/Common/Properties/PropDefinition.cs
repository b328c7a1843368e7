// Stand-in for the property definition of the GeneXus SDK (Artech.Common.Properties).
using System;
using System.Collections.Generic;

namespace Artech.Common.Properties
{
    public class PropDefinition
    {
        private object defaultValue;

        public PropDefinition(string name, Type type)
        {
            Name = name;
            Type = type;
            DisplayName = name;
        }

        public PropDefinition(string name, Type type, string category, string description, object defaultValue)
            : this(name, type)
        {
            Category = category;
            Description = description;
            DefaultValue = defaultValue;
        }

        public string Name { get; }
        public Type Type { get; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }

        /// <summary>The default value, held in the definition's own type (an int 5 for a ushort property becomes (ushort)5).</summary>
        public object DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = PropertyManager.ConvertTo(value, Type); }
        }

        public Attribute[] Attributes { get; set; } = new Attribute[0];
        public List<IPropertyResolver> Resolvers { get; } = new List<IPropertyResolver>();
        public Dictionary<string, string> Flags { get; } = new Dictionary<string, string>();

        public void AddFlag(string name, string value)
        {
            Flags[name] = value;
        }

        public override string ToString() => $"{Name} ({Type?.Name})";
    }
}
