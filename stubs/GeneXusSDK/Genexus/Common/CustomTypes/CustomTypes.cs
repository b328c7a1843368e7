// Stand-in for the custom property types of the GeneXus SDK (Artech.Genexus.Common.CustomTypes).
using System;
using System.Collections.Generic;
using Artech.Architecture.Common.Objects;
using Artech.Udm.Framework;

namespace Artech.Genexus.Common.CustomTypes
{
    /// <summary>A composite data type given by a KB object (an SDT, an external object, a business component).</summary>
    public class AttCustomType
    {
        private AttCustomType(EntityKey objectKey, eDBType type, string objectName, string moduleName)
        {
            ObjectKey = objectKey;
            Type = type;
            ObjectName = objectName;
            ModuleName = moduleName ?? string.Empty;
        }

        public EntityKey ObjectKey { get; }
        public eDBType Type { get; }
        public string ObjectName { get; }
        public string ModuleName { get; }

        /// <summary>The object's qualified name ("Module.Name").</summary>
        public string Name => ModuleName.Length == 0 ? ObjectName : ModuleName + "." + ObjectName;

        /// <summary>The type as a variable's DataTypeString writes it ("Name" or "Name, Module").</summary>
        public string DataTypeString => ModuleName.Length == 0 ? ObjectName : ObjectName + ", " + ModuleName;

        public static AttCustomType CreateFromObject(KBObject obj, eDBType type)
        {
            return new AttCustomType(obj.Key, type, obj.Name, obj.Module?.QualifiedNameString);
        }

        public override bool Equals(object obj) => obj is AttCustomType other && other.ObjectKey == ObjectKey && other.Type == Type;
        public override int GetHashCode() => ObjectKey?.GetHashCode() ?? 0;
        public override string ToString() => Name;
    }

    public class EnumValue
    {
        public EnumValue(string name, string value, string description = null)
        {
            Name = name;
            Value = value;
            Description = description ?? name;
        }

        public string Name { get; }
        public string Value { get; }
        public string Description { get; }
    }

    /// <summary>The values of an enumerated domain.</summary>
    public class EnumValues
    {
        public List<EnumValue> Values { get; } = new List<EnumValue>();
    }

    /// <summary>A directory, relative to the generator's folder.</summary>
    public class DirectoryType
    {
        public DirectoryType(string location)
        {
            Location = location;
        }

        public string Location { get; }
        public override string ToString() => Location;
    }

    /// <summary>Rule definitions: the access of a parm rule's parameters.</summary>
    public class RuleDefinition
    {
        public enum ParameterAccess
        {
            PARM_IN,
            PARM_OUT,
            PARM_INOUT
        }
    }

    /// <summary>The SDT a data provider outputs.</summary>
    public class DataProviderOutputReference : KBObjectReference
    {
        public DataProviderOutputReference(KBObject sdt) : base(sdt) { }
    }

    /// <summary>The web component a form's web component control shows.</summary>
    public class WebComponentReference : KBObjectReference
    {
        public WebComponentReference(KBObject webComponent) : base(webComponent) { }
    }

    /// <summary>The theme classes of a grid column.</summary>
    public class GridColumnClassThemeStyle : List<KBObjectReference>
    {
    }
}
