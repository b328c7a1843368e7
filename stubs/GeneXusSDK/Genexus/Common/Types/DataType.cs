// Stand-in for the data type parser of the GeneXus SDK (Artech.Genexus.Common.Types): reads a type written as text into an element.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;

namespace Artech.Genexus.Common.Types
{
    public static class DataType
    {
        private static readonly Regex BasicType = new Regex(@"^(?<name>[A-Za-z]+)\s*(?:\(\s*(?<length>\d+)\s*(?:[.,]\s*(?<decimals>\d+))?\s*\))?\s*(?<signed>-)?$");

        private static readonly Dictionary<string, (eDBType Type, int Length)> BasicTypes = new Dictionary<string, (eDBType, int)>(StringComparer.OrdinalIgnoreCase)
        {
            { "Numeric", (eDBType.NUMERIC, 4) }, { "Character", (eDBType.CHARACTER, 20) }, { "VarChar", (eDBType.VARCHAR, 40) },
            { "LongVarChar", (eDBType.LONGVARCHAR, 2097152) }, { "Date", (eDBType.DATE, 8) }, { "DateTime", (eDBType.DATETIME, 8) },
            { "Boolean", (eDBType.Boolean, 1) }, { "GUID", (eDBType.GUID, 36) }, { "Image", (eDBType.BITMAP, 0) },
            { "Audio", (eDBType.AUDIO, 0) }, { "Video", (eDBType.VIDEO, 0) }, { "Blob", (eDBType.BLOB, 0) },
            { "BlobFile", (eDBType.BINARYFILE, 0) }, { "Binary", (eDBType.BINARY, 0) }, { "GeoPoint", (eDBType.GEOPOINT, 0) },
            { "GeoLine", (eDBType.GEOLINE, 0) }, { "GeoPolygon", (eDBType.GEOGRAPHY, 0) }, { "Geography", (eDBType.GEOGRAPHY, 0) }
        };

        /// <summary>The GeneXus extended (built-in) types a variable can have, such as HttpClient or File.</summary>
        public static readonly IReadOnlyList<string> ExtendedTypes = new[]
        {
            "ContentInfo", "Cookie", "DBConnection", "Directory", "ExcelDocument", "Expression", "File", "HttpClient", "HttpRequest",
            "HttpResponse", "LDAPClient", "Location", "MailMessage", "MailRecipient", "MAPISession", "OutlookSession", "POP3Session",
            "Properties", "Property", "Queue", "QueueMessage", "RegexMatch", "SearchResult", "SearchResultItem", "SMTPSession",
            "WebSession", "WebWrapper", "Window", "WordDocument", "XMLReader", "XMLWriter"
        };

        /// <summary>
        /// Sets the element's type from its text: a basic type ("Numeric(10.2)", "Numeric(4.0)-" signed, "Character(20)",
        /// "Date", "Boolean"...), an extended type ("HttpClient"), or a KB object: an SDT (or "SDT.Level"), an external object,
        /// a business-component transaction, a domain, an attribute; an object may be written "Name, Module" or "Module.Name".
        /// </summary>
        public static void ParseInto(KBModel model, string text, TypedElement target)
        {
            text = (text ?? string.Empty).Trim();
            Match basic = BasicType.Match(text);
            if (basic.Success && BasicTypes.TryGetValue(basic.Groups["name"].Value, out (eDBType Type, int Length) known))
            {
                target.DomainBasedOn = null;
                target.AttributeBasedOn = null;
                target.Type = known.Type;
                target.Length = basic.Groups["length"].Success ? int.Parse(basic.Groups["length"].Value, CultureInfo.InvariantCulture) : known.Length;
                target.Decimals = basic.Groups["decimals"].Success ? int.Parse(basic.Groups["decimals"].Value, CultureInfo.InvariantCulture) : 0;
                target.Signed = basic.Groups["signed"].Success;
                target.ResetProperty(TypedElement.DataTypeStringProperty);
                target.ResetProperty(TypedElement.CustomTypeProperty);
                return;
            }

            string name = text;
            string module = null;
            int comma = text.IndexOf(',');
            if (comma > 0)
            {
                name = text.Substring(0, comma).Trim();
                module = text.Substring(comma + 1).Trim();
            }

            string level = null;
            KBObject obj = FindObject(model, module, name);
            if (obj == null && name.Contains('.'))
            {
                // "SDT.Level": a sub-structure of an SDT.
                string[] path = name.Split('.');
                for (int count = path.Length - 1; count > 0 && obj == null; count--)
                {
                    KBObject candidate = FindObject(model, module, string.Join(".", path.Take(count)));
                    if (candidate is SDT)
                    {
                        obj = candidate;
                        level = string.Join(".", path.Skip(count));
                    }
                }
            }

            switch (obj)
            {
                case SDT sdt:
                    SetComposite(target, sdt, eDBType.GX_SDT, level);
                    return;
                case ExternalObject externalObject:
                    SetComposite(target, externalObject, eDBType.GX_EXTERNAL_OBJECT, null);
                    return;
                case Transaction transaction when transaction.IsBusinessComponent:
                    SetComposite(target, transaction, eDBType.GX_BUSCOMP, null);
                    return;
                case Domain domain:
                    target.AttributeBasedOn = null;
                    target.DomainBasedOn = domain;
                    return;
                case Objects.Attribute attribute:
                    target.DomainBasedOn = null;
                    target.AttributeBasedOn = attribute;
                    return;
            }

            string extended = ExtendedTypes.FirstOrDefault(t => string.Equals(t, name, StringComparison.OrdinalIgnoreCase));
            if (extended != null && module == null)
            {
                target.Type = eDBType.GX_USRDEFTYP;
                target.Length = 0;
                target.Decimals = 0;
                target.SetPropertyValue(TypedElement.DataTypeStringProperty, extended);
                return;
            }
            throw new ArgumentException($"The data type '{text}' does not exist in the knowledge base.");
        }

