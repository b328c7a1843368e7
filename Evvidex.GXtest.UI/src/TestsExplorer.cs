/*
 * Shows the test objects of the current model in a checkbox tree inside a tool window. From there
 * the user can filter and check tests, drag them to other containers, enable or disable them, and
 * run them. ReloadTestNodesInExplorer builds an unfiltered master tree in the hidden fullTree,
 * adding the parent containers of each test as it goes. DoSearch then clones that master, filters
 * the clone by search text and test type through TreeViewUtils, and hands it to
 * LoadNodesInTestsExplorer. That method shows the clone and re-applies the checks and selection
 * that UpdateSelectedNodesList saved beforehand. Run and record actions start background tasks,
 * and KB object changes come back through CheckObjectModification, which rebuilds the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Mock;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.UI.Package;
using Evvidex.GXtest.UI.Utils;
using Evvidex.GXtest.UI.Windows;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Events;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Helpers.GDI;
using Artech.Common.Properties;
using Artech.FrameworkDE;
using Artech.Genexus.Common.Objects;
using Artech.Udm.Framework;

namespace Evvidex.GXtest.UI
{
    [Guid("AD5508EC-0200-43AE-A1A2-A671Fb0FF967")]
    public class TestsExplorer : AbstractToolWindow
    {
        // Fields
        private bool firstCheck = true;
        /// <summary>
        /// Search box text as of the previous TextChanged event, used to recognise a swap between
        /// the placeholder and an empty box.
        /// </summary>
        private string lastSearchTerm = string.Empty;
        /// <summary>
        /// Master tree holding every test, never shown; it is cloned on each DoSearch so filtering
        /// never alters it, and ClearTreeView replaces it.
        /// </summary>
        private TreeView fullTree = new TreeView();
        /// <summary>
        /// Names (object keys) of the nodes that were checked before the visible tree was rebuilt;
        /// LoadNodesInTestsExplorer checks them again.
        /// </summary>
        private List<string> checkedTestKeys = new List<string>();
        /// <summary>
        /// Name of the node selected before the last rebuild, or empty when none was.
        /// </summary>
        private string selectedNodeName = string.Empty;
        /// <summary>
        /// Set by CheckParents while it changes ancestors, so TestsTree_AfterCheck ignores those
        /// events; otherwise checking a parent would push the check down to all its other children.
        /// </summary>
        private bool checking;
        /// <summary>
        /// Number of unit, REST, web UI, SD UI tests and suites found by the last reload; it is the
        /// total shown next to the match count.
        /// </summary>
        private int testsTotalCount;
        /// <summary>
        /// Reads back the GUID declared in the attribute on this class through reflection.
        /// </summary>
        public static Guid Guid = typeof(TestsExplorer).GUID;
        /// <summary>
        /// Created once when the type initializes; GetInstance always returns this object.
        /// </summary>
        private static readonly TestsExplorer Instance = new TestsExplorer();
        private IContainer components;
        private Button btnRun;
        private TreeView TestsTree;
        private ContextMenuStrip TestsTreeContextMenu;
        private ComboBox testTypeFilter;
        private TextBox searchBox;
        private Panel filtersPanel;
        private Label testsCountLbl;
        private ToolStripMenuItem run;
        private ToolStripMenuItem beginRecording;
        private ToolTip toolTip;
        private ToolStripMenuItem enableTest;
        private ToolStripMenuItem disableTest;
        private ToolStripSeparator toolStripSeparator;
        private CheckBox selectUnselectAll_Checkbox;

        // Methods
        public TestsExplorer()
        {
            // Must run first, because every later step in the constructor works on controls
            // created here.
            this.InitializeComponent();
            this.ToolName = Resources.TestsExplorer;
            // Runs before SetMinimumSize because it changes the combo width, which feeds the
            // minimum size.
            this.InitializeTestTypeFilter();
            this.SetDefaultSearchBoxText();
            this.SetMinimumSize();
            this.TestsTree.ExpandAll();
            this.beginRecording.Image = Resources.record_mock;
            this.run.Image = Resources.run_tests;
            this.selectUnselectAll_Checkbox.Text = Messages.SelectAll;
        }
        /// <summary>
        /// Returns the pixel width of the longest item text as drawn in the combo's font, or 0 when
        /// the combo has no items.
        /// </summary>
        private static int GetItemsMaxWidth(ComboBox combo)
        {
            int maxWidth = 0;
            foreach (object obj in combo.Items)
            {
                int width = TextRenderer.MeasureText(obj.ToString(), combo.Font).Width;
                if (width > maxWidth)
                {
                    maxWidth = width;
                }
            }
            return maxWidth;
        }
        /// <summary>
        /// The order of Add sets the image indexes: 0 unit test, 1 folder, 2 open folder, 3 web UI
        /// test, 4 SD UI test, 5 module, 6 procedure, 7 data provider, 8 transaction, 9 suite, 10
        /// service test. The indexes from TreeViewUtils.GetImageIdxFromTag and the folder indexes 1
        /// and 2 in the expand and collapse handlers must match this order.
        /// </summary>
        internal void LoadIcons()
        {
            ImageList imageList = new ImageList();
            imageList.ImageSize = ScreenDPI.DefaultImageSize;
            imageList.Images.Add(Resources.unit_test);
            imageList.Images.Add(Artech.Architecture.Common.Resources.Icons.Folder);
            imageList.Images.Add(Artech.Architecture.Common.Resources.Icons.FolderOpen);
            imageList.Images.Add(Resources.ui_test_web);
            imageList.Images.Add(Resources.ui_test_sd);
            KBObjectDescriptor kBObjectDescriptor = KBObjectDescriptor.Get<Module>();
            imageList.Images.Add(kBObjectDescriptor.Bitmap);
            kBObjectDescriptor = KBObjectDescriptor.Get<Procedure>();
            imageList.Images.Add(kBObjectDescriptor.Bitmap);
            kBObjectDescriptor = KBObjectDescriptor.Get<DataProvider>();
            imageList.Images.Add(kBObjectDescriptor.Bitmap);
            kBObjectDescriptor = KBObjectDescriptor.Get<Transaction>();
            imageList.Images.Add(kBObjectDescriptor.Bitmap);
            imageList.Images.Add(Resources.test_suite);
            imageList.Images.Add(Resources.ui_service_test);
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            this.TestsTree.ImageList = imageList;
        }
        public static TestsExplorer GetInstance()
        {
            return TestsExplorer.Instance;
        }
        /// <summary>
        /// Can be called from any thread; off the UI thread it queues the rebuild with BeginInvoke
        /// and returns before the rebuild runs.
        /// </summary>
        public void ReloadTestNodes()
        {
            if (UIServices.Environment.InvokeRequired)
            {
                UIServices.Environment.BeginInvoke(new Action(this.ReloadTestNodesInExplorer));
            }
            else
            {
                this.ReloadTestNodesInExplorer();
            }
        }
        private void ReloadTestNodesInExplorer()
        {
            // With no open KB or model, nothing changes, including the count label.
            if (UIServices.KB != null && UIServices.KB.CurrentModel != null)
            {
                KBModel currentModel = UIServices.KB.CurrentModel;
                List<Procedure> unitTests = new List<Procedure>(Evvidex.GXtest.BL.Package.TestObjectsHelper.GetUnitTestObjects(currentModel));
                List<Procedure> restTests = new List<Procedure>(Evvidex.GXtest.BL.Package.TestObjectsHelper.GetRestTestObjects(currentModel));
                List<Procedure> webUITests = new List<Procedure>(Evvidex.GXtest.BL.Package.TestObjectsHelper.GetWebUITestObjects(currentModel));
                List<Procedure> sdUITests = new List<Procedure>(Evvidex.GXtest.BL.Package.TestObjectsHelper.GetSDUITestObjects(currentModel));
                List<TestSuite> testSuites = new List<TestSuite>(Evvidex.GXtest.BL.Package.TestObjectsHelper.GetTestSuiteObjects(currentModel));
                this.testsTotalCount = unitTests.Count + restTests.Count + webUITests.Count + sdUITests.Count + testSuites.Count;
                // The root module becomes the top node; InsertAsNode then hangs every test and its
                // containers beneath it.
                TreeNode node = this.NewNode(currentModel.RootModule, TreeViewUtils.ModuleTag);
                this.TestsTree.BeginUpdate();
                // Saves the checks and selection from the visible tree before it is replaced, so
                // they survive the rebuild.
                this.UpdateSelectedNodesList();
                this.fullTree.Nodes.Clear();
                // With no tests, fullTree stays empty and DoSearch below clears the visible tree.
                if (node != null && this.testsTotalCount > 0)
                {
                    this.fullTree.Nodes.Insert(0, node);
                    // Each group is inserted at index 0, so sibling order comes out reversed; the
                    // NodeSorter applied on load sets the final order anyway.
                    foreach (Procedure unitTest in unitTests)
                    {
                        this.InsertAsNode(unitTest, TreeViewUtils.UnitTestTag);
                    }
                    foreach (Procedure restTest in restTests)
                    {
                        this.InsertAsNode(restTest, TreeViewUtils.RestTestTag);
                    }
                    foreach (Procedure webUITest in webUITests)
                    {
                        this.InsertAsNode(webUITest, TreeViewUtils.UITestWebTag);
                    }
                    foreach (Procedure sdUITest in sdUITests)
                    {
                        this.InsertAsNode(sdUITest, TreeViewUtils.UITestSDTag);
                    }
                    foreach (TestSuite suite in testSuites)
                    {
                        this.InsertAsNode(suite, TreeViewUtils.TestSuiteTag);
                    }
                    // The unfiltered clone loaded here restores the saved checks. DoSearch below
                    // then saves those checks again and replaces this clone with a filtered one.
                    this.LoadNodesInTestsExplorer((TreeNode)this.fullTree.Nodes[0].Clone());
                }
                // Shows only the total; DoSearch overwrites it with the match count whenever
                // fullTree has nodes.
                this.testsCountLbl.Text = string.Format("{0}: {1}", Resources.Count, this.testsTotalCount);
                this.DoSearch();
                this.TestsTree.EndUpdate();
            }
        }
        private void UpdateSelectedNodesList()
        {
            // Each node's Name is the object key set in NewNode, so the saved keys and name can be
            // found again with Nodes.Find after a rebuild.
            TestsSelection selectedTests = TreeViewUtils.GetSelectedTests(this.TestsTree.Nodes, true);
            this.checkedTestKeys = selectedTests.AllKeys;
            this.selectedNodeName = ((this.TestsTree.SelectedNode != null) ? this.TestsTree.SelectedNode.Name : string.Empty);
        }
        /// <summary>
        /// A null root just empties the visible tree; this happens when nothing matches the filters
        /// or there are no tests.
        /// </summary>
        private void LoadNodesInTestsExplorer(TreeNode rootNode)
        {
            this.TestsTree.Nodes.Clear();
            if (rootNode != null)
            {
                this.TestsTree.Nodes.Insert(0, rootNode);
                this.TestsTree.TreeViewNodeSorter = new NodeSorter();
                this.TestsTree.Sort();
                this.TestsTree.ExpandAll();
                // Each restored check raises AfterCheck, since checking is false here, so it also
                // cascades to the node's children and ancestors; only the first node found for a
                // key is checked.
                this.checkedTestKeys.ForEach(delegate(string nodeKey)
                {
                    TreeNode[] matches = this.TestsTree.Nodes.Find(nodeKey, true);
                    if (matches != null && matches.Length != 0)
                    {
                        matches[0].Checked = true;
                    }
                });
                if (!string.IsNullOrEmpty(this.selectedNodeName))
                {
                    TreeNode[] matches = this.TestsTree.Nodes.Find(this.selectedNodeName, true);
                    if (matches != null && matches.Length != 0)
                    {
                        this.TestsTree.SelectedNode = matches[0];
                    }
                }
            }
        }
        /// <summary>
        /// Adds the object under its parent's node in fullTree, creating missing ancestors first by
        /// recursing on the parent. For example, a test in folder F in module M under the root
        /// makes F recurse, F makes M recurse, M finds the root and is added there, then F is added
        /// under M and the test under F.
        /// </summary>
        private void InsertAsNode(KBObject kbObject, string objectTag)
        {
            string value = kbObject.Parent?.Key?.ToString();
            TreeNode[] matches = this.fullTree.Nodes.Find(value, true);
            if (matches == null || matches.Length == 0)
            {
                // The container tag comes from the parent's lowercased type name, so folders and
                // modules get their own tags and icons.
                this.InsertAsNode(kbObject.Parent, TreeViewUtils.GetContainerTypeTag(kbObject.Parent.GetType().Name.ToLower()));
            }
            TreeNode treeNode = this.NewNode(kbObject, objectTag);
            TestTreeNodeInfo testTreeNodeInfo = (TestTreeNodeInfo)treeNode.Tag;
            // Disabled tests are drawn in gray text; in both branches the node goes first among
            // its siblings.
            if (testTreeNodeInfo.IsTestNode && !testTreeNodeInfo.IsEnabled)
            {
                treeNode.ForeColor = SystemColors.GrayText;
                // Looked up again instead of reusing the earlier result, because the recursive
                // insert above may just have created this parent node.
                this.fullTree.Nodes.Find(value, true)[0].Nodes.Insert(0, treeNode);
            }
            else
            {
                this.fullTree.Nodes.Find(value, true)[0].Nodes.Insert(0, treeNode);
            }
        }
        /// <summary>
        /// Name carries the object key, which every Find in this class searches on; Tag carries the
        /// TestTreeNodeInfo that all handlers cast and read.
        /// </summary>
        private TreeNode NewNode(KBObject kBObject, string tag)
        {
            TestTreeNodeInfo testTreeNodeInfo = new TestTreeNodeInfo(kBObject, tag);
            int imageIndex = TreeViewUtils.GetImageIdxFromTag(tag);
            return new TreeNode
            {
                Name = kBObject.Key.ToString(),
                Text = kBObject.Name,
                Tag = testTreeNodeInfo,
                ImageIndex = imageIndex,
                SelectedImageIndex = imageIndex
            };
        }
        /// <summary>
        /// Called for a modified KB object and marshalled onto the UI thread. It rebuilds the tree
        /// when the object is a test, a suite, or already has a node here, such as a folder that
        /// holds tests.
        /// </summary>
        internal void CheckObjectModification(KBObject kBObject)
        {
            if (UIServices.Environment.InvokeRequired)
            {
                UIServices.Environment.BeginInvoke<KBObject>(new Action<KBObject>(this.CheckObjectModification), kBObject);
            }
            else
            {
                TreeNode[] treeNodeArray = this.TestsTree?.Nodes.Find(kBObject.Key.ToString(), true);
                bool flag = Evvidex.GXtest.BL.Package.TestObjectsHelper.IsATest((IKBObject)kBObject) || (treeNodeArray != null && treeNodeArray.Length != 0) || kBObject is TestSuite;
                if (flag)
                {
                    this.ReloadTestNodes();
                }
                // When the model shows tests as children of the objects they test, the model tree
                // nodes of the objects this unit test calls are reloaded too. Those objects come
                // from a call tree filtered to testable, non-generated objects.
                if (Evvidex.GXtest.BL.Package.TestObjectsHelper.IsUnitTest(kBObject) && UIServices.KB.CurrentModel.GetPropertyValue<bool>(Evvidex.GXtest.BL.Package.Properties.Unit.ShowTestsAsObjectsChildrenPropertyName))
                {
                    CallTreeGetter callTreeGetter = new CallTreeGetter(UIServices.KB.CurrentModel, (KBObject x) => ObjectHandler.IsTestableAndNotGeneratedObject(x));
                    TreeNode<KBObject> callTree = callTreeGetter.GetCallTree(kBObject, false, 1);
                    foreach (TreeNode<KBObject> treeNode in callTree.Children)
                    {
                        UIServices.ModelTree.GetModelTree().ReloadNodes(treeNode.Item);
                    }
                }
            }
        }
        /// <summary>
        /// A new empty fullTree makes any later DoSearch clear the view until the next reload;
        /// testsTotalCount is not reset here.
        /// </summary>
        internal void ClearTreeView()
        {
            this.TestsTree.Nodes.Clear();
            this.testsCountLbl.Text = Resources.Count + ": 0";
            this.SetDefaultSearchBoxText();
            this.fullTree = new TreeView();
        }
        /// <summary>
        /// Only a left-button drag starts a move, carrying the TreeNode itself as the drag data.
        /// </summary>
        private void TestsTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }
        private void TestsTree_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                // Drop coordinates are in screen space and must be converted to tree client
                // coordinates before hit-testing.
                Point point = this.TestsTree.PointToClient(new Point(e.X, e.Y));
                TreeNode nodeAt = this.TestsTree.GetNodeAt(point);
                TreeNode treeNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
                if (this.IsAllowedDragAndDrop(treeNode, nodeAt))
                {
                    try
                    {
                        // The new parent is saved in the KB before the tree changes, so if lookup
                        // or Save throws, the tree is left as it was and only an error is logged.
                        KBModel currentModel = UIServices.KB.CurrentModel;
                        TestTreeNodeInfo targetInfo = (TestTreeNodeInfo)nodeAt.Tag;
                        TestTreeNodeInfo draggedInfo = (TestTreeNodeInfo)treeNode.Tag;
                        KBObject newParent = ObjectHandler.GetObject(currentModel, targetInfo.GetKBObjectType(), targetInfo.KBObjectQName);
                        KBObject kBObject = ObjectHandler.GetObject(currentModel, draggedInfo.GetKBObjectType(), draggedInfo.KBObjectQName);
                        kBObject.Parent = newParent;
                        kBObject.Dirty = true;
                        kBObject.Save();
                        // The node is moved in the view by adding a clone under the target and
                        // removing the original.
                        nodeAt.Nodes.Add((TreeNode)treeNode.Clone());
                        nodeAt.Expand();
                        treeNode.Remove();
                        // Clears every check in the visible tree after a move; each change raises
                        // AfterCheck and cascades down.
                        foreach (TreeNode treeNode2 in this.TestsTree.Nodes)
                        {
                            treeNode2.Checked = false;
                            TreeViewUtils.UncheckNodes(treeNode2);
                        }
                    }
                    catch (Exception ex)
                    {
                        ConsoleLog.AddErrorMessage(ex.Message, true, true);
                    }
                }
            }
        }
        /// <summary>
        /// A drop is allowed only onto a module or folder container, never onto the node itself or
        /// its current parent, and never into a node that TreeViewUtils.ContainsNode finds inside
        /// the dragged node.
        /// </summary>
        private bool IsAllowedDragAndDrop(TreeNode draggedNode, TreeNode targetNode)
        {
            return targetNode != null && draggedNode != null && !draggedNode.Equals(targetNode) && draggedNode.Parent != targetNode && !TreeViewUtils.ContainsNode(draggedNode, targetNode) && ((TestTreeNodeInfo)targetNode.Tag).IsModuleOrFolderContainerNode;
        }
        private void TestsTree_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }
        /// <summary>
        /// Selects the node under the cursor to highlight the target; hovering over empty space
        /// gives a null target and the None effect.
        /// </summary>
        private void TestsTree_DragOver(object sender, DragEventArgs e)
        {
            TreeNode treeNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            Point point = this.TestsTree.PointToClient(new Point(e.X, e.Y));
            TreeNode nodeAt = this.TestsTree.GetNodeAt(point);
            this.TestsTree.SelectedNode = nodeAt;
            e.Effect = (this.IsAllowedDragAndDrop(treeNode, nodeAt) ? DragDropEffects.Move : DragDropEffects.None);
        }
        /// <summary>
        /// Tests and suites open with different document kinds; containers do nothing on
        /// double-click.
        /// </summary>
        private void TestsTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.TestsTree.SelectedNode == null)
            {
                return;
            }
            TestTreeNodeInfo nodeInfo = (TestTreeNodeInfo)this.TestsTree.SelectedNode.Tag;
            if (nodeInfo.IsTestNode)
            {
                DocumentManagerWrapper.OpenKBObjectDocument(nodeInfo.KBObjectQName, "test");
                return;
            }
            if (nodeInfo.IsSuiteNode)
            {
                DocumentManagerWrapper.OpenKBObjectDocument(nodeInfo.KBObjectQName, "testsuite");
            }
        }
        /// <summary>
        /// Context menu indexes follow the AddRange order in InitializeComponent: 0 run, 1 begin
        /// recording, 2 separator, 3 enable, 4 disable.
        /// </summary>
        private void TestsTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                this.TestsTreeContextMenu.ImageScalingSize = ScreenDPI.DefaultImageSize;
                this.TestsTree.SelectedNode = e.Node;
                TestTreeNodeInfo nodeInfo = (TestTreeNodeInfo)this.TestsTree.SelectedNode.Tag;
                // Recording is offered only for unit tests whose model generator supports mocking.
                if (nodeInfo.IsUnitTest && Mocking.IsMockingAvailable(KBManager.GetGeneratorType(UIServices.KB.CurrentModel)))
                {
                    this.TestsTreeContextMenu.Items[1].Visible = true;
                }
                else
                {
                    this.TestsTreeContextMenu.Items[1].Visible = false;
                }
                // A test shows run and the separator, plus Enable when disabled or Disable when
                // enabled, never both.
                if (nodeInfo.IsTestNode)
                {
                    this.TestsTreeContextMenu.Items[0].Visible = true;
                    this.TestsTreeContextMenu.Items[2].Visible = true;
                    this.SetEnableDisableContextMenuOptions(!nodeInfo.IsEnabled, nodeInfo.IsEnabled);
                    return;
                }
                // Suites can only be run; containers get no visible items at all.
                if (nodeInfo.IsSuiteNode)
                {
                    this.TestsTreeContextMenu.Items[0].Visible = true;
                    this.TestsTreeContextMenu.Items[1].Visible = false;
                    this.TestsTreeContextMenu.Items[2].Visible = false;
                    this.SetEnableDisableContextMenuOptions(false, false);
                    return;
                }
                this.TestsTreeContextMenu.Items[0].Visible = false;
                this.TestsTreeContextMenu.Items[1].Visible = false;
                this.TestsTreeContextMenu.Items[2].Visible = false;
                this.SetEnableDisableContextMenuOptions(false, false);
            }
        }
        private void SetEnableDisableContextMenuOptions(bool enable, bool disable)
        {
            this.TestsTreeContextMenu.Items[3].Visible = enable;
            this.TestsTreeContextMenu.Items[4].Visible = disable;
        }
        /// <summary>
        /// Does nothing when the package reports that tests can't be executed right now. The try
        /// covers reading the selected node and starting the task, and the recording itself runs on
        /// a background task.
        /// </summary>
        private void BeginRecordingMenuItem_Click(object sender, EventArgs e)
        {
            if (!GXtestPackage.GetInstance().TestExecutionCanBeDone())
            {
                return;
            }
            try
            {
                TestTreeNodeInfo nodeInfo = (TestTreeNodeInfo)this.TestsTree.SelectedNode.Tag;
                Task.Factory.StartNew((Action)delegate
                {
                    GXtestPackage.GetInstance().RecordMockingData(ProcedureHandler.GetProcedureObject(UIServices.KB.CurrentModel, nodeInfo.KBObjectQName));
                });
            }
            catch
            {
                ConsoleLog.AddWarningMessage(Messages.TestExecutionInProgress, "");
            }
        }
        private void RunTestMenuItem_Click(object sender, EventArgs e)
        {
            if (!GXtestPackage.GetInstance().TestExecutionCanBeDone())
            {
                return;
            }
            try
            {
                // A suite is added by its qualified name and a test by its procedure object; any
                // other node gives an empty selection that is still passed to Run.
                TestTreeNodeInfo nodeInfo = (TestTreeNodeInfo)this.TestsTree.SelectedNode.Tag;
                TestsSelection selection = new TestsSelection();
                if (nodeInfo.IsSuiteNode)
                {
                    selection.Suites.Add(nodeInfo.KBObjectQName);
                }
                else if (nodeInfo.IsTestNode)
                {
                    selection.AddTest(ProcedureHandler.GetProcedureObject(UIServices.KB.CurrentModel, nodeInfo.KBObjectQName));
                }
                Task.Factory.StartNew((Action)delegate
                {
                    GXtestPackage.GetInstance().Run(selection);
                });
            }
            catch
            {
                ConsoleLog.AddWarningMessage(Messages.TestExecutionInProgress, "");
            }
        }
        /// <summary>
        /// Looks the selected test up as a Procedure, sets its enabled property to true and saves
        /// it inside a scoped batch operation; the tree is not rebuilt here.
        /// </summary>
        private void EnableTest_Click(object sender, EventArgs e)
        {
            TestTreeNodeInfo nodeInfo = (TestTreeNodeInfo)this.TestsTree.SelectedNode.Tag;
            KBModel currentModel = UIServices.KB.CurrentModel;
            KBObject kBObject = ObjectHandler.GetObject(currentModel, "Procedure", nodeInfo.KBObjectQName);
            kBObject.SetPropertyValue(Evvidex.GXtest.BL.Package.TestObjectsHelper.TestEnabledProperty, true);
            using (BatchOperationManager.ScopedBatchOperation(currentModel))
            {
                kBObject.Save();
            }
        }
        /// <summary>
        /// Mirror of EnableTest_Click that sets the enabled property to false.
        /// </summary>
        private void DisableTest_Click(object sender, EventArgs e)
        {
            TestTreeNodeInfo nodeInfo = (TestTreeNodeInfo)this.TestsTree.SelectedNode.Tag;
            KBModel currentModel = UIServices.KB.CurrentModel;
            KBObject kBObject = ObjectHandler.GetObject(currentModel, "Procedure", nodeInfo.KBObjectQName);
            kBObject.SetPropertyValue(Evvidex.GXtest.BL.Package.TestObjectsHelper.TestEnabledProperty, false);
            using (BatchOperationManager.ScopedBatchOperation(currentModel))
            {
                kBObject.Save();
            }
        }
        /// <summary>
        /// Applies only to folder nodes: image 2 (open folder) before expanding, or image 1 when
        /// the node already reports itself expanded.
        /// </summary>
        private void TestsTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeNode node = e.Node;
            if (node != null && ((TestTreeNodeInfo)node.Tag).IsFolderNode)
            {
                if (node.IsExpanded)
                {
                    node.ImageIndex = 1;
                    node.SelectedImageIndex = 1;
                    return;
                }
                node.ImageIndex = 2;
                node.SelectedImageIndex = 2;
            }
        }
        /// <summary>
        /// Folder nodes go back to the closed-folder image 1 before collapsing.
        /// </summary>
        private void TestsTree_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            TreeNode node = e.Node;
            if (node != null && ((TestTreeNodeInfo)node.Tag).IsFolderNode)
            {
                node.ImageIndex = 1;
                node.SelectedImageIndex = 1;
            }
        }
        /// <summary>
        /// Events raised while CheckParents works are ignored. Toggling the root module node also
        /// syncs the select-all checkbox, whose CheckedChanged handler applies the same state to
        /// the whole tree when its state changes.
        /// </summary>
        private void TestsTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!this.checking)
            {
                TreeNode node = e.Node;
                if (e.Node.Text == Artech.Architecture.Common.Objects.Module.GetRoot(UIServices.KB.CurrentModel).Name)
                {
                    this.SetSelectUnselectCheckboxText(e.Node.Checked);
                    this.selectUnselectAll_Checkbox.Checked = e.Node.Checked;
                }
                // Only the node the user toggled updates its ancestors. For example, checking test
                // T in folder F checks T's children, whose own AfterCheck calls only cascade down,
                // then CheckParents checks F and the root.
                bool wasFirstCheck = false;
                if (this.firstCheck)
                {
                    this.firstCheck = false;
                    wasFirstCheck = true;
                    foreach (TreeNode child in node.Nodes)
                    {
                        child.Checked = node.Checked;
                    }
                    this.CheckParents(node);
                }
                else
                {
                    foreach (TreeNode child in node.Nodes)
                    {
                        child.Checked = node.Checked;
                    }
                }
                if (wasFirstCheck)
                {
                    this.firstCheck = true;
                }
            }
        }
        /// <summary>
        /// Checking marks every ancestor. Unchecking walks up while no sibling stays checked: with
        /// T1 and T2 under F, unchecking T1 leaves F checked, and unchecking T2 as well also
        /// unchecks F and then tests F against its own siblings.
        /// </summary>
        private void CheckParents(TreeNode node)
        {
            this.checking = true;
            if (node.Checked)
            {
                for (TreeNode parent = node.Parent; parent != null; parent = parent.Parent)
                {
                    parent.Checked = true;
                }
            }
            else
            {
                bool anySiblingChecked = false;
                TreeNode parent = node.Parent;
                if (parent != null)
                {
                    foreach (TreeNode child in parent.Nodes)
                    {
                        if (child.Checked)
                        {
                            anySiblingChecked = true;
                            break;
                        }
                    }
                    if (!anySiblingChecked)
                    {
                        parent.Checked = false;
                        this.CheckParents(parent);
                    }
                }
            }
            this.checking = false;
        }
        /// <summary>
        /// Stops when the package reports that tests can't be executed. The selection is read and
        /// run inside the background task, so the UI thread returns at once.
        /// </summary>
        private void BtnRun_Click(object sender, EventArgs e)
        {
            if (!GXtestPackage.GetInstance().TestExecutionCanBeDone())
            {
                return;
            }
            try
            {
                Task.Factory.StartNew((Action)delegate
                {
                    this.RunSelectedTestsClicked();
                });
            }
            catch
            {
                ConsoleLog.AddWarningMessage(Messages.TestExecutionInProgress, "");
            }
        }
        private void RunSelectedTestsClicked()
        {
            TestsSelection selectedTests = TreeViewUtils.GetSelectedTests(this.TestsTree.Nodes, false);
            // Counts runner tests, mobile test names and suites from the checked nodes; with none,
            // an error is logged and nothing runs.
            if (selectedTests.RunnerTests.Count + selectedTests.MobileTestsNames.Count + selectedTests.Suites.Count == 0)
            {
                ConsoleLog.AddErrorMessage(Messages.SelectAtLeastOneTest, true, true);
            }
            else
            {
                GXtestPackage.GetInstance().Run(selectedTests);
            }
        }
        /// <summary>
        /// Shrinks the combo to its widest item plus 20 scaled pixels and shifts it right by the
        /// width removed, which keeps its right edge fixed. For example, width 150 with a widest
        /// item of 80 and padding 20 gives a width of 100 and moves Left by 50.
        /// </summary>
        private void InitializeTestTypeFilter()
        {
            this.testTypeFilter.SelectedIndex = 0;
            int itemsMaxWidth = TestsExplorer.GetItemsMaxWidth(this.testTypeFilter);
            int scaleWidth = this.testTypeFilter.Width - itemsMaxWidth - ScreenDPI.ScaleWidth(20);
            this.testTypeFilter.Width = itemsMaxWidth + ScreenDPI.ScaleWidth(20);
            this.testTypeFilter.Left += scaleWidth;
        }
        private void SetMinimumSize()
        {
            // The width fits the search box, count label and filter combo side by side plus 15
            // scaled pixels; the height is fixed at 150, and a narrower window is widened to fit.
            this.MinimumSize = new Size(this.searchBox.Width + this.testsCountLbl.Width + this.testTypeFilter.Width + ScreenDPI.ScaleWidth(15), 150);
            if (base.Size.Width < this.MinimumSize.Width)
            {
                base.Size = this.MinimumSize;
            }
        }
        /// <summary>
        /// Filter changes refilter only while a model is open; before that fullTree holds nothing
        /// worth showing.
        /// </summary>
        private void TestTypeFilter_SelectionChanged(object sender, EventArgs e)
        {
            if (UIServices.KB != null && UIServices.KB.CurrentModel != null)
            {
                this.DoSearch();
            }
        }
        private void SearchBox_TextChanged(object sender, EventArgs e)
        {
            if (UIServices.KB != null && UIServices.KB.CurrentModel != null)
            {
                // Swapping between the placeholder and an empty box on focus changes means "no
                // search term" both times, so it does not refilter.
                bool wasDefaultNowEmpty = this.lastSearchTerm == Resources.SearchBoxText && this.searchBox.Text == string.Empty;
                bool wasEmptyNowDefault = this.lastSearchTerm == string.Empty && this.searchBox.Text == Resources.SearchBoxText;
                if (!wasDefaultNowEmpty && !wasEmptyNowDefault)
                {
                    this.DoSearch();
                }
            }
            // Recorded even without a model, so the next change compares against the real previous
            // text.
            this.lastSearchTerm = this.searchBox.Text;
        }
        private void DoSearch()
        {
            if (this.fullTree.Nodes.Count > 0)
            {
                // The placeholder counts as an empty term; real text is lowercased before
                // matching.
                string text = this.HasSearchButtonDefaultText() ? string.Empty : this.searchBox.Text.ToLower();
                string filteredTag = TreeViewUtils.GetFilteredTag(this.testTypeFilter.SelectedIndex);
                // Filtering a fresh clone leaves the master tree intact, so clearing the search
                // later can show all nodes again.
                TreeNode rootNode = (TreeNode)this.fullTree.Nodes[0].Clone();
                int matchingTestNodes = TreeViewUtils.GetMatchingTestNodes(rootNode, text, filteredTag);
                if (matchingTestNodes == 0)
                {
                    rootNode = null;
                }
                // Shows matches against the total using the ResultsTotal format string, with the
                // match count first and testsTotalCount second.
                this.testsCountLbl.Text = string.Format(Resources.ResultsTotal, matchingTestNodes, this.testsTotalCount);
                this.UpdateSelectedNodesList();
                this.LoadNodesInTestsExplorer(rootNode);
                // Run again because the count label text just changed and its width feeds the
                // minimum size.
                this.SetMinimumSize();
                return;
            }
            this.LoadNodesInTestsExplorer(null);
        }
        /// <summary>
        /// Removes the placeholder when the box gains focus and switches to black, regular text for
        /// typing.
        /// </summary>
        private void SearchBox_Enter(object sender, EventArgs e)
        {
            if (this.searchBox.Text == Resources.SearchBoxText)
            {
                this.searchBox.Text = string.Empty;
                this.searchBox.ForeColor = Color.Black;
                this.searchBox.Font = new Font(this.searchBox.Font, FontStyle.Regular);
            }
        }
        /// <summary>
        /// Blank or whitespace-only text on leaving brings the placeholder back.
        /// </summary>
        private void SearchBox_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.searchBox.Text))
            {
                this.SetDefaultSearchBoxText();
            }
        }
        /// <summary>
        /// Setting Text raises TextChanged, which SearchBox_TextChanged skips when the box was
        /// previously empty.
        /// </summary>
        private void SetDefaultSearchBoxText()
        {
            this.searchBox.Text = Resources.SearchBoxText;
            this.searchBox.ForeColor = Color.Gray;
            this.searchBox.Font = new Font(this.searchBox.Font, FontStyle.Italic);
        }
        /// <summary>
        /// The placeholder is recognised by text, gray color and italic style together, so the same
        /// words typed in black regular text are still searched.
        /// </summary>
        private bool HasSearchButtonDefaultText()
        {
            return this.searchBox.Text == Resources.SearchBoxText && this.searchBox.ForeColor == Color.Gray && this.searchBox.Font.Style == FontStyle.Italic;
        }
        /// <summary>
        /// Wired to CheckedChanged, so it runs for clicks and for the programmatic sync done in
        /// TestsTree_AfterCheck.
        /// </summary>
        private void SelectUnselectAll_Click(object sender, EventArgs e)
        {
            this.SetSelectUnselectCheckboxText(this.selectUnselectAll_Checkbox.Checked);
            this.CheckUncheckTreeNode(this.TestsTree.Nodes, this.selectUnselectAll_Checkbox.Checked);
        }
        private void SetSelectUnselectCheckboxText(bool @checked)
        {
            this.selectUnselectAll_Checkbox.Text = @checked ? Messages.UnselectAll : Messages.SelectAll;
        }
        /// <summary>
        /// Sets every node at every depth; each assignment also raises AfterCheck, which cascades
        /// the same state downward.
        /// </summary>
        private void CheckUncheckTreeNode(TreeNodeCollection trNodeCollection, bool isCheck)
        {
            foreach (TreeNode treeNode in trNodeCollection)
            {
                treeNode.Checked = isCheck;
                if (treeNode.Nodes.Count > 0)
                {
                    this.CheckUncheckTreeNode(treeNode.Nodes, isCheck);
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the controls and wires the handlers. The context menu item order sets the indexes
        /// used in TestsTree_NodeMouseClick, and the order of the six filter items sets the
        /// SelectedIndex passed to TreeViewUtils.GetFilteredTag.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(TestsExplorer));
            this.btnRun = new System.Windows.Forms.Button();
            this.TestsTree = new System.Windows.Forms.TreeView();
            this.TestsTreeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.run = new System.Windows.Forms.ToolStripMenuItem();
            this.beginRecording = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.enableTest = new System.Windows.Forms.ToolStripMenuItem();
            this.disableTest = new System.Windows.Forms.ToolStripMenuItem();
            this.testTypeFilter = new System.Windows.Forms.ComboBox();
            this.searchBox = new System.Windows.Forms.TextBox();
            this.filtersPanel = new System.Windows.Forms.Panel();
            this.testsCountLbl = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.selectUnselectAll_Checkbox = new System.Windows.Forms.CheckBox();
            this.TestsTreeContextMenu.SuspendLayout();
            this.filtersPanel.SuspendLayout();
            base.SuspendLayout();
            componentResourceManager.ApplyResources(this.btnRun, "btnRun");
            this.btnRun.Name = "btnRun";
            this.toolTip.SetToolTip(this.btnRun, componentResourceManager.GetString("btnRun.ToolTip"));
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.BtnRun_Click);
            this.TestsTree.AllowDrop = true;
            componentResourceManager.ApplyResources(this.TestsTree, "TestsTree");
            this.TestsTree.BackColor = System.Drawing.SystemColors.Window;
            this.TestsTree.CheckBoxes = true;
            this.TestsTree.ContextMenuStrip = this.TestsTreeContextMenu;
            this.TestsTree.Name = "TestsTree";
            this.TestsTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.TestsTree_AfterCheck);
            this.TestsTree.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.TestsTree_BeforeCollapse);
            this.TestsTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.TestsTree_BeforeExpand);
            this.TestsTree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.TestsTree_ItemDrag);
            this.TestsTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TestsTree_NodeMouseClick);
            this.TestsTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.TestsTree_DragDrop);
            this.TestsTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.TestsTree_DragEnter);
            this.TestsTree.DragOver += new System.Windows.Forms.DragEventHandler(this.TestsTree_DragOver);
            this.TestsTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TestsTree_MouseDoubleClick);
            this.TestsTreeContextMenu.ImageScalingSize = new System.Drawing.Size(18, 18);
            this.TestsTreeContextMenu.Items.AddRange(new ToolStripItem[]
            {
                this.run,
                this.beginRecording,
                this.toolStripSeparator,
                this.enableTest,
                this.disableTest
            });
            this.TestsTreeContextMenu.Name = "TestsTreeCMenu";
            componentResourceManager.ApplyResources(this.TestsTreeContextMenu, "TestsTreeContextMenu");
            this.run.Name = "run";
            componentResourceManager.ApplyResources(this.run, "run");
            this.run.Click += new System.EventHandler(this.RunTestMenuItem_Click);
            this.beginRecording.Name = "beginRecording";
            componentResourceManager.ApplyResources(this.beginRecording, "beginRecording");
            this.beginRecording.Click += new System.EventHandler(this.BeginRecordingMenuItem_Click);
            this.toolStripSeparator.Name = "toolStripSeparator";
            componentResourceManager.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            this.enableTest.Name = "enableTest";
            componentResourceManager.ApplyResources(this.enableTest, "enableTest");
            this.enableTest.Click += new System.EventHandler(this.EnableTest_Click);
            this.disableTest.Name = "disableTest";
            componentResourceManager.ApplyResources(this.disableTest, "disableTest");
            this.disableTest.Click += new System.EventHandler(this.DisableTest_Click);
            componentResourceManager.ApplyResources(this.testTypeFilter, "testTypeFilter");
            this.testTypeFilter.BackColor = System.Drawing.SystemColors.Window;
            this.testTypeFilter.DropDownHeight = 100;
            this.testTypeFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.testTypeFilter.DropDownWidth = 81;
            this.testTypeFilter.FormattingEnabled = true;
            this.testTypeFilter.Items.AddRange(new object[]
            {
                componentResourceManager.GetString("testTypeFilter.Items"),
                componentResourceManager.GetString("testTypeFilter.Items1"),
                componentResourceManager.GetString("testTypeFilter.Items2"),
                componentResourceManager.GetString("testTypeFilter.Items3"),
                componentResourceManager.GetString("testTypeFilter.Items4"),
                componentResourceManager.GetString("testTypeFilter.Items5")
            });
            this.testTypeFilter.Name = "testTypeFilter";
            this.testTypeFilter.SelectedIndexChanged += new System.EventHandler(this.TestTypeFilter_SelectionChanged);
            this.searchBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            componentResourceManager.ApplyResources(this.searchBox, "searchBox");
            this.searchBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.searchBox.Name = "searchBox";
            this.searchBox.TextChanged += new System.EventHandler(this.SearchBox_TextChanged);
            this.searchBox.Enter += new System.EventHandler(this.SearchBox_Enter);
            this.searchBox.Leave += new System.EventHandler(this.SearchBox_Leave);
            componentResourceManager.ApplyResources(this.filtersPanel, "filtersPanel");
            this.filtersPanel.Controls.Add(this.testsCountLbl);
            this.filtersPanel.Controls.Add(this.searchBox);
            this.filtersPanel.Controls.Add(this.testTypeFilter);
            this.filtersPanel.Name = "filtersPanel";
            componentResourceManager.ApplyResources(this.testsCountLbl, "testsCountLbl");
            this.testsCountLbl.Name = "testsCountLbl";
            componentResourceManager.ApplyResources(this.selectUnselectAll_Checkbox, "selectUnselectAll_Checkbox");
            this.selectUnselectAll_Checkbox.Name = "selectUnselectAll_Checkbox";
            this.selectUnselectAll_Checkbox.UseVisualStyleBackColor = true;
            this.selectUnselectAll_Checkbox.CheckedChanged += new System.EventHandler(this.SelectUnselectAll_Click);
            componentResourceManager.ApplyResources(this, "$this");
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.selectUnselectAll_Checkbox);
            base.Controls.Add(this.filtersPanel);
            base.Controls.Add(this.TestsTree);
            base.Controls.Add(this.btnRun);
            this.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
            base.Name = "TestsExplorer";
            this.TestsTreeContextMenu.ResumeLayout(false);
            this.filtersPanel.ResumeLayout(false);
            this.filtersPanel.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
