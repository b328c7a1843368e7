// Stand-in for GeneXus.XML.GXXMLWriter of the GeneXus .NET runtime (the XMLWriter data type: writes an XML file).
using System.IO;
using System.Text;
using System.Xml;

namespace GeneXus.XML
{
    public class GXXMLWriter
    {
        readonly string basePath;
        string filePath;
        XmlWriter writer;

        /// <param name="basePath">folder that relative file names are taken from (the application's physical path)</param>
        public GXXMLWriter(string basePath)
        {
            this.basePath = basePath ?? string.Empty;
        }

        /// <summary>Names the file to write (created or overwritten on the first write).</summary>
        public void Open(string fileName)
        {
            Close();
            filePath = Path.Combine(basePath, fileName);
        }

        /// <summary>Starts the document with an XML declaration in <paramref name="encoding"/>; standalone 1 = yes, 2 = no, else not stated.</summary>
        public void WriteStartDocument(string encoding, short standalone)
        {
            CreateWriter(string.IsNullOrEmpty(encoding) ? Encoding.UTF8 : Encoding.GetEncoding(encoding), false);
            if (standalone == 1 || standalone == 2)
                writer.WriteStartDocument(standalone == 1);
            else
                writer.WriteStartDocument();
        }

        /// <summary>Writes &lt;name&gt;value&lt;/name&gt;, the value as escaped text.</summary>
        public void WriteElement(string name, string value)
        {
            if (writer == null)
                CreateWriter(Encoding.UTF8, true);
            writer.WriteElementString(name, value);
        }

        public void Close()
        {
            if (writer != null)
            {
                writer.WriteEndDocument();
                writer.Dispose();
            }
            writer = null;
        }

        void CreateWriter(Encoding encoding, bool omitDeclaration)
        {
            writer = XmlWriter.Create(filePath, new XmlWriterSettings { Encoding = encoding, Indent = true, OmitXmlDeclaration = omitDeclaration });
        }
    }
}
