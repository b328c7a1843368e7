// Stand-in for the qualified name of a KB object in the GeneXus SDK (Artech.Architecture.Common.Objects): module path plus name.
using System;

namespace Artech.Architecture.Common.Objects
{
    public class QualifiedName
    {
        /// <summary>Parses "Module.SubModule.Name" (the module path is absolute from the root module).</summary>
        public QualifiedName(string qualifiedName)
        {
            qualifiedName = (qualifiedName ?? string.Empty).Trim();
            int lastDot = qualifiedName.LastIndexOf('.');
            ModuleName = lastDot > 0 ? qualifiedName.Substring(0, lastDot) : string.Empty;
            ObjectName = lastDot > 0 ? qualifiedName.Substring(lastDot + 1) : qualifiedName;
        }

        public QualifiedName(string moduleName, string name)
        {
            ModuleName = moduleName ?? string.Empty;
            ObjectName = name;
        }

        public QualifiedName(Module module, string name)
            : this(module?.QualifiedNameString, name)
        {
        }

        /// <summary>A name scoped by a guid: a module's guid, or the kind of objects that belong to no module.</summary>
        public QualifiedName(Guid scope, string name)
        {
            Scope = scope;
            ModuleName = string.Empty;
            ObjectName = name;
        }

        public string ModuleName { get; }
        public string ObjectName { get; }
        public Guid? Scope { get; }

        public override string ToString() => string.IsNullOrEmpty(ModuleName) ? ObjectName : ModuleName + "." + ObjectName;

        public override bool Equals(object obj) => obj is QualifiedName other && string.Equals(ToString(), other.ToString(), StringComparison.OrdinalIgnoreCase) && Scope == other.Scope;
        public override int GetHashCode() => ToString().ToLowerInvariant().GetHashCode();

        /// <summary>Whether the object carries this name.</summary>
        public bool Matches(KBObject obj)
        {
            if (obj == null || !string.Equals(obj.Name, ObjectName, StringComparison.OrdinalIgnoreCase))
                return false;
            if (Scope.HasValue)
                return obj.Type == Scope.Value || obj.ModuleGuid == Scope.Value;
            string module = obj.IsRootModule ? null : obj.Module?.QualifiedNameString ?? string.Empty;
            return module != null && string.Equals(module, ModuleName, StringComparison.OrdinalIgnoreCase);
        }
    }

    public class ResolveResult
    {
        public ResolveResult(KBObject match)
        {
            Match = match;
        }

        public KBObject Match { get; }
    }

    public class KBObjectSavePreferences
    {
        public bool ForceSave { get; set; }
        public bool CreateNewVersion { get; set; }
    }
}
