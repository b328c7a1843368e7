// Stand-in for the UI package base of the GeneXus SDK (Artech.Architecture.UI.Framework.Packages): editors, command targets, tool windows, KB explorer nodes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Artech.Architecture.BL.Framework.Packages;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.ModelExplorer.Nodes;
using Artech.Common.Framework.Commands;

namespace Artech.Architecture.UI.Framework.Packages
{
    /// <summary>An editor the IDE opens in a document for an object's part.</summary>
    public interface IPartEditor
    {
        /// <summary>Shows the part.</summary>
        void Open(KBObjectPart part);

        /// <summary>Writes what the user edited into the part.</summary>
        void SaveEditor();
    }

    /// <summary>
    /// Base of a UI package. Initialize registers the package with the IDE (UIServices.Packages): the IDE then opens the
    /// package's editors for their parts, asks its command targets about commands, asks it for tool windows and KB explorer nodes.
    /// </summary>
    public abstract class AbstractPackageUI : AbstractPackage
    {
        private static readonly List<AbstractPackageUI> loaded = new List<AbstractPackageUI>();
        private readonly Dictionary<Guid, Type> editors = new Dictionary<Guid, Type>();
        private readonly List<ICommandTarget> commandTargets = new List<ICommandTarget>();

        /// <summary>The package's id: the [Guid] of its class.</summary>
        public Guid Id => GetType().GUID;

        /// <summary>The UI packages initialized, in order.</summary>
        public static IReadOnlyList<AbstractPackageUI> Loaded { get { lock (loaded) return loaded.ToList(); } }

        public IReadOnlyDictionary<Guid, Type> Editors => editors;

        public IReadOnlyList<ICommandTarget> CommandTargets => commandTargets.ToList();

        public override void Initialize(IGxServiceProvider services)
        {
            base.Initialize(services);
            lock (loaded)
            {
                loaded.RemoveAll(p => p.Id == Id);
                loaded.Add(this);
            }
        }

        protected void AddEditor<TEditor>(Guid partType) where TEditor : IPartEditor, new()
        {
            editors[partType] = typeof(TEditor);
        }

        protected void AddCommandTarget(object target)
        {
            commandTargets.Add((ICommandTarget)target);
        }

        public virtual IToolWindow CreateToolWindow(Guid toolWindowId)
        {
            return null;
        }

        public virtual IEnumerable<IModelTreeNode> GetModelTreeNodes(IModelTreeNode node)
        {
            return Enumerable.Empty<IModelTreeNode>();
        }
    }
}
