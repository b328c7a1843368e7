/*
 * Builds and filters the WinForms trees of the test explorer and its results view. Test-tree nodes
 * carry a TestTreeNodeInfo tag, and its kind string drives icon choice, filtering, check
 * propagation and the collection of checked tests into a TestsSelection. Result nodes are
 * ExtendedTreeNodes tagged with the result object itself and labelled with duration and retries.
 * GetFilteredTag yields the kind filter that GetMatchingTestNodes applies by suffix.
 */
using System;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.Common.Execution;
using System.Windows.Forms;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using System.Collections.Generic;
using static Evvidex.GXtest.Common.Misc.Enums;
using System.Linq;

namespace Evvidex.GXtest.UI.Utils
{
	static class TreeViewUtils
	{
		internal const string ModuleTag = "module";
		internal const string FolderTag = "folder";
		internal const string ObjectTag = "object";
		internal const string ProcedureTag = "procedureobject";
		internal const string DataProviderTag = "dataproviderobject";
		internal const string TransactionTag = "transactionobject";
		internal const string UnitTestTag = "unitTest";
		internal const string RestTestTag = "restTest";
		internal const string UITestWebTag = "uiWebTest";
		internal const string UITestSDTag = "uiSDTest";
		internal const string TestSuiteTag = "testSuite";

		/// <summary>
		/// Lowercase type names map to a node kind; modules and folders keep their tag, and any
		/// unknown type is shown as a folder.
		/// </summary>
		internal static string GetContainerTypeTag(string objectType)
		{
			switch (objectType)
			{
				case ModuleTag:
					return ModuleTag;
				case FolderTag:
					return FolderTag;
				case "procedure":
					return ProcedureTag;
				case "dataprovider":
					return DataProviderTag;
				case "transaction":
					return TransactionTag;
				default:
					return FolderTag;

			}
		}

		/// <summary>
		/// Index into the test tree's image list; an unknown tag gets the folder image.
		/// </summary>
		internal static int GetImageIdxFromTag(string tag)
		{
			switch (tag)
			{
				case TreeViewUtils.UnitTestTag:
					return 0;
				case TreeViewUtils.FolderTag:
					return 1;
				case TreeViewUtils.UITestWebTag:
					return 3;
				case TreeViewUtils.UITestSDTag:
					return 4;
				case TreeViewUtils.ModuleTag:
					return 5;
				case TreeViewUtils.ProcedureTag:
					return 6;
				case TreeViewUtils.DataProviderTag:
					return 7;
				case TreeViewUtils.TransactionTag:
					return 8;
				case TreeViewUtils.TestSuiteTag:
					return 9;
				case TreeViewUtils.RestTestTag:
					return 10;
				default:
					return 1;
			}
		}

		internal static string GetFilteredTag(int selectedIndex)
		{
			switch (selectedIndex)
			{
				case 1:
					return TreeViewUtils.UnitTestTag;
				case 2:
					return TreeViewUtils.UITestWebTag;
				case 3:
					return TreeViewUtils.UITestSDTag;
				case 4:
					return TreeViewUtils.RestTestTag;
				case 5:
					return TreeViewUtils.TestSuiteTag;
				default:
					// Every test kind tag ends in "Test", so this default matches unit, web, SD
					// and REST tests; GetMatchingTestNodes lets suites through for it separately.
					return "Test";
			}
		}

