/*
 * Builds the flat test-data structure for one GeneXus object: a root SDTLevelDTO whose levels are
 * the generated fields, for either a REST test or a unit test. It also records, in a ParamMap per
 * parameter, which generated fields belong to that parameter. Both entry points add fixed leading
 * fields and then walk the parameters of the object's first signature through
 * GetSDTLevelsItemFromParam. That method expands nested SDT and extended-type parameters into
 * member levels and passes each level to Process. Process emits the input, expected and message
 * fields. One fieldNames list is shared across a whole root, and every emitted name is added to it
 * so later names are chosen around earlier ones.
 */
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Utils;
using Artech.Architecture.Common.Collections;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Collections.Dom;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts.SDT;
using Artech.Genexus.Common.Types;
using Artech.Udm.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Genexus.Common;

namespace Evvidex.GXtest.BL.TestGen
{
    static class SDTGen
    {
        /// <summary>
        /// Marker put at the front of a level's Property. Process strips it and keeps the rest as
        /// SDTField.SourceParamType. PropertiesLevels passes "%%specialToken%%Properties", which
        /// therefore yields SourceParamType "Properties".
        /// </summary>
        internal const string SpecialToken = "%%specialToken%%";

        /// <summary>
        /// The REST layout is TestCaseID (character 40), then ExpectedStatusCode (numeric 4), then
        /// User and Password (character 50 each) only when auth is set, then the parameter fields.
        /// One ParamMap per parameter is appended to the caller's paramMaps in signature order.
        /// Only Signatures[0] is read.
        /// </summary>
        public static SDTLevelDTO GetRestSDTLevels(string sdtName, KBObject kBObject, List<ParamMap> paramMaps, bool auth)
        {
            string sdtNamePrefix = string.Empty;

            SDTLevelDTO rootLevel = new SDTLevelDTO(sdtName, sdtNamePrefix)
            {
                IsCollection = false
            };

            // The fixed fields are registered here so that a parameter with the same name gets a
            // different name from ListUtils.GetNameUnused.
            List<string> fieldNames = new List<string>();
            SDTLevelDTO testCaseIdField = new SDTLevelDTO(Common.Misc.Constants.TestCaseID, "Test case identifier", eDBType.CHARACTER, string.Empty, 40, 0, false, new List<SDTLevelDTO>());
            rootLevel.Levels.Add(testCaseIdField);
            fieldNames.Add(testCaseIdField.Name);

            SDTLevelDTO expectedStatusCodeLevel = new SDTLevelDTO(Common.Misc.Constants.ExpectedStatusCode, "Expected status code", eDBType.NUMERIC, string.Empty, 4, 0, false, new List<SDTLevelDTO>());

            rootLevel.Levels.Add(expectedStatusCodeLevel);
            fieldNames.Add(expectedStatusCodeLevel.Name);

            if (auth)
            {
                SDTLevelDTO userField = new SDTLevelDTO("User", "GAM user name", eDBType.CHARACTER, string.Empty, 50, 0, false, new List<SDTLevelDTO>());
                rootLevel.Levels.Add(userField);
                fieldNames.Add(userField.Name);
                SDTLevelDTO passField = new SDTLevelDTO("Password", "GAM password", eDBType.CHARACTER, string.Empty, 50, 0, false, new List<SDTLevelDTO>());
                rootLevel.Levels.Add(passField);
                fieldNames.Add(passField.Name);
            }

            // Rules are read only when the helper reports parameters; with none, the root holds
            // just the fixed fields.
            if (GeneXusWrapper.Helper.ObjectHasParameters(kBObject))
            {
                foreach (Parameter param in GeneXusWrapper.Helper.GetRulesPart(kBObject).Signatures[0].Parameters)
                {
                    ParamMap paramMap = new ParamMap(param);
                    List<SDTLevelDTO> sdtLevels = GetSDTLevelsItemFromParam(ref paramMap, fieldNames);
                    rootLevel.Levels.AddRange(sdtLevels);
                    paramMaps.Add(paramMap);
                }
            }
            return rootLevel;
        }

