// Stand-in for modules and folders of the GeneXus SDK (Artech.Architecture.Common.Objects): the KB's tree.
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Descriptors;

namespace Artech.Architecture.Common.Objects
{
    [KBObjectDescriptor("0f2a9c5e-8d1b-4c37-9a6e-1b5d2e7c4a01", "Module", "Module", null, ObjectTypeFlags.None)]
    public class Module : KBObject, IKBObjectParent
    {
        public static readonly Guid ModuleType = new Guid("0f2a9c5e-8d1b-4c37-9a6e-1b5d2e7c4a01");
        private readonly bool isRoot;

        public Module(KBModel model) : base(model, ModuleType)
        {
        }

        internal Module(KBModel model, bool root) : this(model)
        {
            isRoot = root;
            Name = "Root Module";
            if (root)
                Save();
        }

        public override bool IsRootModule => isRoot;

        public override string QualifiedNameString => isRoot ? string.Empty : base.QualifiedNameString;

        /// <summary>The objects directly in this module (folders included, not their content).</summary>
        public IEnumerable<KBObject> Objects => Model.Objects.Where(o => o != this && o.Parent == this).ToList();

        public static Module Get(KBModel model, QualifiedName name)
        {
            if (string.IsNullOrEmpty(name.ObjectName))
                return model.RootModule;
            return model.Objects.OfType<Module>().FirstOrDefault(m => !m.IsRootModule && name.Matches(m));
        }

        public static Module GetRoot(KBModel model) => model.RootModule;

        /// <summary>Whether the object is inside this module, at any depth.</summary>
        public bool IsDescendant(KBObject obj)
        {
            for (KBObject p = obj?.Parent; p != null; p = p.Parent)
            {
                if (p == this)
                    return true;
                if (p.IsRootModule)
                    break;
            }
            return false;
        }
    }

    [KBObjectDescriptor("0f2a9c5e-8d1b-4c37-9a6e-1b5d2e7c4a02", "Folder", "Folder", null, ObjectTypeFlags.None)]
    public class Folder : KBObject, IKBObjectParent
    {
        public static readonly Guid FolderType = new Guid("0f2a9c5e-8d1b-4c37-9a6e-1b5d2e7c4a02");

        public Folder(KBModel model) : base(model, FolderType)
        {
        }

        public IEnumerable<KBObject> Objects => Model.Objects.Where(o => o.Parent == this).ToList();

        public static Folder Get(KBModel model, QualifiedName name) => model.Objects.OfType<Folder>().FirstOrDefault(name.Matches);
    }
}
