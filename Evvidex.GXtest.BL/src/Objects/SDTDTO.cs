/*
 * Describes a structured data type by name, Guid, property pairs, parent DTO and a root
 * SDTLevelDTO tree, and creates the matching SDT in a model. ToKBObject reuses an SDT with the
 * same Guid. Otherwise it builds one and lets the root level write its items into the SDT's
 * structure before saving. Equals compares the DTO tree by value, while GetHashCode uses only the
 * name, the Guid and the property count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Udm.Framework;
using Evvidex.GXtest.BL.Utils;
using System.Runtime.InteropServices;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Parts.SDT;

namespace Evvidex.GXtest.BL.Objects
{
    public class SDTDTO : KBObjectDTO
    {
        public List<KeyValuePair<string, string>> Properties { get; set; }
        public SDTLevelDTO Root { get; set; }

        public SDTDTO(string name, Guid guid, List<KeyValuePair<string, string>> properties, SDTLevelDTO root, [Optional] KBObjectDTO parent)
        {
            this.Name = name;
            this.Guid = guid;
            this.Parent = parent;
            this.Properties = properties;
            this.Root = root;
        }

        /// <summary>
        /// Parses the Guid from text, so a malformed string throws a FormatException. Properties
        /// and Root stay null here, and Root must be set before ToKBObject is called because
        /// ToKBObject dereferences it.
        /// </summary>
        public SDTDTO(string name, string guid, [Optional] KBObjectDTO parent)
        {
            this.Name = name;
            this.Guid = new Guid(guid);
            this.Parent = parent;
        }

        /// <summary>
        /// Parents are matched only by Name and Guid, not by the parent's own Equals, and Root uses
        /// SDTLevelDTO equality. Properties are compared as a multiset of key/value pairs, so order
        /// is ignored but duplicates count: [(a,1),(a,1)] does not equal [(a,1),(b,2)].
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                if (obj == null || GetType() != obj.GetType())
                    return false;

                SDTDTO sdt = (SDTDTO)obj;

                //Compare Name/Guid
                if (!this.Name.Equals(sdt.Name) || !this.Guid.Equals(sdt.Guid))
                    return false;

                //Compare parent
                if ((this.Parent == null && sdt.Parent != null)
                    || (this.Parent != null && sdt.Parent == null))
                    return false;
                else if (this.Parent != null)
                    if (!this.Parent.Name.Equals(sdt.Parent.Name) || !this.Parent.Guid.Equals(sdt.Parent.Guid))
                        return false;

                //Compare root
                if ((this.Root == null && sdt.Root != null) || (this.Root != null && sdt.Root == null))
                    return false;
                else if (this.Root != null && !this.Root.Equals(sdt.Root))
                    if (this.Root != null || sdt.Root != null)
                        return false;

                //Compare properties
                if ((this.Properties == null && sdt.Properties != null) || (this.Properties != null && sdt.Properties == null))
                    return false;
                else if ((this.Properties != null && this.Properties.Count.Equals(sdt.Properties.Count)))
                {
                    List<KeyValuePair<string, string>> properties = new List<KeyValuePair<string, string>>(sdt.Properties);
                    foreach (KeyValuePair<string, string> prop in Properties)
                    {
                        // Each matched pair is removed from the copy, so a duplicate on this side
                        // must be matched by a separate duplicate on the other side.
                        if (!(properties.Exists(x => x.Key.Equals(prop.Key) && x.Value.Equals(prop.Value))))
                            return false;
                        else
                            properties.Remove(properties.Find(x => x.Key.Equals(prop.Key) && x.Value.Equals(prop.Value)));
                    }
                }
                else if (this.Properties != null || sdt.Properties != null)
                    return false;

                return true;
            }
            catch
            {
                // A null Name, or any other exception raised while comparing, gives false.
                return false;
            }
        }

        public override KBObject ToKBObject(KBModel model, KBObject parent)
        {
            SDT sdt = SDT.Get(model, this.Guid);

            if (sdt == null)
            {
                sdt = new SDT(model)
                {
                    Name = this.Name,
                    Guid = this.Guid
                };
                ObjectPropertiesHelper.SetObjectProperties(sdt, Properties);
                // Properties and Parent are set before the root is converted.
                // SDTLevelDTO.ToGenexusObject saves the SDT after each level it adds, so those
                // saves already carry both.
                sdt.Parent = parent;

                // The structure's root is passed by ref, filled from this.Root, and then assigned
                // back to the structure.
                SDTLevel root = sdt.SDTStructure.Root;
                this.Root.ToGenexusObject(model, ref root);
                sdt.SDTStructure.Root = root;


                KBObjectSavePreferences savePreferences = new KBObjectSavePreferences() { ForceSave = true };
                sdt.Dirty = true;
                sdt.Save(savePreferences);
            }

            return sdt;
        }

        public override int GetHashCode()
        {
            var hashCode = -1411110969;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            hashCode = hashCode * -1521134295 + Guid.GetHashCode();
            hashCode = hashCode * -1521134295 + (Properties == null ? 0 : Properties.Count);
            return hashCode;
        }
    }
}
