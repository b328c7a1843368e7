/*
 * Turns GeneXus structured data type definitions into SDTLevelDTO descriptions, and turns JSON
 * values into data provider assignment code. GetLevelDTO picks one top-level item by name, while
 * GetSDTLevels describes each top-level item or level. Both hand plain items to
 * GetLevelFromSDTItem, which records domain, attribute, enumeration and custom type details.
 * GetGXCodeFromJSon takes a JSON value plus the SDTLevelDTO of its target and rewrites it line by
 * line into data provider syntax, using ConvertToDataProviderLine for key and value lines.
 */
namespace Evvidex.GXtest.BL.GeneXusWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using Evvidex.GXtest.BL.Objects;
    using Evvidex.GXtest.Common.Utils;
    using Artech.Common.Helpers.Structure;
    using Artech.Genexus.Common;
    using Artech.Genexus.Common.CustomTypes;
    using Artech.Genexus.Common.Objects;
    using Artech.Genexus.Common.Parts.SDT;
    using GeneXus.Utils;

    /// <summary>
    /// Provides helper methods to handle GX structured data (sdt)
    /// </summary>
    public static class SDTHelper
    {
        /// <summary>
        /// From an object try to obtain a <see cref="SDTLevelDTO" />. Traverse recursivelly the nodes of the structure
        /// and concat the name of each leaf with the character ".".
        /// </summary>
        /// <param name="sdt">the object to read</param>
        /// <param name="levelName">the desired level name</param>
        /// <returns>the <see cref="SDTLevelDTO" /> or null</returns>
        public static SDTLevelDTO GetLevelDTO(SDT sdt, string levelName)
        {
            if (sdt == null)
            {
                throw new ArgumentNullException("sdt");
            }

            if (string.IsNullOrEmpty(levelName))
            {
                throw new ArgumentException("'levelName' cannot be null or empty", "levelName");
            }

            // Only the root's direct items are searched, and names are compared with
            // case-sensitive ==, so a nested name or a differently cased name gives null; the
            // first match wins.
            IStructureItem levelItem = sdt.SDTStructure.Root.Items.FirstOrDefault(lvl => lvl.Name == levelName);
            if (levelItem != null)
            {
                // A match that is a level rather than a plain item is not an SDTItem and also
                // yields null.
                SDTItem item = levelItem as SDTItem;
                if (item != null)
                {
                    return GetLevelFromSDTItem(item);
                }
            }

            return null;
        }

        /// <summary>
        /// From an object try to obtain a <see cref="List{SDTLevelDTO}" />. Traverse recursivelly the nodes of the structure
        /// and concat the name of each leaf with the character ".".
        /// </summary>
        /// <param name="sdt">the object to read</param>
        /// <returns>the <see cref="List{SDTLevelDTO}" /> or null</returns>
        public static List<SDTLevelDTO> GetSDTLevels(SDT sdt)
        {
            List<SDTLevelDTO> dtoResult = new List<SDTLevelDTO>();
            foreach (IStructureItem item in sdt.SDTStructure.Root.Items)
            {
                // The cast throws InvalidCastException for a root item that does not implement
                // ISDTStructureItem; items that are neither SDTItem nor SDTLevel are skipped.
                ISDTStructureItem strItem = (ISDTStructureItem)item;

                if (strItem is SDTItem sdtItem)
                {
                    dtoResult.Add(GetLevelFromSDTItem(sdtItem));
                }
                else if (strItem is SDTLevel level)
                {
                    // A level is described without reading its children: its DTO gets the OBJ_TYPE
                    // property as type name, zero length and decimals, the collection flag set to
                    // true and an empty child list.
                    string sdtName = (string)level.GetPropertyValue("OBJ_TYPE");

                    dtoResult.Add(new SDTLevelDTO(
                            level.Name,
                            level.Description,
                            eDBType.GX_SDT_LEVEL,
                            sdtName,
                            0,
                            0,
                            true,
                            new System.Collections.Generic.List<SDTLevelDTO>()));
                }
            }

            return dtoResult;
        }

        internal static SDTLevelDTO GetLevelFromSDTItem(SDTItem item)
        {
            string gxTypeName = string.Empty;
            AttCustomType gxCustomType = null;
            bool isDomainBased = false;
            string domainName = string.Empty;
            bool isAttributeBased = false;
            string attName = string.Empty;
            bool isEnumerated = false;
            Dictionary<string, string> dctEnumedValues = new Dictionary<string, string>();

            if (item != null)
            {
                // GetDomainInfo fills the domain name, the domain and enumeration flags (through
                // ref) and the enum values (into the dictionary).
                Helper.GetDomainInfo(item.DomainBasedOn, ref domainName, ref isDomainBased, ref isEnumerated, dctEnumedValues);

                if (item.AttributeBasedOn != null)
                {
                    attName = item.AttributeBasedOn.QualifiedName.ToString();
                    isAttributeBased = true;
                }

                // The type name string and custom type are read only for items based on neither a
                // domain nor an attribute whose type Helper.IsBasic_eDBType rejects; otherwise
                // they stay empty and null.
                if (!isDomainBased && !isAttributeBased && !Helper.IsBasic_eDBType(item.Type))
                {
                    gxTypeName = (string)item.GetPropertyValue("DataTypeString");
                    gxCustomType = (AttCustomType)item.GetPropertyValue("ATTCUSTOMTYPE");
                }
            }

            // Numeric items need more length than decimals: length 5 with 2 decimals passes, but
            // length 2 with 2 decimals throws with the item name in the message.
            if (item.Type == eDBType.NUMERIC && item.Length <= item.Decimals)
            {
                throw new Exception(string.Format(Common.UntranslatedMsgs.NumericVarWrongDefined, item.Name));
            }

            // Items get an empty description and an empty child list, so nested structure below an
            // item is not expanded here.
            return new SDTLevelDTO(
                    item.Name,
                    string.Empty,
                    item.Type,
                    gxTypeName,
                    item.Length,
                    item.Decimals,
                    item.IsCollection,
                    new System.Collections.Generic.List<SDTLevelDTO>())
            {
                IsAttributeBased = isAttributeBased,
                AttributeName = attName,
                IsDomainBased = isDomainBased,
                DomainName = domainName,
                IsEnumerated = isEnumerated,
                EnumValues = dctEnumedValues,
                Signed = item.Signed,
                CustomType = gxCustomType,
            };
        }

        /// <summary>
        /// Gets a JSon String with a format that works as input to load a sdt level of a certain type by reading json
        /// </summary>
        /// <param name="obtained"> the JSon string </param>
        /// <param name="level">the parent level of this level passed as json</param>
        /// <returns>the string containing the code to assign values </returns>
        public static string GetGXCodeFromJSon(string obtained, SDTLevelDTO level)
        {
            if (string.IsNullOrEmpty(obtained))
            {
                throw new ArgumentException("'obtained' cannot be null or empty", "obtained");
            }

            // a single image, video or audio value is its URI, not JSON
            bool singleMedia = !level.IsCollection && (level.Type == eDBType.IMAGE || level.Type == eDBType.VIDEO || level.Type == eDBType.AUDIO);
            if (!singleMedia)
                obtained = JsonHelper.FormatJson(obtained);
            StringBuilder auxiliarLoadCode = new StringBuilder();

            // adds the levels code in the data provider code
            foreach (string line in obtained.Split(StringUtil.NewLine().ToCharArray()))
            {
                string value = line.Trim();
                if (!string.IsNullOrEmpty(value))
                {
                    if (level.IsCollection && !string.IsNullOrEmpty(value))
                    {
                        // Inside a collection, the trailing commas that separate elements are
                        // dropped before matching. For a VARCHAR collection, the lines [, "x", "y"
                        // and ] become {, Item = 'x', Item = 'y' and }.
                        value = value.TrimEnd(',');
                        if (value == "[")
                        {
                            auxiliarLoadCode.AppendLine("{");
                        }
                        else if (value == "]")
                        {
                            auxiliarLoadCode.AppendLine("}");
                        }
                        else if (value == "{")
                        {
                            // Each object element of a collection opens with Item, followed by its
                            // brace on the next line.
                            auxiliarLoadCode.AppendLine("Item\n{");
                        }
                        else if (value == "}")
                        {
                            auxiliarLoadCode.AppendLine("}");
                        }
                        else
                        {
                            // Quotes are stripped only for non-SDT elements; SDT element lines
                            // keep them and go whole to ConvertToDataProviderLine.
                            if (level.Type != eDBType.GX_SDT)
                            {
                                value = value.Trim('\"', '\'');
                            }

                            string delimiter = string.Empty;

                            if (level.IsEnumerated)
                            {
                                // An enumerated value is prefixed with the domain name, so value
                                // Red in domain Colors becomes Colors.Red, and it gets no
                                // delimiter.
                                value = level.DomainName + "." + value;
                            }
                            else
                            {
                                switch (level.Type)
                                {
                                    case eDBType.CHARACTER:
                                    case eDBType.VARCHAR:
                                    case eDBType.LONGVARCHAR:
                                        delimiter = "'";
                                        break;
                                    case eDBType.DATETIME:
                                    case eDBType.DATE:
                                        // Every T in the value is replaced by a space, not only
                                        // the date and time separator, and the value is wrapped in
                                        // #.
                                        value = value.Replace("T", " ");
                                        delimiter = "#";
                                        break;
                                    case eDBType.GUID:
                                        // A GUID is wrapped in a GUID.FromString call, and media
                                        // values become a braced URI assignment; numeric and other
                                        // types fall through with no delimiter.
                                        value = "GUID.FromString('" + value + "')";
                                        break;
                                    case eDBType.IMAGE:
                                        value = "{\nImageURI = '" + value + "'\n}";
                                        break;
                                    case eDBType.GX_SDT:
                                        value = ConvertToDataProviderLine(value);
                                        break;
                                    case eDBType.VIDEO:
                                        value = "{\nVideoURI = '" + value + "'\n}";
                                        break;
                                    case eDBType.AUDIO:
                                        value = "{\nAudioURI = '" + value + "'\n}";
                                        break;
                                }
                            }

                            // SDT elements are written as their converted field line on its own,
                            // while other elements become Item = delimiter value delimiter.
                            if (level.Type == eDBType.GX_SDT)
                            {
                                auxiliarLoadCode.AppendLine(value);
                            }
                            else
                            {
                                auxiliarLoadCode.AppendLine("Item = " + delimiter + value + delimiter);
                            }
                        }
                    }
                    else
                    {
                        // Outside collections, any line containing a colon is a field and becomes
                        // key = value. Single media is excluded because its URI can itself contain
                        // a colon.
                        if (value.Contains(":") && !singleMedia)
                        {
                            value = value.TrimEnd(',');
                            auxiliarLoadCode.AppendLine(ConvertToDataProviderLine(value));
                        }
                        else if (value == "{" || value == "}")
                        {
                            // Object braces outside collections pass through unchanged.
                            auxiliarLoadCode.AppendLine(value);
                        }
                        else
                        {
                            // The remaining lines are bare scalar values: media types get the
                            // braced URI assignment with quotes removed, and other types are
                            // written as they are, JSON quotes included.
                            switch (level.Type)
                            {
                                case eDBType.IMAGE:
                                    value = "{\nImageURI = '" + value.Trim('\"', '\'') + "'\n}";
                                    break;
                                case eDBType.VIDEO:
                                    value = "{\nVideoURI = '" + value.Trim('\"', '\'') + "'\n}";
                                    break;
                                case eDBType.AUDIO:
                                    value = "{\nAudioURI = '" + value.Trim('\"', '\'') + "'\n}";
                                    break;
                            }

                            auxiliarLoadCode.AppendLine($"{value}");
                        }
                    }
                }
            }

            // The final trim drops the trailing line break added by the last AppendLine.
            return auxiliarLoadCode.ToString().Trim();
        }

        /// <summary>
        /// Takes a string like 'NroConsultoEmerg:453' and returns a string like 'NroConsultoEmerg=453'.
        /// This is used to normalize the json inputs for sdt and transactions.
        /// </summary>
        /// <param name="source">the source string</param>
        /// <returns>the converted string</returns>
        public static string ConvertToDataProviderLine(string source)
        {
            // if string value
            if (JsonHelper.StringField.IsMatch(source))
            {
                Match m = JsonHelper.StringField.Match(source);
                // When the string pattern matches, its key and value groups are written as key =
                // "value", keeping the text quoted.
                source = string.Format("{0} = \"{1}\"", m.Groups["key"], m.Groups["value"]);
            }
            else if (JsonHelper.NotStringField.IsMatch(source))
            {
                Match m = JsonHelper.NotStringField.Match(source);
                // When the non-string pattern matches, the value is written without quotes.
                source = string.Format("{0} = {1}", m.Groups["key"], m.Groups["value"]);
            }

            // A line that matches neither pattern is returned unchanged.
            return source;
        }
    }
}
