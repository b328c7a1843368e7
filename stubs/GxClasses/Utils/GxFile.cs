// Stand-in for GeneXus.Utils.GxFile of the GeneXus .NET runtime (the File data type: line-by-line text reading).
using System.IO;
using System.Text;

namespace GeneXus.Utils
{
    public class GxFile
    {
        readonly string basePath;
        StreamReader reader;

        /// <param name="basePath">folder that relative sources are taken from (the application's physical path)</param>
        public GxFile(string basePath)
        {
            this.basePath = basePath ?? string.Empty;
            Source = string.Empty;
        }

        public string Source { get; set; }

        string FullPath => Path.Combine(basePath, Source ?? string.Empty);

        public bool Exists()
        {
            return File.Exists(FullPath);
        }

        /// <summary>Opens the file for reading; an empty encoding name means UTF-8 (a byte order mark wins).</summary>
        public void OpenRead(string encoding)
        {
            Close();
            Encoding enc = string.IsNullOrEmpty(encoding) ? Encoding.UTF8 : Encoding.GetEncoding(encoding);
            reader = new StreamReader(FullPath, enc, true);
        }

        public bool Eof => reader == null || reader.EndOfStream;

        public string ReadLine()
        {
            return reader?.ReadLine() ?? string.Empty;
        }

        public void Close()
        {
            reader?.Dispose();
            reader = null;
        }
    }
}
