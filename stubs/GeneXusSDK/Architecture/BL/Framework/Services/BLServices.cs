// Stand-in for the business-layer services of the GeneXus SDK (Artech.Architecture.BL.Framework.Services): import, modules, GeneXus Server client.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common.Helpers.IO;
using GeneXus.Packages.ModuleManager;

namespace Artech.Architecture.BL.Framework.Services
{
    public static class BLServices
    {
        public static KnowledgeManager KnowledgeManager { get; } = new KnowledgeManager();

        public static ModuleManager ModuleManager { get; } = new ModuleManager();

        /// <summary>The GeneXus Server client is present; its server never allows GXtest in the stand-in.</summary>
        public static bool IsTeamDevClientAvailable => TeamDevClient != null;

        public static TeamDevClient TeamDevClient { get; } = new TeamDevClient();
    }

    /// <summary>The GeneXus Server client. The stand-in links to no server that holds a GXtest licence, so it always refuses.</summary>
    public sealed class TeamDevClient
    {
        internal TeamDevClient() { }

        public bool GetServerAllowsGXtest(string serverUrl, string user, string password)
        {
            return false;
        }
    }

    public class KnowledgeManager
    {
        /// <summary>A copy of the object (same kind, parent and parts, properties copied), not yet saved, named after the original.</summary>
        public KBObject Clone(KBObject source)
        {
            KBObject copy = (KBObject)System.Activator.CreateInstance(source.GetType(), source.Model);
            copy.Name = source.Name;
            copy.Description = source.Description;
            copy.Parent = source.Parent;
            foreach (KBObjectPart part in source.Parts)
            {
                KBObjectPart target = copy.Parts.Get(part.Type);
                if (target is Artech.Genexus.Common.Parts.VariablesPart variables)
                {
                    foreach (Artech.Genexus.Common.Variable variable in ((Artech.Genexus.Common.Parts.VariablesPart)part).Variables)
                        variables.Add(variable.Name, Artech.Genexus.Common.Types.DataType.ToText(variable), variable.IsCollection);
                }
                else if (target != null)
                    target.LoadData(part.GetData());
            }
            foreach (string property in source.PropertyManager.StoredPropertyNames)
                copy.SetPropertyValue(property, source.GetPropertyValue(property));
            return copy;
        }

        /// <summary>Imports the objects of an export file (see KBImporter) into the model; false when the file cannot be read.</summary>
        public bool ImportFile(string path, KBModel model, ImportOptions options)
        {
            try
            {
                KBImporter.Import(path, model, options ?? ImportOptions.Default);
                return true;
            }
            catch (System.Exception e) when (e is IOException || e is System.Xml.XmlException || e is System.ArgumentException || e is Artech.Common.Diagnostics.ValidationException)
            {
                CommonServices.Output?.AddErrorLine("General", $"Import of {path} failed: {e.Message}");
                return false;
            }
        }
    }

    /// <summary>Installs module packages into a KB and tells which version a KB has.</summary>
    public class ModuleManager
    {
        private readonly List<IModuleManagerServer> servers = new List<IModuleManagerServer>();

        /// <summary>The module servers: those a host added, else the local folder Packages/Modules of the IDE.</summary>
        public IEnumerable<IModuleManagerServer> ListServers()
        {
            lock (servers)
                return servers.Count > 0 ? servers.ToList() : new List<IModuleManagerServer> { new LocalFileSystemModuleManagerServer(Path.Combine(PathHelper.PackagesPath, "Modules")) };
        }

        public void AddServer(IModuleManagerServer server)
        {
            lock (servers)
                servers.Add(server);
        }

        /// <summary>Imports the package's objects, read-only, into the module named after it, and records the installed version.</summary>
        public void Install(KBModel model, ModulePackage package)
        {
            KBImporter.Import(package.Path, model, new ImportOptions { ReadOnly = true, TargetModule = package.Name, Overwrite = true });
            model.SetPropertyValue(VersionProperty(package), package.Version);
            model.Save();
        }

        /// <summary>The version of the package's module installed in the KB ("" when none).</summary>
        public string GetInstalledVersion(KBModel model, ModulePackage package)
        {
            return model.GetPropertyValueString(VersionProperty(package)) ?? string.Empty;
        }

        private static string VersionProperty(ModulePackage package) => "InstalledModuleVersion:" + package.ID;
    }
}
