// Stand-in for the file-object helper of the GeneXus SDK (Artech.Genexus.Common.Wiki): file objects made from files on disk.
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;

namespace Artech.Genexus.Common.Wiki
{
    public static class BlobKBObjectHelper
    {
        public static WikiFileKBObject CreateFileObject(KBModel model, string path, string name)
        {
            WikiFileKBObject file = new WikiFileKBObject(model) { Name = name };
            file.BlobPart.Load(path);
            file.Save();
            return file;
        }

        public static void UpdateImageObject(BlobPart part, string path, bool save)
        {
            part.Load(path);
            if (save)
                part.KBObject.Save();
        }
    }
}