        /// <summary>
        /// Unit layout: no status code and no credentials. Even TestCaseID is added only when the
        /// rules part has a non-null first signature; otherwise the root is returned with no levels
        /// and paramMaps is left untouched.
        /// </summary>
        public static SDTLevelDTO GetUnitSDTLevels(string sdtName, KBObject kBObject, List<ParamMap> paramMaps)
        {
            string sdtNamePrefix = string.Empty;

            SDTLevelDTO rootLevel = new SDTLevelDTO(sdtName, sdtNamePrefix)
            {
                IsCollection = false
            };
            Artech.Genexus.Common.Parts.RulesPart rules = GeneXusWrapper.Helper.GetRulesPart(kBObject);
            if (rules != null && rules.Signatures != null && rules.Signatures.Count > 0 && rules.Signatures[0] != null)
            {
                List<string> fieldNames = new List<string>();
                SDTLevelDTO testCaseIdField = new SDTLevelDTO(Common.Misc.Constants.TestCaseID, "Test case identifier", eDBType.CHARACTER, string.Empty, 40, 0, false, new List<SDTLevelDTO>());
                rootLevel.Levels.Add(testCaseIdField);
                fieldNames.Add(testCaseIdField.Name);

                foreach (Parameter param in rules.Signatures[0].Parameters)
                {
                    ParamMap paramMap = new ParamMap(param);
                    List<SDTLevelDTO> sdtLevels = GetSDTLevelsItemFromParam(ref paramMap, fieldNames);
                    rootLevel.Levels.AddRange(sdtLevels);
                    paramMaps.Add(paramMap);
                }
            }
            return rootLevel;
        }

        /// <summary>
        /// Turns one parameter into its generated fields and fills paramMap.Variable and
        /// paramMap.Fields along the way. Throws with ParameterOnSelectedObjectVariableError when
        /// the parameter has no Object. There are three cases: a nested SDT type, a supported
        /// extended type, or any other parameter, which becomes a single level.
        /// </summary>
        private static List<SDTLevelDTO> GetSDTLevelsItemFromParam(ref ParamMap paramMap, List<string> fieldNames)
        {
            Parameter param = paramMap.Parameter;
            Evvidex.GXtest.Common.Utils.Utils.NullCheckObjectAndThrowException(param.Object, string.Format(Messages.ParameterOnSelectedObjectVariableError, param.Name));

            List<SDTLevelDTO> fields = new List<SDTLevelDTO>();
            List<SDTLevelDTO> substructureFields = new List<SDTLevelDTO>();
            string sdtType = String.Empty;
            // The type string is read only for variables; for any other parameter object sdtType
            // stays empty when the two checks below run.
            if (param.Object is Variable)
            {
                sdtType = (string)((Variable)param.Object).GetPropertyValue("DataTypeString");
            }
            // For a nested SDT type the parameter itself gets no field. Each member of the
            // referenced sub-structure becomes its own field, and Variable records the parameter
            // name and type string.
            if (param.Object.Type == eDBType.GX_SDT_TYPE && GeneXusWrapper.Helper.IsSDTNestedProp(sdtType))
            {
                paramMap.Variable = new VariableDTO(param.Name, eDBType.GX_SDT_TYPE, sdtType);
                substructureFields = GetSDTSubstructureLevels(param, sdtType);
            }
            else if (param.Object.Type == eDBType.UDT && GeneXusWrapper.Helper.IsExtended_eDBType(param.Object.Type, sdtType))
            {
                substructureFields = GetLevelsForExtendedDataType(param.Name, sdtType);
                paramMap.Variable = new VariableDTO(param.Name, eDBType.UDT, sdtType);

            }
            else
            {
                // Plain parameter: a single level built from the parameter gives one SDTField.
                SDTLevelDTO level = GeneXusWrapper.Helper.GetLevelFromParam(param);
                SDTField field = new SDTField();
                List<SDTLevelDTO> fieldLevels = Process(level, param.Accessor, ref field, fieldNames);
                paramMap.Fields.Add(field);

                fields.AddRange(fieldLevels);
            }
            // substructureFields starts as an empty list, so in the plain case this loop adds
            // nothing. Each member adds one SDTField to paramMap.Fields, in the same order as its
            // levels appear in the result.
            if (substructureFields != null)
            {
                foreach (SDTLevelDTO level in substructureFields)
                {
                    SDTField field = new SDTField();
                    List<SDTLevelDTO> fieldLevels = Process(level, param.Accessor, ref field, fieldNames);
                    paramMap.Fields.Add(field);

                    fields.AddRange(fieldLevels);
                }
            }
            return fields;
        }

