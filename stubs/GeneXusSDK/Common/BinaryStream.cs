// Stand-in for the binary part data of the GeneXus SDK (Artech.Common): the bytes a part was saved as.
using System.IO;

namespace Artech.Common
{
    public class BinaryStream
    {
        private readonly byte[] data;

        public BinaryStream(byte[] data)
        {
            this.data = data ?? new byte[0];
        }

        public long Length => data.Length;

        public Stream GetStream() => new MemoryStream(data, false);
    }
}
