// Stand-in for the local module server of the GeneXus IDE (GeneXus.Packages.ModuleManager): module packages found in a folder.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Artech.Architecture.Common.Services;

namespace GeneXus.Packages.ModuleManager
{
    /// <summary>
    /// Lists the module packages of a folder: XML files whose root is
    /// &lt;ModulePackage id="..." name="..." version="..."&gt; holding the module's objects (the import format of BLServices.KnowledgeManager).
    /// </summary>
    public class LocalFileSystemModuleManagerServer : IModuleManagerServer
    {
        public LocalFileSystemModuleManagerServer(string folder)
        {
            Folder = folder;
        }

        public string Folder { get; }
        public string Name => "Local (" + Folder + ")";

        public IEnumerable<ModulePackage> List()
        {
            List<ModulePackage> packages = new List<ModulePackage>();
            if (!Directory.Exists(Folder))
                return packages;
            foreach (string file in Directory.GetFiles(Folder))
            {
                ModulePackage package = Read(file);
                if (package != null)
                    packages.Add(package);
            }
            return packages;
        }

        public static ModulePackage Read(string file)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(file))
                {
                    reader.MoveToContent();
                    if (reader.LocalName != "ModulePackage")
                        return null;
                    return new ModulePackage { ID = reader.GetAttribute("id"), Name = reader.GetAttribute("name"), Version = reader.GetAttribute("version"), Path = file };
                }
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