        /// <summary>The element's type written as text (what DataTypeString reads when nothing else was set).</summary>
        public static string ToText(TypedElement element)
        {
            if (element.GetPropertyValue(TypedElement.CustomTypeProperty) is AttCustomType customType)
                return customType.DataTypeString;
            if (element.AttributeBasedOn != null)
                return "Attribute:" + element.AttributeBasedOn.Name;
            if (element.DomainBasedOn != null)
                return element.DomainBasedOn.QualifiedNameString;
            switch (element.Type)
            {
                case eDBType.NUMERIC: return $"Numeric({element.Length}.{element.Decimals}){(element.Signed ? "-" : string.Empty)}";
                case eDBType.CHARACTER: return $"Character({element.Length})";
                case eDBType.VARCHAR: return $"VarChar({element.Length})";
                case eDBType.LONGVARCHAR: return $"LongVarChar({element.Length})";
                case eDBType.DATE: return "Date";
                case eDBType.DATETIME: return "DateTime";
                case eDBType.Boolean: return "Boolean";
                case eDBType.GUID: return "GUID";
                case eDBType.BITMAP: return "Image";
                case eDBType.AUDIO: return "Audio";
                case eDBType.VIDEO: return "Video";
                case eDBType.BLOB: return "Blob";
                case eDBType.BINARYFILE: return "BlobFile";
                case eDBType.GEOPOINT: return "GeoPoint";
                case eDBType.GEOLINE: return "GeoLine";
                case eDBType.GEOGRAPHY: return "GeoPolygon";
                default: return element.Type.ToString();
            }
        }

        /// <summary>Gives the element the composite type a custom type names (the object must be in the element's model).</summary>
        internal static void SetCustomType(TypedElement target, AttCustomType customType)
        {
            KBObject obj = target.Model?.Objects.Get(customType.ObjectKey);
            if (obj == null)
                throw new ArgumentException($"The data type '{customType.Name}' does not exist in the knowledge base.");
            eDBType type = obj is SDT ? eDBType.GX_SDT : obj is ExternalObject ? eDBType.GX_EXTERNAL_OBJECT : obj is Transaction ? eDBType.GX_BUSCOMP : customType.Type;
            SetComposite(target, obj, type, null);
        }

        private static void SetComposite(TypedElement target, KBObject obj, eDBType type, string level)
        {
            target.DomainBasedOn = null;
            target.AttributeBasedOn = null;
            target.Type = type;
            target.Length = 0;
            target.Decimals = 0;
            string moduleName = obj.Module?.QualifiedNameString;
            string typeName = obj.Name + (string.IsNullOrEmpty(level) ? string.Empty : "." + level);
            target.SetPropertyValue(TypedElement.DataTypeStringProperty, string.IsNullOrEmpty(moduleName) ? typeName : typeName + ", " + moduleName);
            target.SetPropertyValue(TypedElement.CustomTypeProperty, AttCustomType.CreateFromObject(obj, type));
        }

        private static readonly Type[] TypeKinds = { typeof(SDT), typeof(ExternalObject), typeof(Transaction), typeof(Domain), typeof(Objects.Attribute) };

        private static KBObject FindObject(KBModel model, string module, string name)
        {
            if (model == null || string.IsNullOrEmpty(name))
                return null;
            List<KBObject> kinds = model.Objects.Where(o => TypeKinds.Contains(o.GetType())).ToList();
            if (module != null)
                return kinds.FirstOrDefault(new QualifiedName(module, name).Matches);
            QualifiedName qualified = new QualifiedName(name);
            KBObject exact = kinds.FirstOrDefault(qualified.Matches);
            if (exact != null || name.Contains('.'))
                return exact;
            List<KBObject> byName = kinds.Where(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
            return byName.Count == 1 ? byName[0] : null;
        }
    }
}
