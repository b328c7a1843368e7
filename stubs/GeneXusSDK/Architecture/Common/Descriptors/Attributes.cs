// Stand-in for the attributes that declare KB object kinds and parts in the GeneXus SDK (Artech.Architecture.Common.Descriptors).
using System;

namespace Artech.Architecture.Common.Descriptors
{
    [Flags]
    public enum ObjectTypeFlags
    {
        None = 0,
        Hidden = 1
    }

    public enum ModuleAssociation
    {
        /// <summary>The kind's objects belong to no module (their names are unique in the KB).</summary>
        None,
        Module
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class KBObjectDescriptorAttribute : Attribute
    {
        public KBObjectDescriptorAttribute(string id, string name, string description, string icon, ObjectTypeFlags flags)
        {
            Id = id;
            Name = name;
            Description = description;
            Icon = icon;
            Flags = flags;
        }

        public string Id { get; }
        public string Name { get; }
        public string Description { get; }
        public string Icon { get; }
        public ObjectTypeFlags Flags { get; }
        public ModuleAssociation ModuleAssociation { get; set; } = ModuleAssociation.Module;
    }

    /// <summary>The parts an object kind is made of; the object creates one of each (their constructor takes the object).</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class KBObjectCompositionAttribute : Attribute
    {
        public KBObjectCompositionAttribute(bool complete, params Type[] partTypes)
        {
            Complete = complete;
            PartTypes = partTypes ?? new Type[0];
        }

        public bool Complete { get; }
        public Type[] PartTypes { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class KBObjectPartDescriptorAttribute : Attribute
    {
        public KBObjectPartDescriptorAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Description { get; set; }
    }
}
