// Stand-in for the structure of an SDT in the GeneXus SDK (Artech.Genexus.Common.Parts.SDT): levels and items.
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Common.Helpers.Structure;
using Artech.Common.Properties;
using Artech.Genexus.Common.CustomTypes;
using Artech.Udm.Framework;
using Artech.Udm.Framework.References;

namespace Artech.Genexus.Common.Parts.SDT
{
    public interface ISDTStructureItem : IStructureItem
    {
        SDTLevel Parent { get; }
    }

    /// <summary>The structure part of an SDT: its root level.</summary>
    public class SDTStructurePart : KBObjectPart
    {
        public static readonly Guid PartType = new Guid("9b1e0c2d-3f4a-4b5c-8d6e-000000000006");
        private SDTLevel root;

        public SDTStructurePart(KBObject kbObject) : base(PartType, kbObject)
        {
            root = new SDTLevel(this, null, kbObject?.Name);
        }

        public SDTLevel Root
        {
            get
            {
                if (string.IsNullOrEmpty(root.Name))
                    root.Name = KBObject?.Name;
                return root;
            }
            set { root = value ?? new SDTLevel(this, null, KBObject?.Name); SetModeModified(Modification.Update, null); }
        }

        public bool Dirty { get; set; }

        /// <summary>The SDT object.</summary>
        public Objects.SDT SDT => KBObject as Objects.SDT;

        public override IEnumerable<EntityReference> GetPartReferences()
        {
            return Root.AllItems().OfType<SDTItem>()
                       .Select(i => (i.GetPropertyValue(TypedElement.CustomTypeProperty) as AttCustomType)?.ObjectKey ?? i.DomainBasedOn?.Key ?? i.AttributeBasedOn?.Key)
                       .Where(k => k != null).Distinct()
                       .Select(k => new EntityReference(Model, Key, k, 1, ReferenceType.Type)).ToList();
        }
    }

    /// <summary>A level of an SDT (the root or a sub-structure), possibly a collection of items named CollectionItemName.</summary>
    public class SDTLevel : PropertiesObject, ISDTStructureItem
    {
        internal SDTLevel(SDTStructurePart structure, SDTLevel parent, string name)
        {
            SDTStructure = structure;
            Parent = parent;
            Name = name;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsCollection { get; set; }
        public string CollectionItemName { get; set; } = "Item";
        public SDTLevel Parent { get; }
        public SDTStructurePart SDTStructure { get; }
        public Objects.SDT SDT => SDTStructure?.SDT;

        /// <summary>The level's direct children (items and sub-levels) in order.</summary>
        public List<ISDTStructureItem> Items { get; } = new List<ISDTStructureItem>();

        public SDTLevel AddLevel(string name, bool isCollection = false)
        {
            SDTLevel level = new SDTLevel(SDTStructure, this, name) { IsCollection = isCollection, CollectionItemName = isCollection ? name + "Item" : "Item" };
            Items.Add(level);
            return level;
        }

        public SDTItem AddItem(string name, eDBType type, int length, int decimals)
        {
            SDTItem item = new SDTItem(this, name) { Type = type, Length = length, Decimals = decimals };
            Items.Add(item);
            return item;
        }

        /// <summary>Adds an item of a type given as text ("Numeric(4.0)", "Character(20)", another SDT's name...).</summary>
        public SDTItem AddItem(string name, string dataType, bool isCollection = false)
        {
            SDTItem item = new SDTItem(this, name);
            Types.DataType.ParseInto(SDTStructure.Model, dataType, item);
            item.IsCollection = isCollection;
            Items.Add(item);
            return item;
        }

        public IEnumerable<T> GetItems<T>() where T : ISDTStructureItem => Items.OfType<T>().ToList();

        /// <summary>Every item and level under this level, depth first.</summary>
        public IEnumerable<ISDTStructureItem> AllItems()
        {
            foreach (ISDTStructureItem item in Items)
            {
                yield return item;
                if (item is SDTLevel level)
                    foreach (ISDTStructureItem inner in level.AllItems())
                        yield return inner;
            }
        }

        /// <summary>The level's type name: the SDT's name, then the level path ("Customer.Addresses").</summary>
        public string TypeName => Parent == null ? SDT?.Name ?? Name : Parent.TypeName + "." + Name;

        protected override void ExtendObjectPropertyDefinition(PropertiesDefinition props)
        {
            base.ExtendObjectPropertyDefinition(props);
            props.AddDefinition("OBJ_TYPE", typeof(string), null).Resolvers.Add(new LevelTypeResolver());
        }

        public override string ToString() => Name;

        private class LevelTypeResolver : IDefaultResolver
        {
            public string[] GetDependencies() => new string[0];

            public bool GetDefaultValue(IPropertyBag properties, out object value)
            {
                value = (((PropertyManager)properties).Owner as SDTLevel)?.TypeName;
                return value != null;
            }
        }
    }

    /// <summary>An item (a field) of an SDT level.</summary>
    public class SDTItem : TypedElement, ISDTStructureItem
    {
        internal SDTItem(SDTLevel parent, string name)
        {
            Parent = parent;
            Name = name;
        }

        public SDTLevel Parent { get; }
        public Objects.SDT SDT => Parent?.SDT;
        public override KBModel Model => Parent?.SDTStructure?.Model;
    }

    /// <summary>An SDT item as a form control sees it (with the SDT that holds it).</summary>
    public class SDTItemEntity
    {
        public SDTItemEntity(SDTItem item)
        {
            Item = item;
        }

        public SDTItem Item { get; }
        public KBObject KBObject => Item.SDT;
        public string Name => Item.Name;
        public eDBType Type => Item.Type;
        public int Length => Item.Length;
        public int Decimals => Item.Decimals;
        public bool IsCollection => Item.IsCollection;
        public bool Signed => Item.Signed;
    }
}
