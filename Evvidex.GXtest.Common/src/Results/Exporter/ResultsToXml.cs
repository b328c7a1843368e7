using Evvidex.GXtest.Common.Results.Tests;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Evvidex.GXtest.Common.Results.Exporter
{
    public class ResultsToXml
    {
        public static bool Save(string filePath, IList<SDTestResult> tests)
        {
            using (StringWriter textWriter = new Utf8StringWriter())
            {
                XmlWriterSettings settings = new XmlWriterSettings()
                {
                    Indent = true,
                    Encoding = System.Text.Encoding.UTF8
                };

                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("GXtest.TestCaseCollection");
                    XmlSerializer serializer = new XmlSerializer(typeof(SDTestResult));
                    foreach (var tc in tests)
                    {
                        serializer.Serialize(xmlWriter, tc);
                    }
                    xmlWriter.WriteEndElement();
                }

                File.WriteAllText(filePath, textWriter.ToString());
                return true;
            }
        }

        private class Utf8StringWriter : StringWriter
        {
            public override System.Text.Encoding Encoding => System.Text.Encoding.UTF8;
        }
    }
}
