/*
 * Reads an XML folder-structure file into a tree of DTOs. The single "rootdir" element becomes the
 * root FolderDTO, and nested "dir" elements become child folders recursively. "file" elements of
 * type "SDT" or "proc" become SDT or procedure DTOs, and a procedure's source text is read from
 * the source directory using the file's "source" attribute. The tree is stored in Objects only
 * after a full load succeeds, so LoadFoldersFromXML must run before Objects is read. Failures are
 * written to ConsoleLog and reported as a false return rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.BL.GXTestFramework;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.Common.Utils;
using static Evvidex.GXtest.Common.Misc.Enums;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common;
using Extensions = Evvidex.GXtest.BL.Utils.Extensions;

namespace Evvidex.GXtest.BL.Objects
{
    public class Loader
    {
        /// <summary>
        /// Both paths are set only by the constructor and are read during loading.
        /// </summary>
        private readonly string FolderStructureXMLPath = string.Empty;
        private readonly string SourceCodesDirectoryPath = string.Empty;

        /// <summary>
        /// Assigned by LoadFoldersFromXML only after the whole tree has been built, so a failed
        /// load leaves any earlier value in place.
        /// </summary>
        public TreeNode<KBObjectDTO> Objects { get; set; }

        public Loader(string structureXMLPath, string sourceCodesDirectory)
        {
            FolderStructureXMLPath = structureXMLPath;
            SourceCodesDirectoryPath = sourceCodesDirectory;
        }

        /// <summary>
        /// Loads the folders and objects from an XML structure stored in a file.
        /// </summary>
        /// <returns>True if it can read the file properly, False otherwise.</returns>
        public bool LoadFoldersFromXML()
        {
            // Nothing after this line changes result, so a load that reaches the end always
            // returns true.
            bool result = true;
            XmlDocument doc = new XmlDocument();
            try
            {
                // The stream is closed before the tree is walked. The catches separate XML syntax
                // errors, argument errors (such as an empty path) and any other failure, for
                // example a missing file or denied access, each logged with its own message.
                using (Stream xmlStream = new FileStream(FolderStructureXMLPath, FileMode.Open, FileAccess.Read))
                {
                    doc.Load(xmlStream);
                }
            }
            catch (XmlException e)
            {
                ConsoleLog.AddErrorMessage(UntranslatedMsgs.XmlSyntaxError + e.Message, false);
                return false;
            }
            catch (ArgumentException e)
            {
                ConsoleLog.AddErrorMessage(UntranslatedMsgs.XmlGivenPathError + e.Message, false);
                return false;
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.Message, false);
                return false;
            }

            XmlNodeList root;
            try
            {
                //Read KBStructure
                root = doc.GetElementsByTagName("rootdir");
                // GetElementsByTagName searches the whole document, so "rootdir" must occur
                // exactly once at any depth; zero or two occurrences are both treated as a
                // corrupted file.
                if (root.Count != 1)
                {
                    ConsoleLog.AddErrorMessage(UntranslatedMsgs.FolderStructureFileCorrupted,
                        false);
                    return false;
                }

                //Get root folder info
                var guid = XmlUtils.GetAttributeValue(root[0], "guid");
                TreeNode<KBObjectDTO> rootNode = new TreeNode<KBObjectDTO>(new FolderDTO(XmlUtils.GetAttributeValue(root[0], "name"), guid, null));

                XmlNodeList children = root[0].ChildNodes;
                // Only direct children named "dir" or "file" are used. Text, comments and other
                // elements are skipped.
                for (int i = 0; i <= children.Count - 1; i++)
                {
                    if (children[i].Name.Equals("dir"))
                    {
                        CreateFolderStructure(children[i], rootNode);
                    }
                    else if (children[i].Name.Equals("file"))
                    {
                        CreateFileStructure(children[i], rootNode);
                    }
                }

                Objects = rootNode;
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(UntranslatedMsgs.FolderStructureLoadingError + e.Message, false);
                return false;
            }

            return result;
        }

        /// <summary>
        /// Depth-first: each "dir" node becomes a FolderDTO attached to parentNode, and then its
        /// own children are processed under it. A null node or a node that is not "dir" adds
        /// nothing.
        /// </summary>
        private void CreateFolderStructure(XmlNode node, TreeNode<KBObjectDTO> parentNode)
        {
            if (node == null)
            {
                return;
            }

            TreeNode<KBObjectDTO> child;
            if (node.Name.Equals("dir"))
            {
                var guid = XmlUtils.GetAttributeValue(node, "guid");
                // The parent folder's DTO is stored in the child, which is what FolderDTO.Equals
                // compares one level up.
                child = new TreeNode<KBObjectDTO>(new FolderDTO(XmlUtils.GetAttributeValue(node, "name"), guid, parentNode.Item));
                parentNode.AddChild(child);
            }
            else
            {
                return;
            }

            var children = node.ChildNodes;
            for (int i = 0; i <= children.Count - 1; i++)
            {
                if (children[i].Name.Equals("dir"))
                {
                    CreateFolderStructure(children[i], child);
                }
                else if (children[i].Name.Equals("file"))
                {
                    CreateFileStructure(children[i], child);
                }
            }
        }

        /// <summary>
        /// The "type" attribute selects the DTO. Any value other than "SDT" or "proc" adds no node.
        /// </summary>
        private void CreateFileStructure(XmlNode node, TreeNode<KBObjectDTO> parent)
        {
            var nodeType = XmlUtils.GetAttributeValue(node, "type");

            switch (nodeType)
            {
                case "SDT":
                    var sdtChild = new TreeNode<KBObjectDTO>(CreateSDT(node, parent.Item));
                    parent.AddChild(sdtChild);
                    break;
                case "proc":
                    var procedureChild = new TreeNode<KBObjectDTO>(CreateProcedure(node, parent.Item));
                    parent.AddChild(procedureChild);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Builds the procedure from the name, guid and rules attributes and from the text of the
        /// file named by "source". It then adds one VariableDTO for each direct "var" child and one
        /// name/value pair for each child of the first "properties" element.
        /// </summary>
        private ProcedureDTO CreateProcedure(XmlNode procedureXmlNode, [Optional] KBObjectDTO parentFolder)
        {
            var name = XmlUtils.GetAttributeValue(procedureXmlNode, "name");
            var guid = XmlUtils.GetAttributeValue(procedureXmlNode, "guid");
            var fileName = XmlUtils.GetAttributeValue(procedureXmlNode, "source");
            string source = FileReaderUtils.GetContentFromFile(this.SourceCodesDirectoryPath, fileName);
            string rules = XmlUtils.GetAttributeValue(procedureXmlNode, "rules");

            var procedure = new ProcedureDTO(name, new Guid(guid), source, rules, parentFolder, false);

            //Create variables
            var variables = new List<VariableDTO>();
            var varNodes = procedureXmlNode.SelectNodes("var");
            if (varNodes != null)
            {
                foreach (XmlNode varNode in varNodes)
                {
                    VariableDTO variable;
                    var varName = XmlUtils.GetAttributeValue(varNode, "name");
                    eDBType varType;
                    // The TryParse result is ignored, so a missing or unknown type leaves varType
                    // at the default value of eDBType.
                    Enum.TryParse(XmlUtils.GetAttributeValue(varNode, "type"), out varType);

                    // Composite types carry a compositeTypeName instead of a length and decimal
                    // count.
                    if ((varType == eDBType.SDT_TYPE) || (varType == eDBType.BUSCOMP_TYPE) ||
                        (varType == eDBType.TRANSACTION_TYPE))
                    {
                        var varCompositeTypeName = XmlUtils.GetAttributeValue(varNode, "compositeTypeName");
                        variable = new VariableDTO(varName, varType, varCompositeTypeName);
                    }
                    else if (varType == eDBType.SDT_COLLECTION_TYPE)
                    {
                        var varCompositeTypeName = XmlUtils.GetAttributeValue(varNode, "compositeTypeName");
                        // An SDT collection is built like a composite variable but is also flagged
                        // as a collection.
                        variable = new VariableDTO(varName, varType, varCompositeTypeName) { IsCollection = true };
                    }
                    else
                    {
                        int varLength;
                        // A missing or non-numeric length or decimals value becomes 0.
                        int.TryParse(XmlUtils.GetAttributeValue(varNode, "length"), out varLength);
                        int varDecimals;
                        int.TryParse(XmlUtils.GetAttributeValue(varNode, "decimals"), out varDecimals);
                        variable = new VariableDTO(varName, varType, varLength, varDecimals);
                    }

                    // The XmlNodeList indexer returns null when there is no "properties" element,
                    // which is why the null check follows. Only the first such element is read,
                    // and pairs keep document order, duplicates included.
                    var propertiesOfVarNode = varNode.SelectNodes("properties")[0];
                    if (propertiesOfVarNode != null)
                    {
                        foreach (XmlNode propNode in propertiesOfVarNode.ChildNodes)
                        {
                            var propertyKvp = new KeyValuePair<string, string>(
                                XmlUtils.GetAttributeValue(propNode, "name"),
                                XmlUtils.GetAttributeValue(propNode, "value"));
                            variable.Properties.Add(propertyKvp);
                        }
                    }

                    variables.Add(variable);
                }
            }

            // Always set, to an empty list when there are no "var" children.
            procedure.Variables = variables;

            var properties = new List<KeyValuePair<string, string>>();
            var propertiesNode = procedureXmlNode.SelectNodes("properties")[0];
            if (propertiesNode != null)
            {
                foreach (XmlNode node in propertiesNode.ChildNodes)
                {
                    var kvp = new KeyValuePair<string, string>(XmlUtils.GetAttributeValue(node, "name"),
                        XmlUtils.GetAttributeValue(node, "value"));
                    properties.Add(kvp);
                }
            }

            procedure.Properties = properties;

            return procedure;
        }

        /// <summary>
        /// Reads the SDT's name, GUID (passed on as a string) and properties the same way as for
        /// procedures, then builds its structure under a synthetic "ROOT" level.
        /// </summary>
        private SDTDTO CreateSDT(XmlNode xmlNode, [Optional] KBObjectDTO parentFolder)
        {
            var sdtResult = new SDTDTO(XmlUtils.GetAttributeValue(xmlNode, "name"), XmlUtils.GetAttributeValue(xmlNode, "guid"), parentFolder);

            var properties = new List<KeyValuePair<string, string>>();
            var propertiesNode = xmlNode.SelectNodes("properties")[0];
            if (propertiesNode != null)
            {
                foreach (XmlNode node in propertiesNode.ChildNodes)
                {
                    var kvp = new KeyValuePair<string, string>(XmlUtils.GetAttributeValue(node, "name"),
                        XmlUtils.GetAttributeValue(node, "value"));
                    properties.Add(kvp);
                }
            }

            sdtResult.Properties = properties;

            XmlNode rootNode = xmlNode.SelectNodes("structure")[0];
            // Root is created even when there is no "structure" element, so the returned SDT
            // always has a non-null, non-collection Root.
            var rootLevel = new SDTLevelDTO("ROOT", "", null) { IsCollection = false };

            if (rootNode != null)
            {
                foreach (XmlNode level in rootNode.ChildNodes)
                {
                    //Loads structure recursively.
                    CreateStructureRecursive(level, ref rootLevel);
                }
            }

            sdtResult.Root = rootLevel;
            return sdtResult;
        }

        /// <summary>
        /// Each node becomes a level with its name and description. "isCollection" is parsed, with
        /// a missing or invalid value giving false. A collection recurses into its child nodes as
        /// sub-levels, while a leaf gets its type, composite type name and length, which default as
        /// they do for variables. For example, a collection level "Items" containing a level "Id"
        /// gives ROOT → Items → Id.
        /// </summary>
        private void CreateStructureRecursive(XmlNode node, ref SDTLevelDTO parent)
        {
            if (node == null)
            {
                return;
            }

            var child = new SDTLevelDTO(XmlUtils.GetAttributeValue(node, "name"), XmlUtils.GetAttributeValue(node, "description"), null);
            bool isCollection;
            bool.TryParse(XmlUtils.GetAttributeValue(node, "isCollection"), out isCollection);
            child.IsCollection = isCollection;

            if (isCollection)
            {
                foreach (XmlNode childLevel in node.ChildNodes)
                {
                    CreateStructureRecursive(childLevel, ref child);
                }
            }
            else
            {
                eDBType varType;
                Enum.TryParse(XmlUtils.GetAttributeValue(node, "type"), out varType);
                var typeName = XmlUtils.GetAttributeValue(node, "compositeTypeName");
                int length;
                int.TryParse(XmlUtils.GetAttributeValue(node, "length"), out length);

                child.Type = varType;
                child.CompositeTypeName = typeName;
                child.Length = length;
            }

            // The child is appended only after all of its own sub-levels have been added.
            parent.Levels.Add(child);
        }
    }
}
