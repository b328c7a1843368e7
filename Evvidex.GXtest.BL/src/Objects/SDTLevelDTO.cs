/*
 * Describes one level of an SDT (a name, a type, sizes, flags and nested child Levels) as a tree
 * that can be built, copied, compared and written out. The constructors produce the main shapes: a
 * general level with given children, a leaf bound to a property, a collection, or a substructure.
 * Equals and GetHashCode use the same subset of fields, and Equals matches child levels regardless
 * of their order. ToGenexusObject walks the tree recursively into a GeneXus SDTLevel, replacing
 * that level's existing items and saving the SDT after each child is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Common.Helpers.Structure;
using Artech.Genexus.Common;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts.SDT;
using Artech.Genexus.Common.Types;
using Artech.Udm.Framework;
using Evvidex.GXtest.BL.Utils;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using Evvidex.GXtest.Common;

namespace Evvidex.GXtest.BL.Objects
{
    public class SDTLevelDTO
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public eDBType Type { get; set; }
        /// <summary>
        /// Defaults to empty, and every constructor that takes a composite name turns null into
        /// empty, so ToString never prints a null here.
        /// </summary>
        public string CompositeTypeName { get; set; } = string.Empty;
        public int Length { get; set; }
        public int Decimals { get; set; }
        public bool Signed { get; set; }
        public bool IsCollection { get; set; }

        public bool IsDomainBased { get; set; }
        public string DomainName { get; set; } = string.Empty;

        public bool IsEnumerated { get; set; }
        /// <summary>
        /// Copy gives the duplicate its own dictionary built from this one, so adding entries to
        /// one does not affect the other; Equals ignores this map.
        /// </summary>
        public Dictionary<string, string> EnumValues { get; set; } = new Dictionary<string, string>();

        public bool IsAttributeBased { get; set; }
        public string AttributeName { get; set; } = string.Empty;

        public bool IsParameterToCall { get; set; }
        public bool IsSubstructure { get; set; }

        public bool IsSDTCollection { get; set; }
        public string SDTCollectionItemName { get; set; } = "Item";

        public string Property { get; set; }
        public bool ReadOnly { get; set; }
        /// <summary>
        /// When false, ToGenexusObject does not turn a collection with children into a nested
        /// level; it falls through to the substructure or plain-item branch.
        /// </summary>
        public bool CreateSublevels { get; set; } = true;

        /// <summary>
        /// Every constructor sets this to a list, and the first one maps null to an empty list, but
        /// the setter can still assign null, which Equals and GetHashCode both handle.
        /// </summary>
        public List<SDTLevelDTO> Levels { get; set; }

        /// <summary>
        /// Written to the GeneXus item only when the level is neither domain-based nor
        /// attribute-based.
        /// </summary>
        public AttCustomType CustomType { get; set; }
        
        /// <summary>
        /// Keeps the given levels list by reference rather than copying it, so later changes to
        /// that list show up in this level.
        /// </summary>
        public SDTLevelDTO(
            String name,
            String description,
            eDBType type,
            String composite,
            int length,
            int decimals,
            bool isCollection,
            List<SDTLevelDTO> levels
            )
        {
            this.Name = name;
            this.Description = description;
            this.Type = type;
            this.CompositeTypeName = composite ?? string.Empty;
            this.Length = length;
            this.Decimals = decimals;
            this.IsCollection = isCollection;
            this.Levels = levels ?? new List<SDTLevelDTO>();
        }

        /// <summary>
        /// Builds a leaf tied to a property; IsCollection stays false and readOnly defaults to
        /// false when omitted.
        /// </summary>
        public SDTLevelDTO(
            String name,
            String description,
            eDBType type,
            String composite,
            int length,
            int decimals,
            string property,
            [Optional] bool readOnly
            )
        {
            this.Name = name;
            this.Description = description;
            this.Type = type;
            this.CompositeTypeName = composite ?? string.Empty;
            this.Length = length;
            this.Decimals = decimals;
            this.Property = property;
            this.ReadOnly = readOnly;
            this.Levels = new List<SDTLevelDTO>();
        }
        /// <summary>
        /// construye un SDT level de tipo SDT collection
        /// </summary>
        public SDTLevelDTO(
            String name,
            String description,
            [Optional] String composite
            )
        {
            this.Name = name;
            this.Description = description;
            this.Type = eDBType.SDT_COLLECTION;
            this.CompositeTypeName = composite ?? string.Empty;
            this.Length = 0;
            this.Decimals = 0;
            this.IsCollection = true;
            this.Levels = new List<SDTLevelDTO>();
        }

        /// <summary>
        /// construye un SDT level de tipo SDT (hash o structure)
        /// </summary>
        public SDTLevelDTO(
            String name
            )
        {
            // Only Name is set, so Description stays null and Type keeps the enum's default;
            // Equals compares Description with string.Equals, which accepts null.
            this.Name = name;
            this.IsSubstructure = true;
            this.Levels = new List<SDTLevelDTO>();
        }

        /// <summary>
        /// Shallow: the child list is new but holds the same child objects, and CustomType is
        /// shared; CreateSublevels is not carried over, so the copy has true.
        /// </summary>
        public SDTLevelDTO Copy(bool includeLevels = true)
        {
            var levels = includeLevels ? new List<SDTLevelDTO>(this.Levels) : new List<SDTLevelDTO>();
            return new SDTLevelDTO(this.Name, this.Description, this.Type, this.CompositeTypeName, this.Length, this.Decimals, this.IsCollection, levels)
            {
                IsAttributeBased = this.IsAttributeBased,
                AttributeName = this.AttributeName,
                IsDomainBased = this.IsDomainBased,
                DomainName = this.DomainName,
                IsEnumerated = this.IsEnumerated,                
                IsParameterToCall = this.IsParameterToCall,
                IsSubstructure = this.IsSubstructure,
                EnumValues = new Dictionary<string, string>(this.EnumValues),
                Property = this.Property,
                ReadOnly = this.ReadOnly,
                CustomType = this.CustomType,
                Signed = this.Signed,
                IsSDTCollection = this.IsSDTCollection,
                SDTCollectionItemName = this.SDTCollectionItemName,
            };
        }

        /// <summary>
        /// CompositeTypeName, Signed, DomainName, AttributeName, EnumValues and the other flags are
        /// not compared; the catch turns any exception during comparison, such as one from a null
        /// Name, into false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                if (obj == null || GetType() != obj.GetType())
                    return false;

                SDTLevelDTO level = (SDTLevelDTO)obj;

                //Compare basic properties
                if (!this.Name.Equals(level.Name) ||
                    !string.Equals(this.Description, level.Description) ||
                    !this.Type.Equals(level.Type) ||
                    !this.Length.Equals(level.Length) ||
                    !this.Decimals.Equals(level.Decimals) ||
                    !this.IsCollection.Equals(level.IsCollection) ||
                    !this.IsDomainBased.Equals(level.IsDomainBased) ||
                    !this.IsAttributeBased.Equals(level.IsAttributeBased)
                    )
                    return false;

                //Compare levels
                if ((this.Levels == null && level.Levels != null) || (this.Levels != null && level.Levels == null))
                    return false;
                else if (this.Levels != null && this.Levels.Count.Equals(level.Levels.Count))
                {
                    // Treats the other's children as a multiset: each child here must find an
                    // equal entry, which is then removed, so order is ignored but duplicates must
                    // match in number; for example [A,A,B] equals [B,A,A], while [A,A,B] against
                    // [A,B,B] fails on the second A.
                    List<SDTLevelDTO> levels = new List<SDTLevelDTO>(level.Levels);
                    foreach (SDTLevelDTO level1 in Levels)
                    {
                        if (!(levels.Exists(x => x.Equals(level1))))
                            return false;
                        else
                            levels.Remove(levels.Find(x => x.Equals(level1)));
                    }
                }
                else if (this.Levels != null || level.Levels != null)
                    return false;

                return true;
            }
            catch
            {
                return false;
            }
        }

        public void ToGenexusObject(KBModel model, ref SDTLevel sdtLevelsRoot)
        {            
            // Clearing first makes the target hold exactly this level's children; the recursive
            // calls below then fill each new sublevel the same way.
            sdtLevelsRoot.Items.Clear();
            sdtLevelsRoot.IsCollection = this.IsCollection;
            // The collection item name is taken from the target level's own name, not from
            // SDTCollectionItemName.
            sdtLevelsRoot.CollectionItemName = sdtLevelsRoot.Name;

            foreach (SDTLevelDTO l in Levels)
            {
                // Children processed before an OBJECT-typed one have already been added and saved
                // when this throws.
                if (l.Type == eDBType.OBJECT)
                    throw new Exception(UntranslatedMsgs.ExtTypesNotSDT);

                // A collection with children and CreateSublevels set becomes a nested collection
                // level, a substructure becomes a nested plain level, and anything else becomes a
                // single item.
                if (l.IsCollection && l.Levels.Count > 0 && l.CreateSublevels)
                {
                    SDTLevel newLevel = sdtLevelsRoot.AddLevel(l.Name, l.IsCollection);
                    l.ToGenexusObject(model, ref newLevel);

                }
                else if (l.IsSubstructure)
                {
                    SDTLevel newLevel = sdtLevelsRoot.AddLevel(l.Name);
                    l.ToGenexusObject(model, ref newLevel);
                }
                else
                {
                    if (l.Type == eDBType.NUMERIC)
                    {
                        // Clamps the length to the knowledge base's MAX_NUMERIC_LEN and writes it
                        // back to the DTO too; for example, a length of 25 with a maximum of 18
                        // leaves 18 in both the item and the level.
                        int maxNumericLength = (int)model.KB.Properties.GetPropertyValue("MAX_NUMERIC_LEN");
                        if (l.Length > maxNumericLength)
                            l.Length = maxNumericLength;
                    }

                    SDTItem sdtItem = sdtLevelsRoot.AddItem(l.Name, l.Type, l.Length, l.Decimals);
                    sdtItem.Description = l.Description;
                    sdtItem.Signed = l.Signed;
                    sdtItem.IsCollection = l.IsCollection;

                    // The domain and attribute bindings are checked separately, so a level flagged
                    // as both gets both set.
                    if (l.IsDomainBased)
                    {
                        sdtItem.DomainBasedOn = Domain.Get(model, new QualifiedName(l.DomainName));
                    }
                    if (l.IsAttributeBased)
                    {
                        sdtItem.AttributeBasedOn = Artech.Genexus.Common.Objects.Attribute.Get(model, l.AttributeName);
                    }
                    if(!l.IsDomainBased && !l.IsAttributeBased && l.CustomType != null)
                    {
                        sdtItem.SetPropertyValue("ATTCUSTOMTYPE", l.CustomType);
                    }
                    // Dates get the long date format; date-times also get an hour, minute and
                    // second time format.
                    if (sdtItem.Type == eDBType.DATE || sdtItem.Type == eDBType.DATE_TIME)
                    {
                        sdtItem.SetPropertyValue("idDATEFORMAT", "idDATEFORMAT_LONG");
                        if (sdtItem.Type == eDBType.DATE_TIME)
                        {
                            sdtItem.SetPropertyValue("idHOURFORMAT", "idHOURFORMAT_HOURMINSEC");
                        }

                    }
                }

                // Runs once per child, so the SDT is marked dirty and saved after each item or
                // sublevel, including inside every recursive call.
                sdtLevelsRoot.SDTStructure.Dirty = true;                
                sdtLevelsRoot.SDT.Save();
            }

            return;
        }

        /// <summary>
        /// Mixes the same fields that Equals compares, but the children add only their count, so
        /// two levels with the same children in a different order still hash alike; a null list and
        /// an empty one both add 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = -823692422;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Description);
            hashCode = hashCode * -1521134295 + Type.GetHashCode();
            hashCode = hashCode * -1521134295 + Length.GetHashCode();
            hashCode = hashCode * -1521134295 + Decimals.GetHashCode();
            hashCode = hashCode * -1521134295 + IsCollection.GetHashCode();
            hashCode = hashCode * -1521134295 + IsDomainBased.GetHashCode();
            hashCode = hashCode * -1521134295 + IsAttributeBased.GetHashCode();
            hashCode = hashCode * -1521134295 + (Levels == null ? 0 : Levels.Count);

            return hashCode;
        }

        public override string ToString()
        {
            // For a collection built without a composite name this gives, for example, "Orders
            // (SDT_COLLECTION:)".
            return String.Format("{0} ({1}:{2})", this.Name, this.Type, this.CompositeTypeName);
        }
    }
}
