// Stand-in for object helpers of the GeneXus SDK (Artech.Architecture.Common.Objects) used by IDE packages: export items, open/create options, batch operations.
using System;
using Artech.Architecture.Common.Descriptors;

namespace Artech.Architecture.Common.Objects
{
    /// <summary>An item of an export or import: the object's type and kind.</summary>
    public interface IExportItem
    {
        Guid Type { get; }
        KBObjectDescriptor TypeDescriptor { get; }
    }

    /// <summary>An object as an export item.</summary>
    public class ExportItem : IExportItem
    {
        public ExportItem(KBObject obj)
        {
            Type = obj.Type;
            TypeDescriptor = obj.TypeDescriptor;
        }

        public Guid Type { get; }
        public KBObjectDescriptor TypeDescriptor { get; }
    }

    /// <summary>Where to open an object's document: the part to show and a position in it.</summary>
    public class OpenDocumentOptions
    {
        public object Position { get; set; }
        public Guid Part { get; set; }

        /// <summary>Opens the given part of the object's current version.</summary>
        public static OpenDocumentOptions CurrentVersionPart(Guid part) => new OpenDocumentOptions { Part = part };
    }

    /// <summary>What the "new object" dialog creates: the kind, the module, whether to open it.</summary>
    public class CreateObjectOptions
    {
        public Module Module { get; set; }
        public KBObjectDescriptor Type { get; set; }
        public bool OpenAfterwards { get; set; }
        public bool ShowCategories { get; set; }
        public string Name { get; set; }
    }

    /// <summary>Groups the saves of a block into one operation; the stand-in saves each at once.</summary>
    public static class BatchOperationManager
    {
        public static IDisposable ScopedBatchOperation(KBModel model)
        {
            return new Scope();
        }

        private sealed class Scope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}

namespace Artech.Architecture.Common.Resources
{
    /// <summary>The SDK's common icons (the stand-in's are blank images of the default icon size).</summary>
    public static class Icons
    {
        public static System.Drawing.Image Folder { get; } = new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Image FolderOpen { get; } = new System.Drawing.Bitmap(16, 16);
    }
}

namespace Artech.Architecture.Common.Modules
{
    using System.Collections.Generic;
    using System.Linq;
    using Artech.Architecture.Common.Objects;

    /// <summary>Resolves a name typed by the user to an object, as seen from a module.</summary>
    public static class ObjectNameResolver
    {
        public class Resolution
        {
            public KBObject Match { get; internal set; }
        }

        /// <summary>Finds the object of one of the types named <paramref name="name"/> (qualified, or relative to the module, or the only one of that name).</summary>
        public static bool ResolvePossibleTypes(KBModel model, Module module, IEnumerable<Guid> types, string name, out Resolution result)
        {
            result = new Resolution();
            if (string.IsNullOrWhiteSpace(name))
                return false;
            List<Guid> typeList = types.ToList();
            List<KBObject> candidates = model.Objects.Where(o => typeList.Contains(o.Type)).ToList();
            string relative = module == null || module.IsRootModule ? name : module.QualifiedNameString + "." + name;
            result.Match = candidates.FirstOrDefault(o => string.Equals(o.QualifiedNameString, relative, StringComparison.OrdinalIgnoreCase))
                ?? candidates.FirstOrDefault(o => string.Equals(o.QualifiedNameString, name, StringComparison.OrdinalIgnoreCase));
            if (result.Match == null)
            {
                List<KBObject> byName = candidates.Where(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
                if (byName.Count == 1)
                    result.Match = byName[0];
            }
            return result.Match != null;
        }
    }
}
