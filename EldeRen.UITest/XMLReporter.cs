using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

namespace EldeRen.UITest
{
	/// <summary>
	/// Writes the results in an XML file.
	/// </summary>
	internal class XMLReporter
	{
		private string _gxtest4_filePath = string.Empty;
		private const string itemsTagName = "Items";
		private const string rootElementTagName = "gxtest4";

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="filePathToReport">File path to report the results.</param>
		internal XMLReporter(string filePathToReport)
		{
			_gxtest4_filePath = filePathToReport;
		}

		/// <summary>
		/// Adds the result of a command.
		/// </summary>
		/// <param name="commandResult">Command result.</param>
		internal void ReportCommandResult(Item commandResult)
		{
			try
			{
				System.Xml.XmlNode commandresXml;
				System.IO.StringWriter writer = new System.IO.StringWriter();
				System.Xml.Serialization.XmlSerializer commandResSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Item));
				commandResSerializer.Serialize(writer, commandResult);

				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.LoadXml(writer.ToString());
				commandresXml = doc.DocumentElement;

				System.Xml.XmlDocument docMain = new System.Xml.XmlDocument();
				docMain.Load(_gxtest4_filePath);
				// The file stores the results document as text under its root, so that text is
				// parsed as a second XML document.
				string documentContent = docMain.InnerText;

				System.Xml.XmlDocument resultsdoc = new System.Xml.XmlDocument();
				resultsdoc.LoadXml(documentContent);

				System.Xml.XmlNodeList itemsList = resultsdoc.GetElementsByTagName(itemsTagName);
				System.Xml.XmlNode itemsXmlNode;

				// The first report creates the Items element; later reports append to the first
				// one found.
				if (itemsList.Count == 0)
				{
					itemsXmlNode = resultsdoc.CreateElement(itemsTagName);
					resultsdoc.DocumentElement.AppendChild(itemsXmlNode);
				}
				else
				{
					itemsXmlNode = itemsList[0];
				}

				// The node belongs to another document and must be imported before it can be
				// appended.
				commandresXml = itemsXmlNode.OwnerDocument.ImportNode(commandresXml, true);
				itemsXmlNode.AppendChild(commandresXml);

				// Replace the content.
				docMain.GetElementsByTagName(rootElementTagName)[0].InnerText = resultsdoc.InnerXml;

				// Save the file.
				docMain.Save(_gxtest4_filePath);
			}
			catch (Exception ex)
			{
				// Any failure is only printed, and the file is unchanged because saving is the
				// last step.
				Console.WriteLine(ex.StackTrace);
			}
		}

		/// <summary>
		/// Adds the browser used in the test.
		/// </summary>
		/// <param name="browser">Browser.</param>
		internal void ReportBrowser(string browser)
		{
			try
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.Load(_gxtest4_filePath);
				string documentContent = doc.InnerText;

				// Create the new document to use the GetElementsByName.
				System.Xml.XmlDocument browserdoc = new System.Xml.XmlDocument();
				browserdoc.LoadXml(documentContent);

				System.Xml.XmlNodeList browserNodeList = browserdoc.GetElementsByTagName("Browser");

				// The browser is written only when exactly one Browser element exists; otherwise
				// the file is left as is.
				if (browserNodeList.Count == 1)
				{
					browserNodeList[0].InnerText = browser;

					// Replace the content.
					doc.GetElementsByTagName(rootElementTagName)[0].InnerText = browserdoc.InnerXml;

					// Save the file.
					doc.Save(_gxtest4_filePath);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.StackTrace);
			}
		}
	}

}
