/*
 * Records command results and the browser name in an existing report file. Inside that file, the
 * gxtest4 root holds a second XML document stored as escaped text. Each call loads the file,
 * parses that text into its own document, edits it, writes its markup back as the root's text, and
 * saves the file. Nothing is cached between calls, so every report rereads and rewrites the whole
 * file. Failures are caught, and only their stack trace is printed.
 */
using System;
using System.IO;
using System.Xml;
using static Evvidex.GXtest.Webdriver.Dotnet.Utils;
using System.Xml.Serialization;
namespace Evvidex.GXtest.Webdriver.Dotnet
{
    internal class XMLReporter
    {
        private const string rootElementTagName = "gxtest4";
        private const string itemsTagName = "Items";

        /// <summary>
        /// Set once by the constructor; the file must already exist and contain a gxtest4 element
        /// holding the embedded document as text.
        /// </summary>
        private string _gxtest4_filePath = String.Empty;

        internal XMLReporter(string filePathToReport)
        {
            this._gxtest4_filePath = filePathToReport;
        }
        internal void ReportCommandResult(Item commandResult)
        {
            try
            {
                XmlNode commandNode;

                //creates document including commandResult
                StringWriter sw = new StringWriter();
                XmlSerializer xs = new XmlSerializer(typeof(Item));
                // The Item is serialized to a string and reparsed, which gives an XmlNode that can
                // be grafted into the report.
                xs.Serialize(sw, commandResult);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(sw.ToString());
                commandNode = doc.DocumentElement;

                //verifies if it has an Items node, if not it creates one
                XmlDocument gxtest = new XmlDocument();
                gxtest.Load(this._gxtest4_filePath);
                // The outer document's InnerText is the unescaped embedded document, so parsing it
                // yields the tree that actually gets edited.
                string gxtestFileString = gxtest.InnerText;
                XmlDocument gxtestDoc = new XmlDocument();
                gxtestDoc.LoadXml(gxtestFileString);

                XmlNodeList itemsNode = gxtestDoc.GetElementsByTagName(itemsTagName);

                XmlNode itemsToUpdate;
                // The first report creates an Items element under the embedded root. Later reports
                // reuse the first Items element found anywhere in that document.
                if (itemsNode.Count == 0)
                {
                    XmlDocument doc2 = new XmlDocument();
                    doc2.LoadXml("<" + itemsTagName + " />");
                    itemsToUpdate = gxtestDoc.DocumentElement.AppendChild(gxtestDoc.ImportNode(doc2.DocumentElement, true));
                }
                else
                {
                    itemsToUpdate = itemsNode[0];
                }

                //adds the result of the command to the file
                commandNode = itemsToUpdate.OwnerDocument.ImportNode(commandNode, true);
                itemsToUpdate.AppendChild(commandNode);

                //updates the file
                gxtest.GetElementsByTagName(rootElementTagName)[0].InnerText = gxtestDoc.InnerXml;

                gxtest.Save(this._gxtest4_filePath);

            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
        }
        /// <summary>
        /// Writes the browser name only when the embedded document has exactly one Browser element;
        /// with zero or several, the file is neither changed nor saved.
        /// </summary>
        internal void ReportBrowser(string browser)
        {
            try
            {
                //verifies if it already has an element for target Browser, if not it ignores
                XmlDocument gxtest = new XmlDocument();
                gxtest.Load(this._gxtest4_filePath);
                string gxtestFileString = gxtest.InnerText;
                XmlDocument gxtestDoc = new XmlDocument();
                gxtestDoc.LoadXml(gxtestFileString);
                XmlNodeList browserNode = gxtestDoc.GetElementsByTagName("Browser");

                if (browserNode.Count == 1)
                {
                    browserNode[0].InnerText = browser;

                    //updates the file
                    gxtest.GetElementsByTagName(rootElementTagName)[0].InnerText = gxtestDoc.InnerXml;
                    gxtest.Save(this._gxtest4_filePath);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
        }
    }
}
