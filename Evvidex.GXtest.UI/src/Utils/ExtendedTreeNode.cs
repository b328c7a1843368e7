/*
 * Tree node with an IsDisplayed flag, true by default, that GetDisplayedNodes reads to decide
 * which children to copy; Clone keeps the derived type.
 */
using System.Windows.Forms;

namespace Evvidex.GXtest.UI.Utils
{
	public class ExtendedTreeNode : TreeNode
	{
		public ExtendedTreeNode() : base()
		{
			this.IsDisplayed = true;
		}

		public ExtendedTreeNode(string text) : base(text)
		{
			this.IsDisplayed = true;
		}

		public ExtendedTreeNode(TreeNode suiteNode, bool displayed)
		{
			this.IsDisplayed = displayed;
		}

		public bool IsDisplayed { get; set; }

		public new ExtendedTreeNode Clone()
		{
			return (ExtendedTreeNode)base.Clone();
		}
	}
}
