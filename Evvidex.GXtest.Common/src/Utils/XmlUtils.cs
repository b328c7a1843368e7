/*
 * Gathers XML helpers used around test results: tolerant node readers, schema validation, a
 * structural comparison of two documents, serialization to files and the HTML report builder.
 * XMLCompare strips ignored elements and attributes from both documents in place and compares
 * them. It can retry after sorting children by their name attribute, and on a mismatch it walks
 * both trees to describe where they differ. GenerateHTMLReport creates a folder beside the target
 * HTML file, copies template assets and attachments into it, and runs a serialized copy of the
 * execution result through an XSLT template to write the page.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.Xsl;
using static Evvidex.GXtest.Common.Utils.FileReaderUtils;

namespace Evvidex.GXtest.Common.Utils
{
    public static class XmlUtils
    {
        /// <summary>
        /// A missing attribute or null node makes the lookup throw; the error is written to the
        /// console and an empty string is returned instead.
        /// </summary>
        public static string GetAttributeValue(XmlNode xmlNode, string attributeName)
        {
            string res = string.Empty;
            try
            {
                res = xmlNode.Attributes[attributeName].Value;
            }
            catch (Exception e)
            {
                Console.WriteLine($"error: Could not read attribute value of '{attributeName}' attribute: {e.Message}");
            }
            return res;
        }

        /// <summary>
        /// Same pattern as GetAttributeValue: any failure gives an empty string plus a console
        /// message.
        /// </summary>
        public static string GetInnerText(XmlNode xmlNode)
        {
            string res = string.Empty;
            try
            {
                res = xmlNode.InnerText;
            }
            catch (Exception e)
            {
                Console.WriteLine($"error: Could not get node's inner text: {e.Message}");
            }
            return res;
        }

        /// <summary>
        /// True only if the whole string parses as one XML document; a null or empty string, or
        /// plain text, gives false.
        /// </summary>
        public static bool IsXMLFormatted(string stringToCheck)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(stringToCheck);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The handler throws on any Error-severity message, so this either returns true or throws;
        /// warnings pass silently.
        /// </summary>
        public static bool ValidateXML(XDocument document, XmlSchemaSet schema)
        {
            document.Validate(schema, ValidationEventHandler);
            return true;
        }

        static void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            if (e.Severity == XmlSeverityType.Error) throw new Exception(e.Message);
            return;
        }

        /// <summary>
        /// The deletions change the caller's documents as well as the locals. The ordered retry
        /// only happens when the plain comparison fails and allowDifferentOrder is set, and
        /// differences are described from the ordered trees when that retry ran.
        /// </summary>
        public static bool XMLCompare(XDocument primary, XDocument secondary, out string differences, string[] ignoredElements, string[] ignoredAttributes, bool allowDifferentOrder = false)
        {
            primary = DeleteElementsInXML(primary, ignoredElements);
            primary = DeleteAttributesInXML(primary, ignoredAttributes);
            secondary = DeleteElementsInXML(secondary, ignoredElements);
            secondary = DeleteAttributesInXML(secondary, ignoredAttributes);
            differences = string.Empty;
            bool result = XNode.DeepEquals(primary, secondary);
            if (!result & allowDifferentOrder)
            {
                primary = OrderByName(primary);
                secondary = OrderByName(secondary);
                result = XNode.DeepEquals(primary, secondary);
            }
            if (!result)  differences = GetDifferences(primary.Root, secondary.Root);
            return result;
        }

        /// <summary>
        /// Builds a new document with a UTF-8 declaration, so the input is not changed.
        /// </summary>
        public static XDocument OrderByName(XDocument document)
        {
            return new XDocument(new XDeclaration("1.0", "UTF-8", "yes"),
                                 new object[] { OrderElementsBy(document.Root, "name"), });
        }

        /// <summary>
        /// Elements named testcase and leaf elements are copied unchanged, so children of a
        /// testcase keep their order. Other children are sorted by the string value of the
        /// attribute, and an element without it sorts as null, before any named sibling. Only
        /// attributes and child elements are carried into the rebuilt element.
        /// </summary>
        static XElement OrderElementsBy(XElement element, string attributeName)
        {
            if (element.Name == "testcase") return new XElement(element);
            if (!element.HasElements) return new XElement(element);
            var elementsOrderedByAttribute = from e in (from e in element.Elements()
                                                        orderby (string)e.Attribute(attributeName)
                                                        select e)
                                             select OrderElementsBy(e, attributeName);
            return new XElement(element.Name, new object[] { element.Attributes(),
                                                             elementsOrderedByAttribute, });
        }

        /// <summary>
        /// Pairs children by position and recurses, so the report shows the deepest mismatched
        /// elements. It stops at a level as soon as one side has children and the other has none,
        /// or the child counts differ. Two childless elements that still differ are printed in
        /// full.
        /// </summary>
        static string GetDifferences(XElement e1, XElement e2)
        {
            if (XNode.DeepEquals(e1, e2)) return string.Empty;
            if (e1.HasElements != e2.HasElements)
                return string.Format("First element ({0}) has {1} child elements and second one ({2}) does {3}have them\n", 
                                                    e1.Attribute("name"), e1.HasElements ? string.Empty : "no", 
                                                    e2.Attribute("name"), e2.HasElements ? string.Empty : "not ");
            if (e1.Elements().Count() != e2.Elements().Count())
                return string.Format("First element ({0}) has {1} child elements and second one ({2}) have {3}\n", 
                                        e1.Attribute("name"), e1.Elements().Count(), e2.Attribute("name"), e2.Elements().Count());
            StringBuilder sb = new StringBuilder();
            var c1s = e1.Elements().ToList();
            var c2s = e2.Elements().ToList();
            var count = 0;
            for (; count < c1s.Count; ++count) sb.Append(GetDifferences(c1s[count], c2s[count]));
            if (count == 0) sb.Append($"Differences found in these elements:\n{e1}\n{e2}");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the XmlDocument built from the element rather than its root element; the reader
        /// is disposed once loading is done.
        /// </summary>
        public static XmlNode ToXmlNode(this XElement element)
        {
            using (var xmlReader = element.CreateReader())
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlReader);
                return xmlDoc;
            }
        }

        /// <summary>
        /// Removes each named attribute wherever it occurs; a null document is returned as null.
        /// </summary>
        public static XDocument DeleteAttributesInXML(XDocument document, string[] ignoredAttributes)
        {
            if (document != null) //Removing attributes
                foreach (string ignored in ignoredAttributes)
                    foreach (var la in document.Descendants().Where((XElement e) => e.Attribute(ignored) != null))
                        la.Attribute(ignored).Remove();
            return document;
        }

        /// <summary>
        /// Each entry is either an element name, which removes every such element, or "name.attr",
        /// which blanks that attribute. "image.src" empties src on every image element, and
        /// "image.innerText", in any case, clears each image element's content. Matches are
        /// gathered into a list first, so no element is removed during the lazy Descendants walk.
        /// </summary>
        public static XDocument DeleteElementsInXML(XDocument document, string[] ignoredElements)
        {
            if (document != null) //Removing nodes
                foreach (string element in ignoredElements)
                {
                    string elementName = element;
                    string attributeToDelete = string.Empty;

                    if (element.Contains(".")) //If for instance we need to delete 'image.src', we save its name and its attribute
                    {
                        elementName = element.Split('.')[0];
                        attributeToDelete = element.Split('.')[1];
                    }

                    List<XElement> elements = new List<XElement>();
                    foreach (var e in document.Descendants().Where((XElement e) => e.Name == elementName))
                        elements.Add(e);

                    if (!string.IsNullOrEmpty(attributeToDelete))
                    {
                        if (attributeToDelete.ToLower().Equals("innertext")) //We set its inner text to an empty string
                            elements.ForEach(x => x.Value = string.Empty);
                        else
                            elements.ForEach(x => x.SetAttributeValue(attributeToDelete, string.Empty));
                    }
                    else
                        elements.ForEach(x => x.Remove());
                }
            return document;
        }

        /// <summary>
        /// Keeping whitespace leaves the text as it is in the file when the node is read or saved
        /// back.
        /// </summary>
        public static XmlNode ReadRootNode(string xmlPath)
        {
            XmlDocument xmlDocument = new XmlDocument { PreserveWhitespace = true }; //Not introducing changes in file
            xmlDocument.Load(xmlPath);
            return xmlDocument.DocumentElement;
        }

        /// <summary>
        /// Writes indented UTF-8 XML of the object's runtime type, replacing any existing file.
        /// </summary>
        public static void SaveToFile(object objectToSerialize, string filePath)
        {
            XmlSerializer ser = new XmlSerializer(objectToSerialize.GetType());
            XmlWriter writer = XmlWriter.Create(filePath, new XmlWriterSettings { Encoding = Encoding.UTF8, Indent = true });
            ser.Serialize(writer, objectToSerialize);
            writer.Close();
        }

        /// <summary>
        /// The serialized object is stored as the escaped text of one element named after key, not
        /// as nested XML, so reading it back means parsing that element's value again.
        /// </summary>
        public static void SaveAsSession(string key, object result, string filePath)
        {
            XmlSerializer ser = new XmlSerializer(result.GetType());

            StringWriter stringWriter = new StringWriter();

            ser.Serialize(stringWriter, result);

            stringWriter.Close();

            XDocument session = new XDocument() { Declaration = new XDeclaration("1.0", Encoding.UTF8.EncodingName, string.Empty) };
            XElement xelement = new XElement(key);
            xelement.Value = stringWriter.ToString();
            session.Add(xelement);
            session.Save(filePath);
        }

        /// <summary>
        /// For a target "out/report.html" the folder is "out/report", and assets come from an
        /// "assets" folder next to the template. A missing assets folder only logs an error and the
        /// report is still written.
        /// </summary>
        public static void GenerateHTMLReport(ExecutionResult execution, string templatePath, string targetHtmlPath)
        {
            //first, normalize and get absolute path automatically
            templatePath = Path.GetFullPath(templatePath);
            targetHtmlPath = Path.GetFullPath(targetHtmlPath);

            //build folder path and create directory
            var fileName = Path.GetFileNameWithoutExtension(targetHtmlPath);
            var dirName = Path.GetDirectoryName(targetHtmlPath);
            var targetFolderPath = Path.Combine(dirName, fileName);

            Directory.CreateDirectory(targetFolderPath);

            //copy assets to target folder
            var assetsFolderPath = Path.Combine(Path.GetDirectoryName(templatePath), "assets");
            if (Directory.Exists(assetsFolderPath)) FileReaderUtils.CopyFolderContents(assetsFolderPath, Path.Combine(targetFolderPath, "assets"), true);
            else Console.WriteLine($"error: assets folder missing from file system. Expected location: {assetsFolderPath}");

            //copy all attachments to targetFolder and update references in the execution
            execution = (ExecutionResult)new XmlSerializer(typeof(ExecutionResult), ResultsUtils.resultTypes).Deserialize(new StringReader(ResultsUtils.ExecutionResultToXMLString(execution)));
            if (execution.HasAnyAttachment())
            {
                execution.ReplaceAttachmentPaths(targetFolderPath);
            }

            #region HEADER VARIABLES
            // Serialized after the attachment paths are rewritten, so the template sees the paths
            // relative to the report folder.
            string executionResultXMLString = ResultsUtils.ExecutionResultToXMLString(execution);
            var variables = new List<(string, string)>()
            {
                ("folderName", fileName),
                ("totalExecTime", StringUtils.ToString(execution.End - execution.Start)),
            };

            // The XSLT receives folderName and totalExecTime as parameters; totalExecTime is End
            // minus Start formatted by StringUtils.
            string htmlEntry = TransformXMLToHTML(executionResultXMLString, templatePath, variables);

            File.WriteAllText(targetHtmlPath, htmlEntry);
            #endregion
        }

        /// <summary>
        /// Loads the stylesheet from its text and binds every parameter in the empty namespace, so
        /// the template must declare matching top-level xsl:param names for them to take effect.
        /// </summary>
        static string TransformXMLToHTML(string inputXml, string xsltPath, List<(string,string)> variables)
        {
            var xsltString = File.ReadAllText(xsltPath);

            var xslCompiledTransform = new XslCompiledTransform();

            using (var reader = XmlReader.Create(new StringReader(xsltString)))
            {
                xslCompiledTransform.Load(reader);
            }

            var xsltArgs = new XsltArgumentList();
            variables.ForEach(x => xsltArgs.AddParam(x.Item1, string.Empty, x.Item2));
            StringWriter results = new StringWriter();

            using (XmlReader reader = XmlReader.Create(new StringReader(inputXml)))
            {
                xslCompiledTransform.Transform(reader, xsltArgs, results);
            }

            return results.ToString();
        }
    }
}
