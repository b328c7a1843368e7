// Stand-in for GeneXus.XML.GXXMLReader of the GeneXus .NET runtime (the XMLReader data type: element-by-element reading).
using System.IO;
using System.Text;
using System.Xml;

namespace GeneXus.XML
{
    public class GXXMLReader
    {
        readonly string basePath;
        XmlReader reader;
        bool pending;

        /// <param name="basePath">folder that relative file names are taken from (the application's physical path)</param>
        public GXXMLReader(string basePath)
        {
            this.basePath = basePath ?? string.Empty;
            Name = string.Empty;
            Value = string.Empty;
        }

        /// <summary>Name of the element last read.</summary>
        public string Name { get; private set; }

        /// <summary>Text content of the element last read ("" when it holds child elements only).</summary>
        public string Value { get; private set; }

        public void Open(string fileName)
        {
            Close();
            pending = false;
            reader = XmlReader.Create(Path.Combine(basePath, fileName), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
        }

        /// <summary>Moves to the next element and reads its text; returns 1, or 0 at the end of the document.</summary>
        public short Read()
        {
            Name = string.Empty;
            Value = string.Empty;
            if (reader == null)
                return 0;
            if (!pending && !reader.Read())
                return 0;
            pending = false;
            while (reader.NodeType != XmlNodeType.Element)
                if (!reader.Read())
                    return 0;
            Name = reader.LocalName;
            if (reader.IsEmptyElement)
                return 1;
            StringBuilder text = new StringBuilder();
            while (reader.Read() && (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA
                   || reader.NodeType == XmlNodeType.Whitespace || reader.NodeType == XmlNodeType.SignificantWhitespace))
                text.Append(reader.Value);
            pending = true;
            bool childFollows = reader.NodeType == XmlNodeType.Element;
            Value = childFollows && text.ToString().Trim().Length == 0 ? string.Empty : text.ToString();
            return 1;
        }

        public void Close()
        {
            reader?.Dispose();
            reader = null;
        }
    }
}