        /// <summary>
        /// Produces the fields for one level and fills the SDTField that links them. Example: an
        /// OUT or INOUT level named Total, with no name clash, yields Total (parameter to call),
        /// ExpectedTotal (editable) and MsgTotal (character 100), recorded as Field, Expected and
        /// Msg. An IN level yields only Total. Each name is chosen by GetNameUnused against
        /// fieldNames and then added to it.
        /// </summary>
        private static List<SDTLevelDTO> Process(SDTLevelDTO level, RuleDefinition.ParameterAccess accessor, ref SDTField field, List<string> fieldNames)
        {
            List<SDTLevelDTO> fields = new List<SDTLevelDTO>();
            field.Property = level.Property;
            field.Type = level.Type;
            // Initializable mirrors the source level's ReadOnly flag, so read-only members such as
            // error codes are not marked for initialization.
            field.Initializable = !level.ReadOnly;
            if (!string.IsNullOrEmpty(field.Property) && field.Property.StartsWith(SpecialToken))
            {
                field.SourceParamType = field.Property.Replace(SpecialToken, string.Empty);
            }
            string fieldName = ListUtils.GetNameUnused(level.Name, level.Type.ToString(), fieldNames);
            fieldNames.Add(fieldName);
            // Every emitted level comes from level.Copy(true) and then has its name and flags
            // changed; level itself only has its name, type and property read.
            SDTLevelDTO inputLevel = level.Copy(true);
            inputLevel.Name = fieldName;
            inputLevel.IsParameterToCall = true;
            // Only PARM_OUT makes the input field read-only; IN and INOUT inputs stay editable.
            inputLevel.ReadOnly = (accessor == RuleDefinition.ParameterAccess.PARM_OUT);
            // The flag is cleared here and on the expected copy below.
            inputLevel.CreateSublevels = false;
            fields.Add(inputLevel);
            field.Field = fieldName;

            // Both OUT and INOUT parameters return a value, so they get an expected field and an
            // assertion message field.
            if (accessor != RuleDefinition.ParameterAccess.PARM_IN)
            {
                string expectedFieldName = ListUtils.GetNameUnused("Expected" + level.Name, level.Type.ToString(), fieldNames);
                fieldNames.Add(expectedFieldName);
                SDTLevelDTO expectedLevel = level.Copy(true);
                expectedLevel.Name = expectedFieldName;
                expectedLevel.IsParameterToCall = false;
                expectedLevel.ReadOnly = false;
                expectedLevel.CreateSublevels = false;
                fields.Add(expectedLevel);
                field.Expected = expectedFieldName;

                // The message field is looked up with an empty type string, unlike the input and
                // expected names, which pass the level's type.
                string msgFieldName = ListUtils.GetNameUnused("Msg" + level.Name, string.Empty, fieldNames);
                fieldNames.Add(msgFieldName);
                SDTLevelDTO msgLevel = new SDTLevelDTO(msgFieldName, "Message to show for assertion over field " + level.Name, eDBType.CHARACTER, string.Empty, 100, 0, false, new List<SDTLevelDTO>());
                fields.Add(msgLevel);
                field.Msg = msgFieldName;
            }
            return fields;
        }

        #region Level Methods

        #region SDTSubstructure Methods

        /// <summary>
        /// Resolves a type string to the sub-structure it names. The text after the first comma is
        /// the namespace and the dotted part is the path. Example: "Customer.Addresses, Sales"
        /// gives namespace "Sales", path [Customer, Addresses] and SDT name Customer. Parts after a
        /// second comma are ignored.
        /// </summary>
        private static List<SDTLevelDTO> GetSDTSubstructureLevels(Parameter param, string compositeType)
        {
            string nameSpace = string.Empty;
            string sdtType = compositeType;
            if (compositeType.Contains(","))
            {
                string[] typeParts = compositeType.Split(',');
                nameSpace = typeParts[1].Trim();
                sdtType = typeParts[0].Trim();
            }

            string sdtName = sdtType;
            List<string> path;
            if (sdtType.Contains('.'))
            {
                path = new List<string>(sdtType.Split('.'));
                sdtName = path[0];
            }
            else
            {
                path = new List<string> { sdtType };
            }

            QualifiedName name = string.IsNullOrEmpty(nameSpace) ? new QualifiedName(sdtName) : new QualifiedName(nameSpace, sdtName);
            // root stays null when the parameter is not a Variable or the SDT is not found;
            // FindTargetLevel then returns null and the check below throws
            // CUTFOSDTSubstructureNotFound.
            SDTLevel root = null;
            Variable variableParameter = param.Object as Variable;
            if (variableParameter != null)
            {
                SDT sdt = SDT.Get(variableParameter.Model, name);
                if (sdt != null)
                {
                    root = sdt.SDTStructure.Root;
                }
            }
            // FindTargetLevel removes entries from path as it descends, so path must not be reused
            // afterwards.
            ISDTStructureItem targetSDTLevel = FindTargetLevel(root, path);
            Evvidex.GXtest.Common.Utils.Utils.NullCheckObjectAndThrowException(targetSDTLevel, Messages.CUTFOSDTSubstructureNotFound);

            return GetMirroredLevels(targetSDTLevel);
        }