		/// <summary>
		/// Prunes the subtree in place and returns how many leaf nodes under it pass both filters.
		/// Containers with no children, or with none that match, return 0 and are removed by their
		/// parent. For example, a folder holding unitTest "a" and uiWebTest "b", filtered by tag
		/// unitTest and text "", keeps "a", drops "b" and returns 1.
		/// </summary>
		internal static int GetMatchingTestNodes(TreeNode node, string textFilter, string tagFilter)
		{
			if (node == null)
			{
				return 0;
			}

			TestTreeNodeInfo nodeInfo = ((TestTreeNodeInfo)node.Tag);

			if (nodeInfo.IsContainerNode)
			{
				if (node.Nodes?.Count > 0)
				{
					int matchingCount = 0;
					List<int> indexesRemove = new List<int>();

					foreach (TreeNode nodeChild in node.Nodes)
					{
						if (nodeChild != null)
						{
							int subNodesCount = GetMatchingTestNodes(nodeChild, textFilter, tagFilter);

							if (subNodesCount > 0)
							{
								matchingCount += subNodesCount;
							}
							else
							{
								// Removal waits until the loop ends, because the collection cannot
								// change while it is being enumerated.
								indexesRemove.Add(node.Nodes.IndexOf(nodeChild));
							}
						}
					}

					// Removing from the highest index down keeps the remaining recorded indexes
					// pointing at the right nodes.
					indexesRemove.Reverse();
					indexesRemove.ForEach(i => node.Nodes.RemoveAt(i));

					return matchingCount;
				}
				return 0;

			}
			else
			{
				// Only the node text is lowercased, so the caller must pass textFilter in
				// lowercase.
				if (node.Text.ToLower().Contains(textFilter))
				{
					if (nodeInfo.ObjectTag.EndsWith(tagFilter))
					{
						return 1;
					}
					else if (nodeInfo.IsSuiteNode)
					{
						// Suite tags do not end in "Test", so this lets suites through the
						// all-tests filter as well.
						if ((tagFilter.Equals(TreeViewUtils.TestSuiteTag) || tagFilter.Equals("Test")))
						{
							return 1;
						}
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Visits only checked nodes. A checked test is added by kind and its node name is recorded
		/// in AllKeys. Any other checked node, such as a folder, is descended into and its result
		/// merged. Children of an unchecked container are never visited, even when they are
		/// checked.
		/// </summary>
		internal static TestsSelection GetSelectedTests(TreeNodeCollection nodes, bool includeSuitesKeys = false)
		{
			TestsSelection testsSelected = new TestsSelection();
			if (nodes != null)
			{
				foreach (TreeNode treeNode in nodes)
				{
					if (treeNode.Checked)
					{
						TestTreeNodeInfo nodeInfo = (TestTreeNodeInfo) treeNode.Tag;

                        switch (nodeInfo.ObjectTag)
						{
							case TreeViewUtils.UnitTestTag:
								testsSelected.RunnerTests.Add(new Test(nodeInfo.KBObjectQName, TestType.Unit));
                                testsSelected.AllKeys.Add(treeNode.Name);
                                
                                break;
							case TreeViewUtils.RestTestTag:
								testsSelected.RunnerTests.Add(new Test(nodeInfo.KBObjectQName, TestType.Rest));
								testsSelected.AllKeys.Add(treeNode.Name);

								break;
                            case TreeViewUtils.UITestWebTag:
								testsSelected.RunnerTests.Add(new Test(nodeInfo.KBObjectQName, TestType.Web));
								testsSelected.AllKeys.Add(treeNode.Name);

								break;
							case TreeViewUtils.UITestSDTag:
								// SD tests are listed by name, apart from the runner tests.
								testsSelected.MobileTestsNames.Add(nodeInfo.KBObjectQName);
								testsSelected.AllKeys.Add(treeNode.Name);
                                
                                break;
							case TreeViewUtils.TestSuiteTag:
								testsSelected.Suites.Add(nodeInfo.KBObjectQName);
                                
                                // Suite keys are recorded only at the top level and only when
                                // asked; nested calls pass false.
                                if (includeSuitesKeys)
								{
									testsSelected.AllKeys.Add(treeNode.Name);
								}

								break;
                            default:
								testsSelected.Join(GetSelectedTests(treeNode.Nodes, false));
                                
                                break;
						}
					}
				}
            }

            return testsSelected;
        }
		
		internal static bool ContainsNode(TreeNode node1, TreeNode node2)
		{
			return node2.FullPath.StartsWith(node1.FullPath);
		}

		/// <summary>
		/// Sets the node and every descendant to value; container children recurse, other children
		/// are set directly.
		/// </summary>
		internal static void CheckFolder(TreeNode folder, bool value)
		{
			folder.Checked = value;
			foreach (TreeNode folderChild in folder.Nodes)
			{
				folderChild.Checked = value;
				if (((TestTreeNodeInfo)folderChild.Tag).IsContainerNode)
				{
					CheckFolder(folderChild, value);
				}
			}
		}

		internal static void UncheckNodes(TreeNode node)
		{
			foreach(TreeNode childNode in node.Nodes)
			{
				childNode.Checked = false;
				UncheckNodes(childNode);
			}
		}

		/// <summary>
		/// Indexes into the results image list: errors and timeouts share one icon, ignored and
		/// skipped share another, and any unlisted result gets index 1.
		/// </summary>
		private static int GetImageIndexFromResult(ResultType result)
		{
			switch (result)
			{
				case ResultType.Passed:
					return 0;

				case ResultType.Failed:
					return 2;
				
				case ResultType.Error:
					return 3;

				case ResultType.Timeout:
					return 3;

				case ResultType.Ignored:
					return 4;

				case ResultType.Skipped:
					return 4;

				case ResultType.Cancelled:
					return 5;

				default:
					return 1;
			}
		}

		/// <summary>
		/// The Tag holds the TestResult rather than a TestTreeNodeInfo, so the test-tree helpers
		/// above do not apply to these nodes.
		/// </summary>
		internal static ExtendedTreeNode GetExtendedNodeFromTestResult(TestResult testResult)
		{
			var node = new ExtendedTreeNode(GetNodeName(testResult));
			node.ImageIndex = GetImageIndexFromResult(testResult.Result);
			node.SelectedImageIndex = node.ImageIndex;
			node.Tag = testResult;
			node.ToolTipText = GetTestTypeTooltip(testResult);
			node.Checked = true;
			return node;
		}

		/// <summary>
		/// 0 gives an empty string, 1 gives " (retried 1 time)" and 3 gives " (retried 3 times)".
		/// </summary>
		private static string GetRetriesString(uint retries)
		{
			string retryString = string.Empty;
			if (retries == 1)
			{
				retryString = " (retried 1 time)";
			}
			else if (retries > 1)
			{
				retryString = " (retried " + retries +" times)";
			}
			return retryString;
		}

		/// <summary>
		/// Skipped and ignored results show only their name. Others get a duration in parentheses,
		/// taken from ElapsedTime milliseconds for tests or from End minus Start otherwise,
		/// followed by the retry note.
		/// </summary>
		private static string GetNodeName(RunnableResult result)
		{
			string nodeName = result.Name;
			if (result.Result != ResultType.Skipped && result.Result != ResultType.Ignored)
			{
				var testResult = result as TestResult;
				if (testResult != null)
				{
					nodeName = nodeName + " " + "(" + StringUtils.ToString(TimeSpan.FromMilliseconds(testResult.ElapsedTime)) + ")";
				}
				else
				{
					nodeName = nodeName + " " + "(" + StringUtils.ToString(result.End - result.Start) + ")";
				}
				nodeName = nodeName + GetRetriesString(result.RetriesMade);
			}
			return nodeName;
		}

		internal static ExtendedTreeNode GetExtendedNodeFromSuiteResult(SuiteResult suiteResult)
		{
			var testParentNode = new ExtendedTreeNode(GetNodeName(suiteResult));
			testParentNode.ImageIndex = GetImageIndexFromResult(suiteResult.Result);
			testParentNode.SelectedImageIndex = testParentNode.ImageIndex;
			testParentNode.Tag = suiteResult;
			testParentNode.ToolTipText = "Test Suite";
			testParentNode.Checked = true;
			
			foreach(TestResult testResult in suiteResult.Tests)
			{
				var testNode = GetExtendedNodeFromTestResult(testResult);
				testParentNode.Nodes.Add(testNode);
			}

			return testParentNode;
		}

		/// <summary>
		/// Returns copies of the direct children marked as displayed. Copies are needed because a
		/// TreeNode can belong to only one tree, so the originals stay in fullNode. Every child
		/// must be an ExtendedTreeNode, or the cast in the loop throws.
		/// </summary>
		internal static TreeNode[] GetDisplayedNodes(ExtendedTreeNode fullNode)
		{
			List<TreeNode> treeNodes = new List<TreeNode>();
			foreach (ExtendedTreeNode childNode in fullNode.Nodes)
			{
				ExtendedTreeNode child = childNode.Clone();
				if (childNode.IsDisplayed)
				{
					treeNodes.Add(child);
				}
			}
			return treeNodes.ToArray();
		}

		/// <summary>
		/// Picks the label by the result's runtime type; any other type gets an empty tooltip.
		/// </summary>
		private static string GetTestTypeTooltip(TestResult testResult)
		{
			if (testResult is UnitTestResult)
			{
				return Messages.UnitTest;
			}
			else if (testResult is WebTestResult)
			{
				return Messages.UITest;
			}
			else if (testResult is SDTestResult)
			{
				return Messages.UITestSD;
			}
			else if (testResult is RestTestResult)
			{
				return Messages.RestTest;
			}
			return string.Empty;
		}
	}
}
