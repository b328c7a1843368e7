/*
 * Reads a GeneXus object's rules part and turns its parameters into SDTLevelDTO descriptions, and
 * also formats type names, looks up domain enumerations, derives a REST base URL and turns
 * attributes or SDT items into variables. GetRulesPart is the shared entry point for
 * GetParmRulesSource, ObjectHasParameters and GetParametersInfo. GetParametersInfo passes each
 * parameter of the first signature to GetLevelFromParam, which takes domain and enum data from
 * GetDomainInfo and nested levels from SDTHelper. Two static lists sort eDBType values into basic
 * types and extended built-in types, and the shown code only reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Common.Helpers;
using Artech.Common.Helpers.Types;
using Artech.Common.LinkedSourceDesign.Services;
using Artech.Genexus.Common;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Entities;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Objects.Events;
using Artech.Genexus.Common.Parts;
using Artech.Genexus.Common.Parts.SDT;
using Artech.Genexus.Common.Properties;
using Artech.Genexus.Common.Services;
using Artech.Udm.Framework;
using Evvidex.GXtest.Common;
using Artech.Architecture.BL.Framework.Services;
using Evvidex.GXtest.BL.Objects;
using Attribute = Artech.Genexus.Common.Objects.Attribute;
using GxSDTParser;
using Artech.Common.Helpers.LinkedSource;
using Evvidex.GXtest.BL.Utils;
using Artech.Common.Exceptions;

namespace Evvidex.GXtest.BL.GeneXusWrapper
{
    public static class Helper
    {
        /// <summary>
        /// Types handled as plain scalars. GXTypeToString formats these by case and size, and
        /// GetLevelFromParam reads a composite type name only for variables whose type is not in
        /// this list.
        /// </summary>
        static readonly List<eDBType> BasicTypes = new List<eDBType>() { eDBType.AUDIO, eDBType.BITMAP, eDBType.BLOB, eDBType.Boolean, eDBType.CHARACTER, eDBType.DATE, eDBType.DATETIME, eDBType.GEOPOINT, eDBType.GUID, eDBType.LONGVARCHAR, eDBType.NUMERIC, eDBType.VARCHAR, eDBType.VIDEO};

        /// <summary>
        /// Names are matched exactly and case-sensitively by List.Contains against the name of a
        /// GX_USRDEFTYP value.
        /// </summary>
        static readonly List<string> ExtendedTypesString = new List<string> { "ContentInfo", "Cookie", "DBConnection", "Directory", "ExcelDocument", "Expression", "File", "HttpClient", "HttpRequest", "HttpResponse", "LDAPClient", "Location", "MailMessage", "MailRecipient", "MAPISession", "OutlookSession", "POP3Session", "Properties", "Property", "Queue", "QueueMessage", "RegexMatch", "SearchResult", "SearchResultItem", "SMTPSession", "WebSession", "WebWrapper", "Window", "WordDocument", "XMLReader", "XMLWriter"};

        /// <summary>
        /// Returns the first rules-source line that starts with "parm" in any case, with tabs
        /// removed and trimmed. A rule that spans several lines comes back as its first line only.
        /// Returns an empty string when there is no rules part or no such line.
        /// </summary>
        public static string GetParmRulesSource(KBObject kbObject)
        {
            var rulesPart = GetRulesPart(kbObject);
            if (rulesPart != null)
            {
                // Splitting on both characters leaves empty entries between each CR and LF; the
                // check below skips them.
                var sources = rulesPart.Source.Split(new[] { '\r', '\n' });
                var parms = new List<string>();
                foreach (var item in sources)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        var itemNoTab = item.Replace("\t", string.Empty).Trim();
                        if (itemNoTab.ToLower().StartsWith("parm"))
                            parms.Add(itemNoTab);
                    }
                }
                if (parms.Count > 0)
                    return parms[0];
            }
            return string.Empty;
        }

        /// <summary>
        /// Only procedures, data providers and transactions give a rules part. Any other object
        /// type, or null, gives null, because the as casts yield null.
        /// </summary>
        public static RulesPart GetRulesPart(KBObject kBObject)
        {
            return (kBObject as Procedure)?.Rules ??
                   (kBObject as DataProvider)?.Rules ??
                   (kBObject as Transaction)?.Rules;
        }

        public static bool ObjectHasParameters(KBObject obj)
        {
            RulesPart rulesPart = GetRulesPart(obj);
            // Each step is null-checked so that objects without signatures give false instead of
            // throwing. Only the first signature is inspected.
            if (rulesPart != null && rulesPart.Signatures != null && rulesPart.Signatures.Count > 0 && rulesPart.Signatures[0] != null && rulesPart.Signatures[0].Parameters != null && rulesPart.Signatures[0].ParametersCount > 0)
                return true;
            return false;
        }

        public static string GetRestBaseURL(KBModel targetModel)
        {
            var webRoot = KBManager.GetWebRoot(targetModel);
            if (webRoot.EndsWith("/servlet") || webRoot.EndsWith("/servlet/"))
                webRoot = webRoot.Replace("/servlet","/rest");
            else if (webRoot.EndsWith("/static") || webRoot.EndsWith("/static/"))
                webRoot = webRoot.Replace("/static","/rest");
            else
                webRoot += "rest/";
            return webRoot;
        }

        public static bool IsBasic_eDBType(eDBType type)
        {
            return BasicTypes.Contains(type);
        }

        public static bool IsExtended_eDBType(eDBType type, string name)
        {
            // Both conditions must hold: a user-defined type whose name is also in the extended
            // list.
            return (type == eDBType.GX_USRDEFTYP) && ExtendedTypesString.Contains(name);
        }

        /// <summary>
        /// Only the text before the first comma is checked for a dot. "Customer.Name, Module" gives
        /// true; "Customer, Module" gives false. A null argument throws.
        /// </summary>
        public static bool IsSDTNestedProp(string fullName)
        {
            if (fullName.Contains(","))
                fullName = fullName.Split(',')[0];
            if (fullName.Contains("."))
                return true;
            return false;
        }

        /// <summary>
        /// Returns the expression to build a string from the value (to be used in the expression C#)
        /// </summary>
        /// <param name="fieldName">the field name to get the value from the iterator to build the string</param>
        /// <param name="iterator">the iterator variable (the SDT), or null for a variable of the test</param>
        /// <returns>the expression to convert the sdt value to its string representation</returns>
        internal static string GetJsonFromParam(Parameter parameter, string fieldName, string iterator)
        {
            // Collections always get ToJson, whatever their element type. Types not listed in the
            // switch, such as GUID or BLOB, get neither quotes nor a conversion call.
            string quote = string.Empty;
            string toString = string.Empty;
            if (parameter.IsCollection)
                toString = ".ToJson()";
            else
                switch (parameter.Object.Type)
                {
                    // for SDTs -> need to convert to json style
                    case eDBType.GX_SDT:
                        toString = ".ToJson()";
                        break;
                    //for numbers, booleans and objects -> no quotes
                    case eDBType.NUMERIC:
                    case eDBType.Boolean:
                    case eDBType.GX_USRDEFTYP:
                    case eDBType.GX_EXTERNAL_OBJECT:
                        toString = ".ToString()";
                        break;
                    //for dates -> need to convert and add '"'
                    case eDBType.DATE:
                    case eDBType.DATETIME:
                    case eDBType.GEOPOINT:
                        toString = ".ToString()";
                        quote = "\"";
                        break;
                    //for strings -> need to add '"'
                    case eDBType.CHARACTER:
                    case eDBType.LONGVARCHAR:
                    case eDBType.VARCHAR:
                        quote = "\"";
                        break;
                }
            // Trace for a CHARACTER field "Name" with iterator "item": the result is  "Name": "' +
            // &item.Name + '" . The fragment closes and reopens a single-quoted literal around the
            // variable reference, which is why the quote sits outside the concatenation.
            return " \"" + fieldName + "\": " + quote + "' + &" + (iterator == null ? "" : iterator + ".") + fieldName + toString + " + '" + quote;
        }

        /// <summary>
        /// Returns the Domain's name(if it's based on a Domain), and if it is or not enumerated and it's values.
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="name"></param>
        /// <param name="domainBased"></param>
        /// <param name="enumerated"></param>
        /// <param name="enumValues"></param>
        internal static void GetDomainInfo(Domain domain, ref string name, ref bool domainBased, ref bool enumerated, Dictionary<string, string> enumValues)
        {
            // Enum entries are merged into the caller's dictionary, and the indexer lets a later
            // key overwrite an earlier one. When the domain exists but is not enumerated, the
            // enumerated flag is left as passed in; both callers here start it at false.
            if (domain != null)
            {
                name = domain.QualifiedName.ToString();
                domainBased = true;
                if (domain.IsEnumerated)
                {
                    enumerated = true;
                    //add enum values to the dictionary (key=value)
                    var values = GetDomainValues(domain);
                    foreach (var enumValue in values)
                        enumValues[enumValue.Key] = enumValue.Value;
                }
            }
            else
            {
                name = string.Empty;
                domainBased = false;
                enumerated = false;
            }
        }

        /// <summary>
        /// Keys are enum names and values are their defined values. An empty dictionary comes back
        /// when the property is missing or is not an EnumValues. Add throws if two entries share a
        /// name.
        /// </summary>
        internal static Dictionary<string, string> GetDomainValues(Domain domain)
        {
            var enumValues = new Dictionary<string, string>();
            var prop = domain.GetProperty("IDEnumDefinedValues");
            if (prop != null)
                if (prop.Value != null)
                {
                    if (prop.Value is EnumValues values)
                        values.Values.ForEach(x =>
                        {
                            enumValues.Add(x.Name, x.Value);
                        });
                }

            return enumValues;
        }

        /// <summary>
        /// Extension form that returns the EnumValues object itself instead of a copy into a
        /// dictionary, or null when the property is absent or of another type.
        /// </summary>
        internal static EnumValues GetDomainEnumValues(this Domain domain)
        {
            var prop = domain.GetProperty("IDEnumDefinedValues");
            if (prop != null)
                if (prop.Value != null)
                {
                    if (prop.Value is EnumValues values)
                        return values;
                }

            return null;
        }

        /// <summary>
        /// Builds a display label. NUMERIC with length 10 and 2 decimals gives "Numeric(10.2)", and
        /// the domain-based form is "Domain:Amount(Numeric(10.2))". A VARCHAR(40) collection gives
        /// "Collection of Varchar(40)". A non-basic type with no composite name keeps the raw enum
        /// text, for example "GX_SDT".
        /// </summary>
        public static string GXTypeToString(SDTLevelDTO level)
        {
            string typeString;

            typeString = level.Type.ToString();
            if (Helper.IsBasic_eDBType(level.Type))
            {
                // Capitalises only the first letter, so LONGVARCHAR becomes "Longvarchar".
                typeString = typeString.Substring(0, 1) + typeString.Substring(1).ToLower();
                if (level.Type == eDBType.NUMERIC)
                    typeString += string.Format("({0}.{1})", level.Length, level.Decimals);
                else if (level.Type == eDBType.VARCHAR || level.Type == eDBType.LONGVARCHAR)
                    typeString += string.Format("({0})", level.Length);
                // The attribute label wins when a level is both attribute- and domain-based.
                if (level.IsAttributeBased)
                    typeString = "Attr:" + level.AttributeName + "(" + typeString + ")";
                else if (level.IsDomainBased)
                    typeString = "Domain:" + level.DomainName + "(" + typeString + ")";
            }
            else if (!string.IsNullOrEmpty(level.CompositeTypeName))
            {
                switch (level.Type)
                {
                    case eDBType.GX_SDT:
                        typeString = level.CompositeTypeName + "(SDT)";
                        break;
                    case eDBType.GX_EXTERNAL_OBJECT:
                        typeString = level.CompositeTypeName + "(ExternalObject)";
                        break;
                    case eDBType.GX_USRDEFTYP:
                        typeString = level.CompositeTypeName ?? "";
                        break;
                    default:
                        typeString = level.CompositeTypeName + "(" + typeString + ")";
                        break;
                }
            }

            if (level.IsCollection)
                typeString = "Collection of " + typeString;

            return typeString;
        }

        /// <summary>
        /// Sets the SDTLevel with the defined domain and all the enumerated values(if any, dictionary)
        /// </summary>
        /// <param name="domainBasedOn"></param>
        /// <param name="newLevel"></param>
        internal static void GetDomainInfo(Domain domainBasedOn, ref SDTLevelDTO newLevel)
        {
            // A new dictionary is always assigned, so any enum values already on newLevel are
            // replaced, not merged. With a null domain, all the domain fields are reset.
            var domainName = string.Empty;
            var domainBased = false;
            var enumerated = false;
            var enumValues = new Dictionary<String, String>();

            GetDomainInfo(domainBasedOn, ref domainName, ref domainBased, ref enumerated, enumValues);

            newLevel.DomainName = domainName;
            newLevel.IsDomainBased = domainBased;
            newLevel.IsEnumerated = enumerated;
            newLevel.EnumValues = enumValues;
        }

        /// <summary>
        /// The property value is lowercased and compared to "yes". Any exception, including a null
        /// value, is logged and treated as coverage disabled.
        /// </summary>
        public static bool IsCoverageEnabled(KBModel envModel)
        {
            try
            {
                string value = envModel.GetPropertyValueString("idGenCodeCoverageInfo");
                return "yes".Equals(value.ToLower());
            }
            catch (Exception e)
            {
                ExceptionManager.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Only the first signature is used. An object with no rules part or no parameters gives an
        /// empty list. Exceptions from GetLevelFromParam, such as the numeric check, are not caught
        /// here.
        /// </summary>
        public static List<SDTLevelDTO> GetParametersInfo(KBObject target)
        {
            var parsLevels = new List<SDTLevelDTO>();
            var rulesPart = GetRulesPart(target);
            if (rulesPart != null && rulesPart.Signatures != null && rulesPart.Signatures.Count > 0 && rulesPart.Signatures[0].Parameters != null)
            {
                foreach (var parameter in rulesPart.Signatures[0].Parameters)
                {
                    SDTLevelDTO level = GetLevelFromParam(parameter);
                    level.IsParameterToCall = true;
                    parsLevels.Add(level);
                }
            }

            return parsLevels;
        }
        /// <summary>
        /// A variable contributes domain, attribute and, when it is neither domain- nor
        /// attribute-based and not basic, its DataTypeString and custom type. An attribute
        /// parameter contributes only its name.
        /// </summary>
        internal static SDTLevelDTO GetLevelFromParam(Parameter param)
        {
            string compositeType = string.Empty;
            AttCustomType sdtCustomType = null;
            bool isDomainBased = false;
            string domainName = string.Empty;
            bool isAttBased = false;
            string attName = string.Empty;
            bool isEnum = false;
            bool isSdtCollection = false;
            string itemName = string.Empty;
            List<SDTLevelDTO> nestedLevels = new List<SDTLevelDTO>();

            var enumValues = new Dictionary<string, string>();

            if (param.Object is Variable)
            {
                var variable = param.Object as Variable;
                GetDomainInfo(variable.DomainBasedOn, ref domainName, ref isDomainBased, ref isEnum, enumValues);
                if (variable.AttributeBasedOn != null)
                {
                    attName = variable.AttributeBasedOn.QualifiedName.ToString();
                    isAttBased = true;
                }
                if (!isDomainBased && !isAttBased && !Helper.IsBasic_eDBType(variable.Type))
                {
                    compositeType = (string)variable.GetPropertyValue("DataTypeString");
                    sdtCustomType = (AttCustomType)variable.GetPropertyValue("ATTCUSTOMTYPE");
                }
            }
            else if (param.IsAttribute)
            {
                attName = param.Name;
                isAttBased = true;
            }

            // Rejects numerics whose length does not exceed their decimals. Length 4 with 4
            // decimals throws; length 5 with 2 is accepted.
            if (param.Object.Type == eDBType.NUMERIC)
                if (param.Object.Length <= param.Object.Decimals)
                    throw new Exception(string.Format(UntranslatedMsgs.NumericVarWrongDefined, param.Object.Name));

            if (param.Object.Type == eDBType.GX_SDT)
            {
                // The composite type string, such as "Customer, Module", is turned into
                // "Module.Customer" before lookup, so the SDT can only be found when the variable
                // branch has set compositeType.
                var sdt = SDT.Get(param.Object.Model, Helper.ToQualifiedName(compositeType));
                if (sdt != null)
                {
                    isSdtCollection = sdt.SDTStructure.Root.IsCollection;
                    itemName = sdt.SDTStructure.Root.CollectionItemName;
                    nestedLevels = SDTHelper.GetSDTLevels(sdt);
                }
            }

            // ReadOnly is true only for out parameters; in and inout parameters stay editable.
            return new SDTLevelDTO(param.Name, string.Empty, param.Object.Type, compositeType,
                param.Object.Length, param.Object.Decimals, param.Object.IsCollection, nestedLevels)
            {
                IsAttributeBased = isAttBased,
                AttributeName = attName,
                IsDomainBased = isDomainBased,
                DomainName = domainName,
                IsEnumerated = isEnum,
                EnumValues = enumValues,
                Signed = param.Object.Signed,
                CustomType = sdtCustomType,
                ReadOnly = param.Accessor == RuleDefinition.ParameterAccess.PARM_OUT,
                IsSDTCollection = isSdtCollection,
                SDTCollectionItemName = itemName,
            };
        }

        /// <summary>
        /// "Name, Ns" becomes "Ns.Name". Input with no comma or more than one comma is passed
        /// through unchanged. A null input throws.
        /// </summary>
        public static QualifiedName ToQualifiedName(string input)
        {
            var parts = input.Split(',');
            if (parts.Length == 2)
            {
                var name = parts[0].Trim();
                var nspace = parts[1].Trim();
                input = nspace + '.' + name;
            }
            return new QualifiedName(input);
        }

        /// <summary>
        /// Creates a new Variable in a fresh VariablesPart built on the attribute. Only the listed
        /// properties are copied, so AttributeBasedOn is not set.
        /// </summary>
        public static Variable ConvertAttributeToVariable(this Attribute attribute)
        {
            Variable varAttribute = new Variable(new Artech.Genexus.Common.Parts.VariablesPart(attribute))
            {
                Name = attribute.Name,
                Length = attribute.Length,
                Decimals = attribute.Decimals,
                Signed = attribute.Signed,
                DomainBasedOn = attribute.DomainBasedOn,
                IsCollection = attribute.IsCollection,
                Type = attribute.Type
            };
            return varAttribute;
        }

        /// <summary>
        /// Only name, type, length, decimals, collection flag and sign are copied; no domain is
        /// carried over from the SDT item.
        /// </summary>
        public static Variable ConvertSDTItemEntityToVariable(this SDTItemEntity field)
        {
            Variable varField = new Variable(new Artech.Genexus.Common.Parts.VariablesPart(field.KBObject))
            {
                Name = field.Name,
                Type = field.Type,
                Length = field.Length,
                Decimals = field.Decimals,
                IsCollection = field.IsCollection,
                Signed = field.Signed
            };
            return varField;
        }
    }
}
