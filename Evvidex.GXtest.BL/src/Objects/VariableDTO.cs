/*
 * Describes a procedure variable as plain data and turns it into a Variable on a procedure.
 * Constructors fill different subsets of fields: a name and a composite type name, the same with a
 * collection flag, a name with length and decimals, or a name with an SDT whose custom type is
 * kept. ToGenexusObject uses length and decimals when no composite type name is set and otherwise
 * picks collection, domain, attribute or custom-type handling. Equals and GetHashCode compare
 * everything except Name, with properties compared regardless of order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Types;
using Artech.Architecture.Common.Objects;
using Evvidex.GXtest.BL.Utils;
using Artech.Common.Properties;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Entities;
using Artech.Common.Extensions;
using Artech.Common.Collections;
using Artech.Architecture.BL;
using GxClasses.Exceptions;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Properties;

namespace Evvidex.GXtest.BL.Objects
{
    public class VariableDTO
    {
        public VariableDTO(string variableName, eDBType variableType, string compositeTypeName)
        {
            this.Name = variableName;
            this.Type = variableType;
            this.CompositeTypeName = compositeTypeName;
            this.Properties = new List<KeyValuePair<string, string>>();
        }

        public VariableDTO(string variableName, eDBType variableType, string compositeTypeName, bool isCollection)
        {
            this.Name = variableName;
            this.Type = variableType;
            this.CompositeTypeName = compositeTypeName;
            this.Properties = new List<KeyValuePair<string, string>>();
            this.IsCollection = isCollection;
        }

        public VariableDTO(string variableName, eDBType variableType, int variableLength, int variableDecimals)
        {
            this.Name = variableName;
            this.Type = variableType;
            this.Length = variableLength;
            this.Decimals = variableDecimals;
            this.Properties = new List<KeyValuePair<string, string>>();
        }

        /// <summary>
        /// Chains to the composite constructor with eDBType.COMPOSITE and the SDT's name, then
        /// keeps a custom type built from the SDT for ToGenexusObject to apply.
        /// </summary>
        public VariableDTO(string variableName, SDT sdt) : this(variableName, eDBType.COMPOSITE, sdt.Name)
        {
            this.CustomType = AttCustomType.CreateFromObject(sdt, this.Type);
        }

        public string Name { get; set; }

        public int Length { get; set; }

        public int Decimals { get; set; }

        public eDBType Type { get; set; }

        public bool IsCollection { get; set; }

        public bool IsDomainBased { get; set; }

        public bool IsAttributeBased { get; set; }

        public string CompositeTypeName { get; set; }

        public List<KeyValuePair<string, string>> Properties { get; set; }

        private AttCustomType CustomType { get; set; }

        #region Public Methods
        /// <summary>
        /// Creates the variable inside procedure.Variables, sets its type, applies the stored
        /// properties, and adds it to the collection before returning it.
        /// </summary>
        public Variable ToGenexusObject(KBModel model, ref Procedure procedure)
        {
            Variable var = new Variable(Name, procedure.Variables);
            var.Type = this.Type;
            if (string.IsNullOrEmpty(this.CompositeTypeName))
            {
                var.Length = this.Length;
                // Numeric lengths above the KB's MAX_NUMERIC_LEN property are cut down to it: with
                // a maximum of 18, a length of 25 becomes 18, while 10 stays 10.
                if (Type == eDBType.NUMERIC)
                {
                    int maxNumLength = (int)model.KB.Properties.GetPropertyValue("MAX_NUMERIC_LEN");
                    if (Length > maxNumLength)
                    {
                        var.Length = maxNumLength;
                    }
                }
                var.Decimals = this.Decimals;
            }
            else
			{
                // Checked in order, so a GX_SDT type or the collection flag wins over the domain
                // and attribute flags, and the variable is then always a collection.
                if (this.Type == eDBType.GX_SDT || this.IsCollection)
				{
                    var.IsCollection = true;
                    DataType.ParseInto(model, this.CompositeTypeName, var);
                }
                else if (this.IsDomainBased)
				{
                    var.DomainBasedOn = Domain.Get(model, new QualifiedName(this.CompositeTypeName));
                }
                else if (this.IsAttributeBased)
				{
                    var.AttributeBasedOn = Artech.Genexus.Common.Objects.Attribute.Get(model, this.CompositeTypeName);
                }
                else
                {
                    // The SDT custom type is used when present; otherwise the composite name is
                    // parsed as a data type, and either way the variable is marked as not a
                    // collection.
                    if (this.CustomType != null)
                    {
                        ATT.SetDataType(var, CustomType);
                    }
                    else
                    {
                        DataType.ParseInto(model, this.CompositeTypeName, var);
                    }
                    var.IsCollection = false;
                }
            }
            // Properties are applied after the type so they are set on the finished variable.
            ObjectPropertiesHelper.SetObjectProperties(var, Properties);
            procedure.Variables.Add(var);
            return var;

        }

        /// <summary>
        /// Name is not compared, so two variables that differ only in name are equal, and any
        /// exception during comparison yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {

                if (obj == null || GetType() != obj.GetType())
                {
                    return false;
                }

                var v = (VariableDTO)obj;
                if (Length != v.Length ||
                    Decimals != v.Decimals ||
                    Type != v.Type ||
                    IsCollection != v.IsCollection ||
                    IsAttributeBased != v.IsAttributeBased ||
                    IsDomainBased != v.IsDomainBased ||
                    CompositeTypeName != v.CompositeTypeName)
                    return false;

                // A null list on only one side makes the two unequal.
                if ((Properties == null && v.Properties != null) || (Properties != null && v.Properties == null))
                {
                    return false;
                }

                // Each of this object's properties must appear with the same key and value in the
                // other list, whatever their order. With different counts the lists are unequal;
                // two null lists are equal.
                if (Properties != null && Properties.Count == v.Properties.Count)
                {
                    foreach (var prop in this.Properties)
                    {
                        var vProps = new List<KeyValuePair<string, string>>(v.Properties);
                        if (!vProps.Exists(x => x.Key.Equals(prop.Key) && x.Value.Equals(prop.Value)))
                        {
                            return false;
                        }
                        vProps.Remove(vProps.Find(x => x.Key.Equals(prop.Key) && x.Value.Equals(prop.Value)));
                    }
                }
                else
                {
                    if (Properties != null || v.Properties != null)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                // Any exception makes the result false, for example a null key or value in the
                // other list's properties.
                return false;
            }
        }

        /// <summary>
        /// Uses the same fields as Equals and leaves out Name, so equal objects get equal hashes;
        /// the arithmetic wraps on overflow in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 59755515;
            hashCode = hashCode * -1521134295 + Length.GetHashCode();
            hashCode = hashCode * -1521134295 + Decimals.GetHashCode();
            hashCode = hashCode * -1521134295 + Type.GetHashCode();
            hashCode = hashCode * -1521134295 + IsCollection.GetHashCode();
            hashCode = hashCode * -1521134295 + IsDomainBased.GetHashCode();
            hashCode = hashCode * -1521134295 + IsAttributeBased.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(CompositeTypeName);
            // Property hashes are added together, so the order of the list does not change the
            // result, matching the order-free comparison in Equals.
            hashCode = hashCode * -1521134295 + (Properties == null ? 0 : Properties.Aggregate(0, (h, p) => h + (EqualityComparer<string>.Default.GetHashCode(p.Key) ^ EqualityComparer<string>.Default.GetHashCode(p.Value))));
            return hashCode;
        }
        #endregion
    }
}