        /// <summary>
        /// Recursive descent: pathToLeaf[0] must equal the current level's name (case-sensitive).
        /// The front entry is then dropped and the next name is looked up with GetChild. Example:
        /// [Customer, Addresses] matches Customer, drops it, finds child Addresses, recurses with
        /// [Addresses] and returns it. A missing name, a mismatch or a child that is a plain
        /// SDTItem rather than an SDTLevel all yield null.
        /// </summary>
        private static ISDTStructureItem FindTargetLevel(SDTLevel currentLevel, List<string> pathToLeaf)
        {
            if (currentLevel != null)
            {
                if (pathToLeaf.Count > 0)
                {
                    if (currentLevel.Name.Equals(pathToLeaf[0]))
                    {
                        if (pathToLeaf.Count == 1)
                        {
                            return currentLevel;
                        }
                        else
                        {
                            // Removing here mutates the list the caller passed in.
                            pathToLeaf.RemoveAt(0);
                            ISDTStructureItem child = GetChild(currentLevel, pathToLeaf[0]);
                            if (child is SDTLevel childLevel)
                            {
                                // GetChild returns the current level itself when the name is its
                                // collection item name. That case is detected here and returns the
                                // level without recursing, since the recursion would compare the
                                // item name against the level name and fail.
                                if (childLevel.IsCollection && childLevel.CollectionItemName.Equals(pathToLeaf[0]))
                                {
                                    // collection item name is the child name in the path to leaf -> it's the leaf!
                                    return childLevel;
                                }
                                else
                                    return FindTargetLevel(childLevel, pathToLeaf);
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Converts the SDTItem members of the target level into DTOs. The item name is passed as
        /// both field name and Property, so Process later records it as the SDTField's Property. A
        /// target that is not an SDTLevel gives an empty list.
        /// </summary>
        private static List<SDTLevelDTO> GetMirroredLevels(ISDTStructureItem level)
        {
            List<SDTLevelDTO> mirroredLevels = new List<SDTLevelDTO>();
            SDTLevel substructureLevel = level as SDTLevel;

            if (substructureLevel != null)
            {
                IEnumerable<SDTItem> deepestLevelSDTItems = substructureLevel.GetItems<SDTItem>();
                foreach (SDTItem deepestLevelSDTItem in deepestLevelSDTItems)
                {
                    string dataTypeString = (string)deepestLevelSDTItem.GetPropertyValue("DataTypeString");
                    AttCustomType customType = (AttCustomType)deepestLevelSDTItem.GetPropertyValue("ATTCUSTOMTYPE");
                    SDTLevelDTO mirroredLevel = new SDTLevelDTO(deepestLevelSDTItem.Name, deepestLevelSDTItem.Description, deepestLevelSDTItem.Type, dataTypeString, deepestLevelSDTItem.Length, deepestLevelSDTItem.Decimals, deepestLevelSDTItem.Name, false)
                    {
                        CustomType = customType
                    };
                    // Domain details are applied first. For attribute-based items, DomainName is
                    // then replaced with the attribute's qualified name, so this order decides
                    // which name is kept.
                    GeneXusWrapper.Helper.GetDomainInfo(deepestLevelSDTItem.DomainBasedOn, ref mirroredLevel);
                    if (deepestLevelSDTItem.AttributeBasedOn != null)
                    {
                        mirroredLevel.IsAttributeBased = true;
                        mirroredLevel.DomainName = deepestLevelSDTItem.AttributeBasedOn.QualifiedName.ToString();
                    }
                    mirroredLevels.Add(mirroredLevel);
                }
            }
            return mirroredLevels;
        }

        /// <summary>
        /// Lookup order: the level's own collection item name, then child levels, then child items.
        /// The first case-sensitive match wins, and null is returned when nothing matches.
        /// </summary>
        private static ISDTStructureItem GetChild(SDTLevel level, string childName)
        {
            if (level.IsCollection && level.CollectionItemName.Equals(childName))
            {
                return level;
            }
            foreach (SDTLevel child in level.GetItems<SDTLevel>())
            {
                if (child.Name.Equals(childName))
                {
                    return child;
                }
            }
            foreach (SDTItem child in level.GetItems<SDTItem>())
            {
                if (child.Name.Equals(childName))
                {
                    return child;
                }
            }

            return null;
        }
        #endregion

        #region ExtendedDataType Methods

        /// <summary>
        /// The match is exact and case-sensitive on the type string. The parameter name prefixes
        /// every generated field name, while the Property argument keeps the member name on the
        /// extended type.
        /// </summary>
        private static List<SDTLevelDTO> GetLevelsForExtendedDataType(string name, string extendedType)
        {
            switch (extendedType)
            {
                case "DBConnection": return DBConnectionLevels(name);
                case "Directory": return DirectoryLevels(name);
                case "File": return FileLevels(name);
                case "Location": return LocationLevels(name);
                case "MailMessage": return MailMessageLevels(name);
                case "Property": return PropertyLevels(name);
                case "Properties": return PropertiesLevels(name);
                default:
                    throw new Exception("Unsupported Extended Data Type '" + extendedType + "'");
            }
        }

        /// <summary>
        /// For a parameter named Conn this yields ConnConnectionData, ConnDatastoreName,
        /// ConnErrCode, ConnErrDescription, ConnName and ConnPassword. ConnName maps to property
        /// UserName and ConnPassword to UserPassword.
        /// </summary>
        private static List<SDTLevelDTO> DBConnectionLevels(string fieldName)
        {
            List<SDTLevelDTO> sDTLevels = new List<SDTLevelDTO>();
            SDTLevelDTO connectionDataField = new SDTLevelDTO(fieldName + "ConnectionData", "Connection Data", eDBType.CHARACTER, string.Empty, 200, 0, "ConnectionData", false);
            sDTLevels.Add(connectionDataField);

            SDTLevelDTO dataStoreField = new SDTLevelDTO(fieldName + "DatastoreName", "Datastore Name", eDBType.CHARACTER, string.Empty, 200, 0, "DatastoreName", true);
            sDTLevels.Add(dataStoreField);

            SDTLevelDTO errCodeField = new SDTLevelDTO(fieldName + "ErrCode", "Error Code", eDBType.INT32, string.Empty, 5, 0, "ErrCode", true);
            sDTLevels.Add(errCodeField);

            SDTLevelDTO errDescriptionField = new SDTLevelDTO(fieldName + "ErrDescription", "Error Description", eDBType.CHARACTER, string.Empty, 200, 0, "ErrDescription", true);
            sDTLevels.Add(errDescriptionField);

            SDTLevelDTO usernameField = new SDTLevelDTO(fieldName + "Name", "User Name", eDBType.CHARACTER, string.Empty, 200, 0, "UserName", false);
            sDTLevels.Add(usernameField);

            SDTLevelDTO userPasswordField = new SDTLevelDTO(fieldName + "Password", "User Password", eDBType.CHARACTER, string.Empty, 200, 0, "UserPassword", false);
            sDTLevels.Add(userPasswordField);

            return sDTLevels;
        }

        /// <summary>
        /// The source field is named DirSource but maps to property Source.
        /// </summary>
        private static List<SDTLevelDTO> DirectoryLevels(string fieldName)
        {
            List<SDTLevelDTO> sDTLevels = new List<SDTLevelDTO>();

            SDTLevelDTO dirSourceField = new SDTLevelDTO(fieldName + "DirSource", "Directory Source", eDBType.CHARACTER, string.Empty, 100, 0, "Source", false);
            sDTLevels.Add(dirSourceField);

            SDTLevelDTO errCodeField = new SDTLevelDTO(fieldName + "ErrCode", "Error Code", eDBType.INT32, string.Empty, 10, 0, "ErrCode", true);
            sDTLevels.Add(errCodeField);

            SDTLevelDTO errDescriptionField = new SDTLevelDTO(fieldName + "ErrDescription", "Error Description", eDBType.CHARACTER, string.Empty, 100, 0, "ErrDescription", true);
            sDTLevels.Add(errDescriptionField);

            return sDTLevels;
        }

        private static List<SDTLevelDTO> FileLevels(string fieldName)
        {
            List<SDTLevelDTO> sDTLevels = new List<SDTLevelDTO>();

            SDTLevelDTO fileSourceField = new SDTLevelDTO(fieldName + "Source", "File source", eDBType.CHARACTER, string.Empty, 200, 0, "Source", false);
            sDTLevels.Add(fileSourceField);

            SDTLevelDTO errCodeField = new SDTLevelDTO(fieldName + "ErrCode", "Error Code", eDBType.INT32, string.Empty, 10, 0, "ErrCode", true);
            sDTLevels.Add(errCodeField);

            SDTLevelDTO errDescriptionField = new SDTLevelDTO(fieldName + "ErrDescription", "Error Description", eDBType.CHARACTER, string.Empty, 100, 0, "ErrDescription", true);
            sDTLevels.Add(errDescriptionField);

            return sDTLevels;
        }

        /// <summary>
        /// Port, Secure and CancelOnError are INT32 fields; the others are character fields.
        /// </summary>
        private static List<SDTLevelDTO> LocationLevels(string fieldName)
        {
            List<SDTLevelDTO> sDTLevels = new List<SDTLevelDTO>();

            SDTLevelDTO hostSourceField = new SDTLevelDTO(fieldName + "Host", "Location Host", eDBType.CHARACTER, string.Empty, 200, 0, "Host", false);
            sDTLevels.Add(hostSourceField);

            SDTLevelDTO portField = new SDTLevelDTO(fieldName + "Port", "Location Port", eDBType.INT32, string.Empty, 7, 0, "Port", false);
            sDTLevels.Add(portField);

            SDTLevelDTO baseURLSourceField = new SDTLevelDTO(fieldName + "BaseURL", "Location BaseURL", eDBType.CHARACTER, string.Empty, 200, 0, "BaseURL", false);
            sDTLevels.Add(baseURLSourceField);

            SDTLevelDTO secureField = new SDTLevelDTO(fieldName + "Secure", "Location Secure", eDBType.INT32, string.Empty, 2, 0, "Secure", false);
            sDTLevels.Add(secureField);

            SDTLevelDTO cancelOnErrorField = new SDTLevelDTO(fieldName + "CancelOnError", "Location CancelOnError", eDBType.INT32, string.Empty, 2, 0, "CancelOnError", false);
            sDTLevels.Add(cancelOnErrorField);

            return sDTLevels;
        }

        private static List<SDTLevelDTO> MailMessageLevels(string fieldName)
        {
            List<SDTLevelDTO> sDTLevels = new List<SDTLevelDTO>();

            SDTLevelDTO subjectField = new SDTLevelDTO(fieldName + "Subject", "Mail Message Subject", eDBType.CHARACTER, string.Empty, 500, 0, "Subject", false);
            sDTLevels.Add(subjectField);

            // The message text field is sized at 2000000 characters, against 500 for the subject.
            SDTLevelDTO textField = new SDTLevelDTO(fieldName + "Text", "Mail Message Text", eDBType.CHARACTER, string.Empty, 2000000, 0, "Text", false);
            sDTLevels.Add(textField);
            return sDTLevels;
        }

        /// <summary>
        /// Both members are created with the same final constructor flag as the error fields of the
        /// other extended types.
        /// </summary>
        private static List<SDTLevelDTO> PropertyLevels(string fieldName)
        {
            List<SDTLevelDTO> sDTLevels = new List<SDTLevelDTO>();

            SDTLevelDTO keyField = new SDTLevelDTO(fieldName + "Key", "Property Key", eDBType.CHARACTER, string.Empty, 100, 0, "Key", true);
            sDTLevels.Add(keyField);

            SDTLevelDTO valueField = new SDTLevelDTO(fieldName + "Value", "Property Value", eDBType.CHARACTER, string.Empty, 200, 0, "Value", true);
            sDTLevels.Add(valueField);

            return sDTLevels;
        }

        private static List<SDTLevelDTO> PropertiesLevels(string fieldName)
        {
            List<SDTLevelDTO> sDTLevels = new List<SDTLevelDTO>();

            // A single JSON text field stands in for the whole collection. Its Property carries
            // SpecialToken, so Process sets SourceParamType to "Properties" for this field.
            SDTLevelDTO jsonField = new SDTLevelDTO(fieldName + "AsJson", "Properties as json => i.e.: {\"propKey\":\"propValue\",\"prop2Key\":\"prop2Value\"}", eDBType.CHARACTER, string.Empty, 100, 0, "%%specialToken%%Properties", false);
            sDTLevels.Add(jsonField);

            return sDTLevels;
        }
        #endregion

        #endregion

    }
}
