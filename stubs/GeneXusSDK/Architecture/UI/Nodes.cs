// Stand-in for the KB explorer nodes of the GeneXus SDK (Artech.Architecture.UI.Framework.ModelExplorer.Nodes).
using System.Collections.Generic;
using System.Drawing;
using Artech.Architecture.Common.Objects;

namespace Artech.Architecture.UI.Framework.ModelExplorer.Nodes
{
    /// <summary>A node of the KB explorer: its text and its child nodes.</summary>
    public interface IModelTreeNode
    {
        string Text { get; }
        IEnumerable<IModelTreeNode> Nodes { get; }
    }

    /// <summary>The node of an object.</summary>
    public class ObjectNode : IModelTreeNode
    {
        public ObjectNode(KBObject obj, bool showChildren)
        {
            Object = obj;
            ShowChildren = showChildren;
        }

        public KBObject Object { get; }
        public bool ShowChildren { get; }
        public virtual string Text => Object.Name;

        /// <summary>The children the packages add under the object (the KB explorer asks them when it loads the node).</summary>
        public IEnumerable<IModelTreeNode> Nodes => Services.UIServices.ModelTree.GetModelTree().GetNodes(Object);

        public static ObjectNode Create(KBObject obj, bool showChildren) => new ObjectNode(obj, showChildren);

        public override string ToString() => Text;
    }

    /// <summary>A node that stands for no object: a text, an image and the nodes its ReloadNodes gives.</summary>
    public class VirtualNode : IModelTreeNode
    {
        public VirtualNode(string text, Bitmap image, bool hasChildren)
        {
            Text = text;
            Image = image;
            HasChildren = hasChildren;
        }

        public string Text { get; }
        public Bitmap Image { get; }
        public bool HasChildren { get; }

        public IEnumerable<IModelTreeNode> Nodes
        {
            get
            {
                List<IModelTreeNode> nodes = new List<IModelTreeNode>();
                ReloadNodes(nodes);
                return nodes;
            }
        }

        protected virtual void ReloadNodes(List<IModelTreeNode> nodes)
        {
        }

        public override string ToString() => Text;
    }

    /// <summary>Makes the node of an object of a kind.</summary>
    public interface IObjectNodeFactory<TObject, TNode> where TObject : KBObject where TNode : ObjectNode
    {
        TNode CreateNode(TObject obj);
    }

    /// <summary>A node holding the nodes of all objects of a kind in the current model.</summary>
    public class ObjectsNode<TObject, TNode, TFactory> : IModelTreeNode
        where TObject : KBObject where TNode : ObjectNode where TFactory : IObjectNodeFactory<TObject, TNode>, new()
    {
        public ObjectsNode(string text, Image icon)
        {
            Text = text;
            Icon = icon;
        }

        public string Text { get; }
        public Image Icon { get; }

        public IEnumerable<IModelTreeNode> Nodes
        {
            get
            {
                TFactory factory = new TFactory();
                KBModel model = Services.UIServices.KB.CurrentModel;
                if (model == null)
                    yield break;
                foreach (KBObject obj in model.Objects)
                {
                    if (obj is TObject typed)
                        yield return factory.CreateNode(typed);
                }
            }
        }
    }
}
