/*
 * Orders test-tree nodes: modules first, then folders, then tests and KB objects, with nodes of
 * the same kind sorted by text. Every node's Tag must be a TestTreeNodeInfo. Its kind string is
 * compared against TreeViewUtils constants, so those must keep the same strings as
 * TestTreeNodeInfo's.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Evvidex.GXtest.UI.Utils {
	class NodeSorter : IComparer {
		public int Compare(Object x, Object y) {
			TreeNode tx = x as TreeNode;
			String xContainerTag = ((TestTreeNodeInfo)tx.Tag).ObjectTag;
			TreeNode ty = y as TreeNode;
			String yContainerTag = ((TestTreeNodeInfo)ty.Tag).ObjectTag;

			if (xContainerTag == yContainerTag)
			{
				return String.Compare(tx.Text, ty.Text);
			}
			else
			{
				switch (xContainerTag)
				{
					case TreeViewUtils.ModuleTag:
						return -1;
					// A folder sorts before tests but compares by text against anything not named
					// here, such as a suite or a procedure object.
					case TreeViewUtils.FolderTag:
						switch (yContainerTag)
						{
							case TreeViewUtils.ModuleTag:
								return 1;
							case TreeViewUtils.UnitTestTag:
							case TreeViewUtils.UITestWebTag:
							case TreeViewUtils.UITestSDTag:
								return -1;
							default:
								return String.Compare(tx.Text, ty.Text);
						}
						
					case TreeViewUtils.ObjectTag:
					case TreeViewUtils.UnitTestTag:
					case TreeViewUtils.UITestSDTag:
					case TreeViewUtils.UITestWebTag:
					case TreeViewUtils.ProcedureTag:
					case TreeViewUtils.DataProviderTag:
					case TreeViewUtils.TransactionTag:
						
						if (yContainerTag == TreeViewUtils.ModuleTag || yContainerTag == TreeViewUtils.FolderTag)
						{
							return 1;
						}
						else
						{
							return String.Compare(tx.Text, ty.Text);
						}
					default:
						return String.Compare(tx.Text, ty.Text);
				}
			}
		}
	}
}
