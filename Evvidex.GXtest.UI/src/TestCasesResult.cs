/*
 * Implements a dockable tool window that shows the outcome of a test run: a filterable tree of
 * suite and test results on one side and, on the other, a grid with the selected node's steps,
 * assertions or suite summary. An ExecutionResult arrives through RefreshTestResults or by picking
 * a saved results file in the combo box. ToListView then fills the header labels and filter
 * buttons and builds the fullResultsRoot node set, and UpdateTestResultsTree copies the displayed
 * nodes into the TreeView and selects a first node, which raises AfterSelect and so LoadNodeInfo.
 * Filter buttons toggle IsDisplayed on nodes under fullResultsRoot and rebuild the tree, and grid
 * clicks open viewer windows or jump to the source line. The repeat buttons rebuild a
 * TestsSelection from ExecutionResults and start a new run on a background task, while several
 * entry points check InvokeRequired and re-post themselves onto the UI thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Data;
using System.Text;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Collections.Generic;

using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Services;
using Artech.Architecture.UI.Framework.Client;
using Artech.Architecture.Common.Services;
using Artech.Common.Diagnostics;
using Artech.Common.Exceptions;
using Artech.Common.Helpers;
using Artech.Common.Helpers.GDI;
using Artech.Common.Helpers.Strings;
using Artech.Common.Helpers.Reflection;
using Artech.Genexus.Common.Types;
using Artech.Genexus.Common.Visualization;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts.UserControl;

using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.UI.Utils;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.BL.Tests;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Exporter;
using Evvidex.GXtest.UI.Windows;
using Evvidex.GXtest.Common.Execution;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.UI.Package;
using Evvidex.GXtest.UI.Utils.SourceCodeMatcher;
using Artech.Udm.Framework;


namespace Evvidex.GXtest.UI
{
    [System.Runtime.InteropServices.Guid("AD5508EC-0201-43AE-A1A2-A671Fb0FF967")]
    public class TestCasesResult : Artech.FrameworkDE.AbstractToolWindow
    {
        #region Fields
        /// <summary>
        /// Viewer for one assertion's expected and obtained values. It stays null until
        /// ShowComparerWindow first creates it and registers it as an MDI tool window; later calls
        /// reuse the same instance and only focus it by Id.
        /// </summary>
        private AssertionResultViewer comparerWindow;
        /// <summary>
        /// Screenshot viewer for command rows. It is created on first use by ShowScreenshotWindow
        /// and then reused; CloseScreenshotWindow does nothing while it is still null.
        /// </summary>
        private ScreenshotViewer screenshotViewer;
        /// <summary>
        /// Stack trace viewer for exception rows. Like the other viewer fields, it is created on
        /// first use and afterwards only focused; the close method checks it for null first.
        /// </summary>
        private Evvidex.GXtest.UI.Windows.ExceptionsViewer exceptionsViewer;
        /// <summary>
        /// Reads the value of the Guid attribute placed on this class. ToListView passes it to
        /// DocumentManagerWrapper.OpenWindow to bring this window to the front after results are
        /// loaded.
        /// </summary>
        public static Guid Guid = typeof(TestCasesResult).GUID;
        /// <summary>
        /// The run currently on screen, and the only source that export, repeat-all, repeat-failed
        /// and button enabling read from. It starts as an empty instance, so Count calls made
        /// before any run do not meet a null. ToListView replaces it with whatever it receives, and
        /// that can be null when a results file yields nothing.
        /// </summary>
        public ExecutionResult ExecutionResults = new ExecutionResult();
        /// <summary>
        /// Created once when the type is first used; GetInstance hands it out so every caller
        /// updates the same window.
        /// </summary>
        private static readonly TestCasesResult Instance = new TestCasesResult();

        /// <summary>
        /// Works with testResultsToolTip.Tag in SplitContainer_MouseMove so that the tooltip of a
        /// disabled button is shown once per hover rather than on every mouse move, and hidden when
        /// the pointer leaves.
        /// </summary>
        private bool toolTipShown;

        //Root tree node when filling results
        private ExtendedTreeNode fullResultsRoot = new ExtendedTreeNode("*");
        #endregion

        #region Constructor

        /// <summary>
        /// New instance for Results TestCasesResult window
        /// </summary>
        public TestCasesResult()
        {
            // InitializeComponent must run first: every line below sets properties on controls
            // that it creates, and those would still be null before it runs.
            this.InitializeComponent();

            // These localized strings overwrite the texts that InitializeComponent applied from
            // resources, so the captions come from the shared message tables.
            this.ToolName = Evvidex.GXtest.UI.Windows.Resources.TestsResults;
            this.testsTabPage.Text = Evvidex.GXtest.Common.Messages.ExecutionResults;
            this.testsTabPage.ToolTipText = Evvidex.GXtest.Common.Messages.TestsExecResult;
            this.execDetailLabel.Text = Evvidex.GXtest.Common.Messages.ExecutionDetail;
            this.noClickedTestName.Text = Evvidex.GXtest.Common.Messages.ClickToViewExecDetails;

            // The checkbox, result-icon and expand columns are set to Fill with small fill weights
            // in InitializeComponent. Switching AutoSizeMode to None first is what makes the
            // explicit Width take effect, because the width of a Fill column is computed by the
            // grid. Each column then stays at 20 logical pixels, scaled by ScreenDPI.
            ImageResultColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            ImageResultColumn.Width = ScreenDPI.ScaleWidth(20);

            checkboxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            checkboxColumn.Width = ScreenDPI.ScaleWidth(20);

            ExpandDetailsColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            ExpandDetailsColumn.Width = ScreenDPI.ScaleWidth(20);

            // Gives the left panel a first minimum width while the filter buttons are still
            // hidden. ToListView calls this again once the labels and buttons hold real content.
            this.SetMinimumSize();

            // The position of each image in this list is the index that a TreeNode's ImageIndex
            // refers to: 0 ok, 1 warning, 2 error, 3 exception, 4 skipped, 5 cancelled. Inserting
            // or reordering entries changes which icon a node that selects by index shows.
            ImageList imList = new ImageList();
            imList.Images.Add(Evvidex.GXtest.UI.Windows.Resources.result_ok);
            imList.Images.Add(Evvidex.GXtest.UI.Windows.Resources.result_warning);
            imList.Images.Add(Evvidex.GXtest.UI.Windows.Resources.result_error);
            imList.Images.Add(Evvidex.GXtest.UI.Windows.Resources.result_exception);
            imList.Images.Add(Evvidex.GXtest.UI.Windows.Resources.result_skipped);
            imList.Images.Add(Evvidex.GXtest.UI.Windows.Resources.result_cancelled);
            imList.ColorDepth = ColorDepth.Depth32Bit;
            testResultsTree.ImageList = imList;

            //Set images
            repeatExecution.Image = new Bitmap(Evvidex.GXtest.UI.Windows.Resources.run_again, ScreenDPI.LargeImageSize);
            // The action button images are re-created at DPI-dependent sizes with new
            // Bitmap(source, size), which replaces the unscaled images assigned in
            // InitializeComponent.
            repeatFailedButton.Image = new Bitmap(Evvidex.GXtest.UI.Windows.Resources.run_failed_again, ScreenDPI.LargeImageSize);
            exportTestsButton.Image = new Bitmap(Evvidex.GXtest.UI.Windows.Resources.export_HTML, ScreenDPI.GetSize(26, 24));
        }

        /// <summary>
        /// Singleton instance getter
        /// </summary>
        /// <returns>Singleton instance</returns>
        public static TestCasesResult GetInstance()
        {
            // Always the single static instance, never a new window.
            return Instance;
        }

        #endregion

        #region Public Methods


        /// <summary>
        /// Enable repeat execution buttons
        /// </summary>
        public void EnableRepeatExecutionButtons()
        {
            // Execution may finish on a worker thread. BeginInvoke queues this same method on the
            // UI thread and returns at once, so the buttons change later, on the UI thread.
            if (UIServices.Environment.InvokeRequired)
            {
                UIServices.Environment.BeginInvoke(new Action(EnableRepeatExecutionButtons));
                return;
            }
            repeatExecution.Enabled = true;
            // Repeat-failed is switched on only when the displayed run has at least one ERROR or
            // Exception result. This method never switches it off, so a button that is already
            // disabled stays disabled when the run has no failures.
            if (ExecutionResults.Count(ResultType.ERROR, ResultType.Exception) > 0)
            {
                repeatFailedButton.Enabled = true;
            }
        }

        /// <summary>
        /// Disable repeat execution buttons
        /// </summary>
        public void DisableRepeatExecutionButtons()
        {
            // Same marshalling as the enable method. Both buttons are disabled together, so no
            // second run can be started from here while one is in progress.
            if (UIServices.Environment.InvokeRequired)
            {
                UIServices.Environment.BeginInvoke(new Action(DisableRepeatExecutionButtons));
                return;
            }
            repeatExecution.Enabled = false;
            repeatFailedButton.Enabled = false;
        }

        #endregion

        #region Test list filtering function

        /// <summary>
        /// Take the object associated with this tree item and cast it to TestResult
        /// </summary>
        /// <param name="item">TestList item</param>
        /// <returns>TestResult associated with the tree item</returns>
        private static TestResult GetItemResult(TreeNode item)
        {
            // Returns null both for a null node and for nodes whose Tag is not a TestResult, such
            // as a SuiteResult node. Callers rely on that null to reject suite selections.
            if (item != null && item.Tag is TestResult)
            {
                return item.Tag as TestResult;
            }
            return null;
        }

        /// <summary>
        /// Loads test results to UI with additional information
        /// </summary>
        /// <param name="results">Test results</param>
        public void RefreshTestResults(ExecutionResult results)
        {
            // Ensure we are in the correct thread
            if (UIServices.Environment.InvokeRequired)
            {
                // Re-posts itself with the same argument through the generic BeginInvoke, then
                // returns, so the work below always runs on the UI thread.
                UIServices.Environment.BeginInvoke<ExecutionResult>(this.RefreshTestResults, results);
                return;
            }

            // A null or empty result leaves the window exactly as it was: the previous run stays
            // visible and the file list is not reloaded.
            if (results == null || results.ResultsCount == 0)
                return;

            //Show results on grid
            ToListView(results);

            // Update result files combo
            this.LoadExecutionResultsFileNames();
        }

        /// <summary>
        /// List all test results in a TreeView control
        /// </summary>
        /// <param name="results">Test results</param>
        private void ToListView(ExecutionResult results)
        {
            // ExecutionResults is assigned before the empty check in ToListView. A null or empty
            // result read from a file therefore still replaces what export and repeat act on, and
            // the view is cleared, but nothing is drawn.
            ExecutionResults = results;
            // Clears labels, filter slots, tree, detail panel and grid, so nothing from the
            // previous run survives into the new one.
            ClearResults();
            
            // A fresh root drops every node of the previous run together with the IsDisplayed
            // flags the filter buttons set on them, so all result types start out visible again.
            fullResultsRoot = new ExtendedTreeNode("*");
            if (results == null || results.ResultsCount == 0)
                return;


            // Uses the culture's UniversalSortableDateTimePattern, shaped like yyyy-MM-dd HH:mm:ss
            // followed by a literal Z. That format does not convert the value to UTC, so the
            // trailing Z is trimmed off.
            globalStartTimeLabel.Text = Common.Messages.Start + ":";
            globalStartTime.Text = results.Start.ToString(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.UniversalSortableDateTimePattern,
                Thread.CurrentThread.CurrentUICulture).TrimEnd(new[] { 'Z' });

            globalEndTimeLabel.Text = Common.Messages.End + ":";
            // When the run ends on the same calendar day it started, only HH:mm:ss is shown for
            // the end time; otherwise the full sortable date and time is shown, as for the start.
            globalEndTime.Text = results.End.Date == results.Start.Date
                ? results.End.ToString("HH:mm:ss")
                : results.End.ToString(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.UniversalSortableDateTimePattern,
                Thread.CurrentThread.CurrentUICulture).TrimEnd(new[] { 'Z' });

            globalElapsedTimeLabel.Text = Common.Messages.Elapsed + ":";
            // Elapsed time is the whole run's wall-clock span, End minus Start, formatted by the
            // shared StringUtils helper.
            globalElapsedTime.Text = Common.Utils.StringUtils.ToString(results.End - results.Start);

            this.testsRanLabel.Text = Common.Messages.RanTests + ":";
            // Null suite or test lists count as zero. The counts only select which phrase follows
            // the ran-tests number.
            int counterOfSuites = results.SuiteResults?.Count ?? 0;
            int counterOfTests = results.TestResults?.Count ?? 0;
            // The label starts with RanTestResultsCount and gains a suffix only when there is at
            // least one suite. One suite with 3 top-level tests uses InOneSuiteXTests(3); 2 suites
            // with 0 tests uses InXSuites(2); 2 suites with 1 test uses InXSuitesOneTest(2); 3
            // suites with 4 tests uses InXSuitesYTests(3, 4). One suite with no top-level tests,
            // or no suites at all, leaves the number alone.
            var message = $@"{results.RanTestResultsCount()} ";
            if (counterOfSuites > 0)
            {
                if (counterOfSuites == 1 && counterOfTests > 0)
                {
                    message += String.Format(Common.Messages.InOneSuiteXTests, counterOfTests);
                }
                else if (counterOfSuites > 1)
                {
                    if (counterOfTests == 0)
                    {
                        message += String.Format(Common.Messages.InXSuites, counterOfSuites);
                    }
                    else if (counterOfTests == 1)
                    {
                        message += String.Format(Common.Messages.InXSuitesOneTest, counterOfSuites);
                    }
                    else
                    {
                        message += String.Format(Common.Messages.InXSuitesYTests, counterOfSuites, counterOfTests);
                    }
                }
            }
            testsRan.Text = message;

            //Show result types to filter
            List<ResultType> results2Show = new List<ResultType> { ResultType.Success, ResultType.ERROR, ResultType.Exception, ResultType.Warning, ResultType.Skipped, ResultType.Cancelled };
            // The six button slots and the six label slots are parallel lists: slot i is button i
            // beside label i.
            var picBtnList = new List<Button> { firstPictureBtn, secondPictureBtn,
                thirdPictureBtn, fourthPictureBtn, fifthPictureBtn, sixthPictureBtn };
            var pictLablesList = new List<Label> { firstLabel, secondLabel,
                thirdLabel, fourthLabel, fifthLabel, sixthLabel };

            // Index points at the next free slot and only moves forward for result types that
            // occur, so the visible filters are packed from the left. If only Success (4) and
            // Skipped (1) occur, slot one shows Success with "4" and slot two shows Skipped with
            // "1". Slots three to six stay hidden, as ClearExecutionResultsPanel left them.
            int index = 0;
            foreach (var res in results2Show)
            {
                var countOfResults = results.Count(res);
                if (countOfResults > 0)
                {
                    //Images
                    picBtnList[index].Visible = true;
                    // A new Bitmap is made at the default DPI size, so the shared resource image
                    // is never resized in place.
                    picBtnList[index].Image = new Bitmap(this.GetImageForResult(res), ScreenDPI.DefaultImageSize);

                    pictLablesList[index].Visible = true;
                    // The trailing spaces pad the count away from the next icon. The button's Tag
                    // set below stores the ResultType, and TestResultFilter_Clicked reads it to
                    // know which nodes to toggle.
                    pictLablesList[index].Text = $@"{countOfResults}  ";

                    //set value in button to determine which result is affected to the filtering
                    picBtnList[index].Tag = res;

                    //Mark button as selected
                    this.SetButtonAsSelected(picBtnList[index]);

                    // The same tooltip goes on both the button and its count label, so hovering
                    // either one names the result type.
                    var tooltip = this.GetTooltipForResult(res);
                    testResultsToolTip.SetToolTip(picBtnList[index], tooltip);
                    testResultsToolTip.SetToolTip(pictLablesList[index], tooltip);

                    index++;
                }
            }

            //Set minimum size of panel and show more details option depends on screen size
            this.SetMinimumSize();

            //Get Test Suite Executed
            if (results.SuiteResults?.Count > 0)
            {
                // Suite nodes are added before standalone test nodes, so suites always appear
                // above top-level tests in the tree.
                foreach (SuiteResult suiteResult in results.SuiteResults)
                {
                    // TreeViewUtils turns each result into an ExtendedTreeNode whose Tag is the
                    // result itself. The filter, selection and detail code all read results back
                    // through that Tag.
                    ExtendedTreeNode extendedNode = TreeViewUtils.GetExtendedNodeFromSuiteResult(suiteResult);
                    fullResultsRoot.Nodes.Add(extendedNode);
                }
            }

            //Get Test Executed
            if (results.TestResults?.Count > 0)
            {
                foreach (TestResult testResult in results.TestResults)
                {
                    ExtendedTreeNode extendedNode = TreeViewUtils.GetExtendedNodeFromTestResult(testResult);
                    fullResultsRoot.Nodes.Add(extendedNode);
                }
            }

            // Repeat and export become available as soon as a non-empty run is shown.
            this.repeatExecution.Enabled = true;
            this.exportTestsButton.Enabled = true;

            // Unlike EnableRepeatExecutionButtons, this sets repeat-failed in both directions, so
            // loading an all-passed run disables a button left on by an earlier run.
            if (results.Count(ResultType.ERROR, ResultType.Exception) > 0)
            {
                repeatFailedButton.Enabled = true;
            }
            else
            {
                repeatFailedButton.Enabled = false;
            }

            // The tree must be rebuilt after fullResultsRoot is complete, because the TreeView
            // shows a filtered copy of the root's nodes and not the root itself.
            UpdateTestResultsTree();

            // Brings this tool window into view, so loading results always shows it even if it was
            // closed or hidden.
            DocumentManagerWrapper.OpenWindow(TestCasesResult.Guid);
        }

        /// <summary>
        /// Updates the tree view using the fullResultsRoot to display
        /// </summary>
        private void UpdateTestResultsTree()
        {
            // Clearing also drops the current selection. SelectFirstTest then chooses again, and
            // because no node is selected at that point, setting SelectedNode is sure to raise
            // AfterSelect.
            this.testResultsTree.Nodes.Clear();
            // BeginUpdate and EndUpdate keep the control from repainting after every added or
            // expanded node. SelectFirstTest runs after EndUpdate so that its selection is
            // painted.
            this.testResultsTree.BeginUpdate();
            //Extract displayed nodes
            this.testResultsTree.Nodes.AddRange(TreeViewUtils.GetDisplayedNodes(fullResultsRoot));
            this.testResultsTree.ExpandAll();
            this.testResultsTree.EndUpdate();
            this.SelectFirstTest();
        }

        /// <summary>
        /// Marks the results with the relevant result type as hidden
        /// and updates the visibility status buttons.
        /// </summary>
        /// <param name="sender">Clicked button</param>
        /// <param name="e"></param>
        private void TestResultFilter_Clicked(object sender, EventArgs e)
        {
            // Only the filter buttons are wired to this handler, and each gets a ResultType Tag in
            // ToListView before it is made visible. A hidden slot cannot be clicked, so the cast
            // below always finds a ResultType.
            Button sourceButton = sender as Button;
            if (sourceButton != null)
            {
                ResultType selectedResult = (ResultType)sourceButton.Tag;

                // The button's FlatStyle doubles as its on/off state: Flat means the type is
                // shown, Standard means it is hidden. Each click flips between the two.
                if (sourceButton.FlatStyle == FlatStyle.Flat)
                {
                    //Mark as not displayed
                    sourceButton.BackColor = SystemColors.Control;
                    sourceButton.ForeColor = SystemColors.GrayText;
                    sourceButton.FlatAppearance.BorderColor = SystemColors.ControlDark;
                    sourceButton.FlatStyle = FlatStyle.Standard;

                    // The flag is changed on the full node set, so the hidden nodes can be brought
                    // back later without reloading the run.
                    SetNodesDisplay(selectedResult, false);
                }
                else
                {
                    //Mark as selected
                    SetButtonAsSelected(sourceButton);
                    //Display all nodes
                    SetNodesDisplay(selectedResult, true);
                }

                // The tree is rebuilt from fullResultsRoot on every toggle, which also re-runs the
                // first-node selection.
                UpdateTestResultsTree();

            }
        }

        /// <summary>
        /// Flat style with a black border is the "shown" state that TestResultFilter_Clicked tests
        /// for. The colors make the two states visibly different.
        /// </summary>
        private void SetButtonAsSelected(Button button)
        {
            button.BackColor = SystemColors.ActiveBorder;
            button.ForeColor = SystemColors.ControlText;
            button.FlatAppearance.BorderColor = Color.Black;
            button.FlatStyle = FlatStyle.Flat;
        }

        /// <summary>
        /// Toggles the marked flag in TestResults branchs with the matching result type
        /// </summary>
        /// <param name="resultType">TestResult type</param>
        /// <param name="displayed">true to show all items with the resultType, false to hide</param>
        public void SetNodesDisplay(ResultType resultType, bool displayed)
        {
            //Get nodes to change
            List<ExtendedTreeNode> resultNodes = new List<ExtendedTreeNode>(FindNodesWithTag(fullResultsRoot.Nodes, resultType));

            // Only direct children of fullResultsRoot are matched, because FindNodesWithTag does
            // not recurse. A test node nested under a suite keeps its own flag and is shown or
            // hidden only through its suite's node. The matches are copied into a list before the
            // loop starts.
            foreach (ExtendedTreeNode node in resultNodes)
            {
                node.IsDisplayed = displayed;
            }
        }

        /// <summary>
        /// Searches for results with the specified
        /// result type.
        /// </summary>
        /// <param name="nodes">TreeNode collection to search on</param>
        /// <param name="resultType">result to search for</param>
        /// <returns>List of nodes with the specified result</returns>
        IEnumerable<ExtendedTreeNode> FindNodesWithTag(TreeNodeCollection nodes, ResultType resultType)
        {
            // Yields lazily over a single level. Every node must be an ExtendedTreeNode whose Tag
            // is a RunnableResult, since both casts are unchecked.
            foreach (ExtendedTreeNode item in nodes)
            {
                RunnableResult tag = (RunnableResult)item.Tag;
                if (tag.Result.Equals(resultType))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Depth-first search that checks a node before its children and returns the first node
        /// whose result matches, or null. Every Tag on the way must be a TestResult for the cast to
        /// succeed.
        /// </summary>
        private ExtendedTreeNode FindNodeInTreeView(TreeNodeCollection nodes, ResultType resultType)
        {
            foreach (ExtendedTreeNode item in nodes)
            {

                TestResult tag = (TestResult)item.Tag;
                if (tag.Result.Equals(resultType))
                {
                    return item;
                }

                //Search in children
                ExtendedTreeNode possibleResult = this.FindNodeInTreeView(item.Nodes, resultType);
                if (possibleResult != null)
                {
                    return possibleResult; //Good! we found it
                }
            }
            return null; //Not found
        }

        #endregion        

        #region Form Events Handlers       

        /// <summary>
        /// Set minimum width to ToolWindow
        /// </summary>
        private void SetMinimumSize()
        {
            //Compute width  with the title of the test result Tests Result
            int mustWidthWithTitle = TextRenderer.MeasureText(this.testsTabPage.Text, this.testsTabPage.Font).Width;

            //Compute width with the icon results with its numbers
            int mustWidthWithIcons = (firstPictureBtn.Visible?firstPictureBtn.Width + firstLabel.Width:0)
                + (secondPictureBtn.Visible?secondPictureBtn.Width + secondLabel.Width:0)
                + (thirdPictureBtn.Visible?thirdPictureBtn.Width +thirdLabel.Width:0)
                + (fourthPictureBtn.Visible?fourthPictureBtn.Width + fourthLabel.Width:0)
                +(fifthPictureBtn.Visible?fifthPictureBtn.Width + fifthLabel.Width:0)
                +(sixthPictureBtn.Visible?sixthPictureBtn.Width + sixthLabel.Width:0);

            //Compute with rigth corner information that shows start time, end time, test duration and executed tests
            int mustWidthWithTestExecutionInfo = globalStartTimeLabel.Width + TextRenderer
                .MeasureText(globalStartTime.Text, globalStartTime.Font).Width + globalEndTimeLabel.Width+TextRenderer
                .MeasureText(globalEndTime.Text, globalEndTime.Font).Width + globalElapsedTimeLabel.Width+ TextRenderer
                .MeasureText(globalElapsedTime.Text, globalElapsedTime.Font).Width;

            // The left panel must fit the widest of four rows: the tab title, the visible filter
            // icons with their counts, the start, end and elapsed labels with their measured
            // texts, and the ran-tests line. The largest of these plus the three action button
            // widths is scaled by ScreenDPI.ScaleWidth, and then 20 is added. With candidates 180,
            // 240, 300 and 150, 30-pixel buttons, and ScaleWidth returning its input unchanged,
            // the minimum is 390 + 20 = 410.
            int mustWidthWithExecutedTest= testsRanLabel.Width + TextRenderer
                .MeasureText(testsRan.Text, testsRan.Font).Width;

            //Set width 
            this.splitContainer1.Panel1MinSize = ScreenDPI.ScaleWidth(new List<int> 
            {mustWidthWithTitle, mustWidthWithIcons, mustWidthWithTestExecutionInfo, mustWidthWithExecutedTest}.Max() + 
                exportTestsButton.Width+ repeatExecution.Width+repeatFailedButton.Width) + 20;

            //If the width that must be set is larger than actual width change it
            if(this.splitContainer1.Panel1MinSize> this.splitContainer1.Width)
            {
                // A minimum larger than the current width would not fit, so the container is
                // widened to match.
                this.splitContainer1.Width = this.splitContainer1.Panel1MinSize;
            }
        }

        /// <summary>
        /// Picks the node to show first by severity: Exception, then ERROR, Warning, Success,
        /// Skipped. Each type is searched in pre-order across all top-level nodes before the next
        /// type is tried. If a Success suite contains an ERROR test and a later top-level test is a
        /// Warning, the ERROR test wins because ERROR is searched first. Cancelled is not in the
        /// list, so a tree with only cancelled or filtered-out nodes selects nothing.
        /// </summary>
        private void SelectFirstTest()
        {
            TreeNode nodeSelected = null;
            //Select first test with result:
            List<ResultType> resultTypesOrdered = new List<ResultType>()
            {
                ResultType.Exception,
                ResultType.ERROR,
                ResultType.Warning,
                ResultType.Success,
                ResultType.Skipped
            };

            int resultTypeIndex = 0;
            while (nodeSelected == null && resultTypeIndex < resultTypesOrdered.Count)
            {
                ResultType result = resultTypesOrdered[resultTypeIndex];
                foreach (TreeNode node in testResultsTree.Nodes)
                {
                    nodeSelected = FindTreeNodeWithResult(result, node);
                    if (nodeSelected != null)
                    {
                        break;
                    }
                }
                resultTypeIndex++;
            }

            // The click handler is called directly so the "click to view" prompt is cleared just
            // as a real left click clears it. Setting SelectedNode then raises AfterSelect, which
            // fills the detail panel, and Select moves keyboard focus to the tree.
            if (nodeSelected != null)
            {
                // Set click event on selected node
                this.TestResultsTree_NodeMouseClick(this, new TreeNodeMouseClickEventArgs(nodeSelected, MouseButtons.Left, 1, 0, 0));
                // Select controls
                this.testResultsTree.SelectedNode = nodeSelected;
                this.testResultsTree.Select();
            }
        }

        /// <summary>
        /// Pre-order search that returns the first node, the root included, whose Tag is a
        /// RunnableResult with the given result. Nodes with any other Tag never match but their
        /// children are still searched; null means no match in the subtree.
        /// </summary>
        public TreeNode FindTreeNodeWithResult(ResultType result, TreeNode rootNode)
        {
            if (rootNode.Tag is RunnableResult nodeTagRoot && nodeTagRoot.Result == result)
            {
                return rootNode;
            }

            foreach (TreeNode childNode in rootNode.Nodes)
            {
                if (childNode.Tag is RunnableResult nodeTag && nodeTag.Result == result)
                {
                    return childNode;
                }

                TreeNode resultNode = this.FindTreeNodeWithResult(result, childNode);
                if (resultNode != null)
                {
                    return resultNode;
                }
            }

            return null;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Uses the synchronous Invoke, unlike the BeginInvoke used elsewhere, so a caller on
        /// another thread waits until the window is actually cleared before it continues.
        /// </summary>
        internal void ClearResults()
        {
            if (UIServices.Environment.InvokeRequired)
            {
                UIServices.Environment.Invoke(new Action(this.ClearResults));
                return;
            }

            this.ClearExecutionResultsPanel();
            this.testResultsTree.Nodes.Clear();
            this.UnselectTest();
            this.stepsGrid.Rows.Clear();
        }

        /// <summary>
        /// All six filter slots are hidden and lose their images, so after ToListView only the
        /// slots it refills are visible. All four action buttons are disabled until new results
        /// enable them.
        /// </summary>
        private void ClearExecutionResultsPanel()
        {
            //Clean top labels
            globalStartTimeLabel.Text = string.Empty;
            globalStartTime.Text = string.Empty;
            globalEndTimeLabel.Text = string.Empty;
            globalEndTime.Text = string.Empty;
            globalElapsedTimeLabel.Text = string.Empty;
            globalElapsedTime.Text = string.Empty;
            testsRanLabel.Text = string.Empty;
            testsRan.Text = string.Empty;

            //Tests filters icons
            firstLabel.Text = string.Empty;
            firstPictureBtn.Visible = false;
            firstPictureBtn.Image = null;

            secondLabel.Text = string.Empty;
            secondPictureBtn.Visible = false;
            secondPictureBtn.Image = null;

            thirdLabel.Text = string.Empty;
            thirdPictureBtn.Visible = false;
            thirdPictureBtn.Image = null;

            fourthLabel.Text = string.Empty;
            fourthPictureBtn.Visible = false;
            fourthPictureBtn.Image = null;

            fifthLabel.Text = string.Empty;
            fifthPictureBtn.Visible = false;
            fifthPictureBtn.Image = null;

            sixthLabel.Text = string.Empty;
            sixthPictureBtn.Visible = false;
            sixthPictureBtn.Image = null;

            this.exportTestsButton.Enabled = false;
            this.repeatExecution.Enabled = false;
            this.repeatFailedButton.Enabled = false;
            this.setAsExpectedBtn.Enabled = false;
        }

        /// <summary>
        /// Re-applies the resource text for execDetailLabel, the caption it had after
        /// InitializeComponent, because LoadNodeInfo replaces it with a type-specific title. The
        /// other detail fields are emptied and the prompt asking the user to click a test returns.
        /// </summary>
        private void UnselectTest()
        {
            System.ComponentModel.ComponentResourceManager res = new System.ComponentModel.ComponentResourceManager(typeof(TestCasesResult));
            res.ApplyResources(this.execDetailLabel, "execDetailLabel");
            this.objectResultName.Text = string.Empty;
            this.browser.Text = string.Empty;
            this.startedAtLabel.Text = string.Empty;
            this.executionTimeLabel.Text = string.Empty;
            this.imageResultSelectedNode.Image = null;
            this.imageResultSelectedNode.Visible = false;
            this.noClickedTestName.Text = Common.Messages.ClickToViewExecDetails;
            this.stepsGrid.Rows.Clear();
        }
        #endregion        

        #region Tree
        /// <summary>
        /// When the user clicks in the object name link opens the object in GeneXuss
        /// </summary>
        /// <param name="sender">Label with the impacted object name clicked</param>
        /// <param name="e"></param>    
        private void ResultObjectNameClicked_openObjectResult(object sender, EventArgs e)
        {
            // Expects a selected node. The object opened is the name currently shown in the detail
            // panel, as a test suite for suite nodes and as a test otherwise.
            string type = testResultsTree.SelectedNode.Tag is SuiteResult ? "testsuite" : "test";
            DocumentManagerWrapper.OpenKBObjectDocument(this.objectResultName.Text, type);
        }

        /// <summary>
        /// Returns the shared resource bitmaps; callers wrap them in new Bitmap(..., size) for
        /// scaling. Any type not listed falls back to the warning icon.
        /// </summary>
        private Bitmap GetImageForResult(ResultType resultType)
        {
            switch (resultType)
            {
                case ResultType.Success:
                    return Evvidex.GXtest.UI.Windows.Resources.result_ok;

                case ResultType.Warning:
                    return Evvidex.GXtest.UI.Windows.Resources.result_warning;

                case ResultType.ERROR:
                    return Evvidex.GXtest.UI.Windows.Resources.result_error;

                case ResultType.Exception:
                    return Evvidex.GXtest.UI.Windows.Resources.result_exception;

                case ResultType.Skipped:
                    return Evvidex.GXtest.UI.Windows.Resources.result_skipped;

                case ResultType.Cancelled:
                    return Evvidex.GXtest.UI.Windows.Resources.result_cancelled;

                default:
                    return Evvidex.GXtest.UI.Windows.Resources.result_warning;
            }
        }

        /// <summary>
        /// Types without a case get an empty tooltip.
        /// </summary>
        private string GetTooltipForResult(ResultType resultType)
        {
            switch (resultType)
            {
                case ResultType.Success:
                    return Common.Messages.Passed;
                case ResultType.Warning:
                    return Common.Messages.Warning;
                case ResultType.ERROR:
                    return Common.Messages.Error;
                case ResultType.Exception:
                    return Common.Messages.Exception;
                case ResultType.Skipped:
                    return Common.Messages.Skipped;
                case ResultType.Cancelled:
                    return Common.Messages.Cancelled;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Columns 1 to 4 are the result icon, step, info and elapsed columns. Double-clicking the
        /// checkbox column 0 or the expand column 5 does not navigate. A negative RowIndex is the
        /// header row, and without a current model there is no object to look up.
        /// </summary>
        private void dgvAssertions_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (new List<int> { 1, 2, 3, 4 }.Contains(e.ColumnIndex))
            {
                if (UIServices.KB.CurrentModel == null || e.RowIndex < 0)
                    return;

                try
                {
                    // The wait cursor is set and DoEvents lets it paint before the lookup, which
                    // may take a while.
                    this.Cursor = Cursors.WaitCursor;
                    Application.DoEvents();

                    // The test object is found by the name shown in the detail panel. When no such
                    // object exists, nothing is opened and the wait cursor is left as set above.
                    Procedure procedure = ProcedureHandler.GetProcedureObject(UIServices.KB.CurrentModel, this.objectResultName.Text);
                    if (procedure != null)
                    {
                        // The row Tag holds the item the row was built from in LoadNodeInfo. The
                        // selected node must be a test for the cast on the next line to succeed.
                        Item item = (Item)stepsGrid.Rows[e.RowIndex].Tag;
                        TestResult selected = (TestResult)this.testResultsTree.SelectedNode.Tag;
                        // Line and column stay 0 when no branch below applies, for example a
                        // command row of a non-web test; the object is then opened without moving
                        // to a position.
                        int line = 0, column = 0;
                        // For web tests the row is located by statement text. A command uses its
                        // NameAndParams. An assertion is rebuilt as
                        // Name(Expected,Obtained,ErrorMsg): Name "Check", Expected "1", Obtained
                        // "2" and ErrorMsg "bad" give "Check(1,2,bad)". For other tests only
                        // assertions are located, through AssertionMatcher.
                        if (selected is WebTestResult)
                        {
                            //Search command or assertion
                            string statementToSearch = string.Empty;
                            if (item is Command command)
                                statementToSearch = command.NameAndParams;
                            else if (item is Assertion assert)
                                statementToSearch = $@"{assert.Name}({assert.Expected},{assert.Obtained},{assert.ErrorMsg})";
                            (line, column) = new CommandMatcher(procedure, selected.Items).FindCommandPosition(statementToSearch);
                        }
                        else if (item is Assertion assert)
                            (line, column) = new AssertionMatcher(procedure, selected.Items).FindAssertionPosition(assert);

                        //Show info and open object
                        this.Cursor = Cursors.Default;
                        Application.DoEvents();
                        // Opens the object's source at the position found.
                        DocumentManagerWrapper.OpenDocument(procedure, line, column);
                    }
                }
                catch
                {
                    // Any failure in the lookup or in opening only restores the cursor; no message
                    // is logged.
                    this.Cursor = Cursors.Default;
                    Application.DoEvents();
                }

            }
        }

        /// <summary>
        /// Index 4 is ElapsedColumn, the fifth column. Deselecting the cell after each click keeps
        /// it from staying highlighted.
        /// </summary>
        private void dgvAssertions_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            //if clicked on someting that is not image, has selected value and click again (repetitive click) unselect cell value from clicking cell
            if (e.ColumnIndex == 4 && e.RowIndex >= 0)
            {
                ((DataGridView)sender)[e.ColumnIndex, e.RowIndex].Selected = false;
            }
        }

        /// <summary>
        /// An assertion was selected.
        /// This method opens the comparer window.
        /// </summary>
        /// <param name="sender">Assertions dataGridView</param>
        /// <param name="e">Cell content clicked event</param>
        private void dgvAssertions_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Negative indexes come from clicks on the header row or the row header, which carry
            // no item.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }

            // Rows without a Tag, such as suite summary rows or the placeholder row, give null
            // here and match none of the type checks below.
            Item item = (Item)stepsGrid.Rows[e.RowIndex].Tag;

            // Column 5 is the expand image column. What it opens depends on the item type: an
            // assertion opens the comparer, an exception opens the stack trace viewer, and a
            // command opens its screenshot.
            if (e.ColumnIndex == 5)
            {
                if (item is Assertion assertion)
                {
                    // The window is shown first because ShowComparerWindow is what creates it on
                    // first use; SetContents would otherwise run on a null field.
                    this.ShowComparerWindow();
                    comparerWindow.SetContents(assertion, GetItemResult(testResultsTree.SelectedNode));
                }
                else if (item is ExceptionItem exceptionItem)
                {
                    // The stack trace is shown together with the name of the test, taken from the
                    // detail panel.
                    this.ShowExceptionsWindow();
                    exceptionsViewer.SetStacktrace(exceptionItem.StackTrace, this.objectResultName.Text);
                }
                else if (item is Command command)
                {
                    //if no screenshot associated, do nothing
                    if (string.IsNullOrEmpty(command.Screenshot))
                    {
                        // Command rows without a screenshot show a blank image in this column, and
                        // clicking it does nothing.
                        return;
                    }

                    //If screenshot file exists, open it
                    if (File.Exists(command.Screenshot))
                    {
                        this.ShowScreenshotWindow();
                        screenshotViewer.SetImage(command.Screenshot,
                                                    this.ShortenCommandToSetAsTabName(command.NameAndParams));
                    }
                    else
                    {
                        ConsoleLog.AddErrorMessage(string.Format(Common.Messages.FileNotFound, command.Screenshot), true, true);
                    }
                }
            }
            else if (e.ColumnIndex == 0)
            {
                // Column 0 is the checkbox column, which is read-only, so the grid never toggles
                // it on its own. The value is flipped by hand, and only for assertion rows of unit
                // or REST tests. The flipped values are what GetSelectedAssertions reads when Set
                // as expected is pressed.
                DataGridView dgv = sender as DataGridView;
                dgv[e.ColumnIndex, e.RowIndex].Selected = false;
                //when click on assertion checkbox, select that cell and change value
                //if selected test is an UnitTest or a RestTest
                if (item is Assertion && ((this.testResultsTree.SelectedNode.Tag is UnitTestResult) || (this.testResultsTree.SelectedNode.Tag is RestTestResult)))
                {
                    if (dgv[e.ColumnIndex, e.RowIndex] is DataGridViewCheckBoxCell checkBox)
                    {
                        // The cast needs a bool in the cell; LoadNodeInfo always adds rows with a
                        // bool as the first value.
                        checkBox.Value = !(bool)checkBox.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only the first line, then cuts it to 25 characters plus "...". A 40-character
        /// single-line command becomes its first 25 characters followed by "...", 28 characters in
        /// all.
        /// </summary>
        private string ShortenCommandToSetAsTabName(string fullName)
        {
            if (fullName.Contains("\n"))
            {
                fullName = fullName.Split('\n')[0];
            }
            if (fullName.Length > 25)
            {
                fullName = fullName.Substring(0, 25) + "...";
            }

            return fullName;
        }

        /// <summary>
        /// Creates and registers the viewer on first use; after that it is only focused by Id, so
        /// repeated clicks reuse one window.
        /// </summary>
        private void ShowScreenshotWindow()
        {
            // Create the window
            if (this.screenshotViewer == null)
            {
                this.screenshotViewer = new ScreenshotViewer();
                UIServices.ToolWindows.AddMdiToolWindow(this.screenshotViewer);
            }

            // Focus the window
            else
            {
                UIServices.ToolWindows.FocusToolWindow(screenshotViewer.Id);
            }
        }

        /// <summary>
        /// Same create-once-then-focus pattern as the screenshot viewer.
        /// </summary>
        private void ShowExceptionsWindow()
        {
            // Create the window
            if (this.exceptionsViewer == null)
            {
                this.exceptionsViewer = new Evvidex.GXtest.UI.Windows.ExceptionsViewer();
                UIServices.ToolWindows.AddMdiToolWindow(this.exceptionsViewer);
            }

            // Focus the window
            else
            {
                UIServices.ToolWindows.FocusToolWindow(this.exceptionsViewer.Id);
            }
        }

        /// <summary>
        /// Same create-once-then-focus pattern, which is what lets callers use comparerWindow right
        /// after this returns.
        /// </summary>
        private void ShowComparerWindow()
        {
            // Create the comparer window
            if (this.comparerWindow == null)
            {
                this.comparerWindow = new AssertionResultViewer();
                UIServices.ToolWindows.AddMdiToolWindow(this.comparerWindow);
            }

            // Focus the comparer window
            else
            {
                UIServices.ToolWindows.FocusToolWindow(this.comparerWindow.Id);
            }
        }

        /// <summary>
        /// Does nothing if the comparer was never opened. Otherwise the window is closed by its Id.
        /// </summary>
        public void CloseComparerWindow()
        {
            if (this.comparerWindow != null)
            {
                // Close the comparer window
                UIServices.ToolWindows.CloseToolWindow(this.comparerWindow.Id);
            }
        }

        /// <summary>
        /// Does nothing if the exceptions viewer was never opened.
        /// </summary>
        public void CloseExceptionsWindow()
        {
            if (this.exceptionsViewer != null)
            {
                // Close the exceptions window
                UIServices.ToolWindows.CloseToolWindow(this.exceptionsViewer.Id);
            }
        }

        /// <summary>
        /// Does nothing if the screenshot viewer was never opened.
        /// </summary>
        public void CloseScreenshotWindow()
        {
            if (this.screenshotViewer != null)
            {
                // Close the screenshot window
                UIServices.ToolWindows.CloseToolWindow(this.screenshotViewer.Id);
            }
        }

        /// <summary>
        /// Open SaveDialog allowing user to export tests HTML report
        /// </summary>
        /// <param name="sender">Export HTML report button</param>
        /// <param name="e"></param>
        private void ExportTestsButton_Clicked(object sender, EventArgs e)
        {
            // Export needs both a non-empty run and a non-empty tree. If the filter buttons hide
            // every node, the tree is empty and nothing is exported even though results exist.
            if (this.ExecutionResults == null || this.ExecutionResults.ResultsCount == 0 ||
                this.testResultsTree == null || this.testResultsTree.Nodes == null || this.testResultsTree.Nodes.Count == 0)
            {
                ConsoleLog.AddErrorMessage(Common.Messages.NothingToExport, true, true);
                return;
            }

            // The dialog is disposed on leaving the using block. Exporting happens only when the
            // user confirms with OK.
            using (var dialog = new SaveFileDialog())
            {
                dialog.CheckFileExists = false;
                dialog.CheckPathExists = true;
                dialog.DefaultExt = "html";
                dialog.Filter = "HTML Files | *.html";
                dialog.Title = "Save test execution results";
                // The default file name embeds the current local time, so repeated exports get
                // different names.
                dialog.FileName = $@"GXtestResults_{DateTime.Now:yyyyMMdd_hhmmss}.html";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.ExportTests(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// The report is written from ExecutionResults with an HTML template under the packages
        /// path. The language code is the default thread UI culture's two-letter name in lower
        /// case, or null when no default culture is set. A false return and a thrown exception are
        /// both reported as failure; an exception also logs its message and goes to
        /// ExceptionManager.
        /// </summary>
        private void ExportTests(string path)
        {
            try
            {
                var exportSucess = ToHTML.ExportResults(this.ExecutionResults, path,
                    Path.Combine(Artech.Common.Helpers.IO.PathHelper.PackagesPath, ConfigSettings.HTMLReportTemplate),
                    CultureInfo.DefaultThreadCurrentUICulture?.TwoLetterISOLanguageName.ToLower());
                if (exportSucess)
                {
                    ConsoleLog.AddInfoMessage(string.Format(Common.Messages.ExecutionReportOK, path));
                }
                else
                {
                    ConsoleLog.AddErrorMessage(string.Format(Common.Messages.ExecutionReportFail, path), true, true);
                }
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(string.Format(Common.Messages.ExecutionReportFail, path), true, true);
                ConsoleLog.AddErrorMessage(ex.Message, true, true);
                ExceptionManager.LogException(ex);
            }
        }

        /// <summary>
        /// Without an open KB and model, the click does nothing. Only unit or REST tests can take
        /// new expected values, and at least one assertion row must be checked.
        /// </summary>
        private void SetAsExpectedBtn_Click(object sender, EventArgs e)
        {
            if (UIServices.KB != null && UIServices.KB.CurrentModel != null)
            {
                var testResult = GetItemResult(this.testResultsTree.SelectedNode);
                if (testResult != null && (testResult is UnitTestResult || testResult is RestTestResult))
                {
                    var selectedAssertions = this.GetSelectedAssertions();
                    if (selectedAssertions.Count == 0)
                        ConsoleLog.AddErrorMessage(Common.Messages.NoAssertionsSelected, true, true);
                    else
                        TestsManager.SetAsExpected(UIServices.KB.CurrentModel, testResult, selectedAssertions);
                }
                else
                    ConsoleLog.AddErrorMessage(Common.Messages.SelectedTestIsNotUnitOrRestTest, true, true);
            }
        }

        /// <summary>
        /// Collects the assertions whose checkbox in column 0 is ticked. LoadNodeInfo pre-ticks
        /// every assertion whose result is not Success, so by default the failed assertions are
        /// chosen.
        /// </summary>
        private List<Assertion> GetSelectedAssertions()
        {
            var ret = new List<Assertion>();

            foreach (DataGridViewRow row in this.stepsGrid.Rows)
            {
                if (row.Tag is Assertion assertion && row.Cells[0] is DataGridViewCheckBoxCell check)
                {
                    if ((bool)check.Value)
                        ret.Add(assertion);
                }

            }

            return ret;
        }

        /// <summary>
        /// Returns the text before the first space, or the whole text if it has no space: "Abc xyz"
        /// gives "Abc".
        /// </summary>
        private String GetObjectName(String fullText)
        {
            if (fullText.Contains(" "))
            {
                return fullText.Split(' ')[0];
            }
            return fullText;
        }

        /// <summary>
        /// A single left click only clears the prompt. Any other click, such as a right click,
        /// resets the detail panel through UnselectTest without changing the selected node.
        /// </summary>
        private void TestResultsTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node != null)
            {
                if (e.Button == MouseButtons.Left && e.Clicks == 1)
                {
                    this.noClickedTestName.Text = string.Empty;
                    return;
                }
            }
            this.UnselectTest();
        }

        /// <summary>
        /// Opens the KB object named by the node text up to its first space, as a test suite for
        /// suite nodes and as a test otherwise.
        /// </summary>
        private void TestResultsTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (this.testResultsTree != null && e.Node != null)
            {
                string type = e.Node.Tag is SuiteResult ? "testsuite" : "test";
                DocumentManagerWrapper.OpenKBObjectDocument(GetObjectName(e.Node.Text), type);
            }
        }

        /// <summary>
        /// Restore panel when node is a Results
        /// </summary>
        /// <param name="sender">TreeView tree results</param>
        /// <param name="e">Tree node event arguments</param>
        /// <remarks>
        /// This method extract info from node tag when selected node is an object
        /// </remarks>
        private void TestResultsTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Every selection change, whether by mouse, keyboard or SelectFirstTest, fills the
            // detail panel from the node's Tag.
            this.LoadNodeInfo(e.Node);
        }

        /// <summary>
        /// Nodes without a RunnableResult Tag leave the panel as it was.
        /// </summary>
        private void LoadNodeInfo(TreeNode node)
        {
            if (node == null || node.Tag == null || !(node.Tag is RunnableResult))
            {
                return;
            }

            //Set Icon in panel title
            var res = (RunnableResult)node.Tag;
            // The header icon is a scaled copy of the same icon the filter buttons use for this
            // result type.
            imageResultSelectedNode.Image = new Bitmap(this.GetImageForResult(res.Result), ScreenDPI.DefaultImageSize);
            imageResultSelectedNode.Visible = true;

            //Show title info
            this.objectResultName.Text = res.Name;
            // Tests and suites share the panel, but each sets its own grid column layout. The
            // column captions are repurposed per test kind.
            if (res is TestResult)
            {
                TestResult test = (TestResult)res;
                // Skipped and cancelled tests never ran, so there are no start or elapsed values
                // and every grid column is hidden. Rows are still added further down; the branch
                // for an empty item list turns StepColumn back on.
                if (test.Result == ResultType.Skipped || test.Result == ResultType.Cancelled)
                {
                    this.browser.Text = string.Empty;
                    this.startedAtLabel.Text = test.Result == ResultType.Skipped ?
                                Common.Messages.Start + ": " + Common.Messages.Skipped :
                                Common.Messages.Start + ": " + Common.Messages.Cancelled;
                    this.executionTimeLabel.Text = Common.Messages.ElapsedTime + ": " + Common.Messages.NotExecuted;
                    //Hide columns
                    this.checkboxColumn.Visible = false;
                    this.ImageResultColumn.Visible = false;
                    this.StepColumn.Visible = false;
                    this.InfoColumn.Visible = false;
                    this.ElapsedColumn.Visible = false;
                    this.ExpandDetailsColumn.Visible = false;
                }
                else
                {
                    // Web tests use a step layout: Step, Info, and Elapsed in milliseconds,
                    // right-aligned. The browser name and version are placed right after the
                    // object name.
                    if (test is WebTestResult webTestResult)
                    {
                        this.execDetailLabel.Text = Common.Messages.WebTestExecDetails;
                        this.setAsExpectedBtn.Enabled = false;
                        this.checkboxColumn.Visible = false;
                        this.ImageResultColumn.Visible = true;
                        this.ExpandDetailsColumn.Visible = true;
                        this.StepColumn.Visible = true;
                        this.StepColumn.HeaderText = Common.Messages.Step;
                        this.StepColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.StepColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.InfoColumn.Visible = true;
                        this.InfoColumn.HeaderText = Common.Messages.Info;
                        this.InfoColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.InfoColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.ElapsedColumn.Visible = true;
                        this.ElapsedColumn.HeaderText = Common.Messages.Elapsed + " (ms)";
                        this.ElapsedColumn.ToolTipText = Common.Messages.ElapsedTime;
                        this.ElapsedColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                        this.ElapsedColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        this.browser.Text = string.Format("({0} {1})", webTestResult.Browser, webTestResult.BrowserVersion);
                        this.browser.Left = objectResultName.Left + objectResultName.Width;
                        this.browser.Top = objectResultName.Top;
                    }
                    else if (test is SDTestResult sdTestResult)
                    {
                        this.execDetailLabel.Text = Common.Messages.UITestExecDetails;
                        this.setAsExpectedBtn.Enabled = false;
                        this.checkboxColumn.Visible = false;
                        this.ImageResultColumn.Visible = true;
                        this.ExpandDetailsColumn.Visible = true;
                        this.StepColumn.Visible = true;
                        this.StepColumn.HeaderText = Common.Messages.Step;
                        this.StepColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.StepColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.InfoColumn.Visible = true;
                        this.InfoColumn.HeaderText = Common.Messages.Info;
                        this.InfoColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.InfoColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.ElapsedColumn.Visible = true;
                        this.ElapsedColumn.HeaderText = Common.Messages.Elapsed + " (ms)";
                        this.ElapsedColumn.ToolTipText = Common.Messages.ElapsedTime;
                        this.ElapsedColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                        this.ElapsedColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        this.browser.Text = "(" + sdTestResult.DeviceName + ")";
                        this.browser.Left = objectResultName.Left + objectResultName.Width;
                        this.browser.Top = objectResultName.Top;
                    }
                    else if (test is UnitTestResult || test is RestTestResult)
                    {
                        this.execDetailLabel.Text = test is RestTestResult ? Common.Messages.RestTestExecDetails : Common.Messages.UnitTestExecDetails;
                        //enabled only if unit test has failures
                        this.checkboxColumn.Visible = test.Items.Any(x => x.Result == ResultType.ERROR);
                        this.setAsExpectedBtn.Enabled = this.checkboxColumn.Visible;
                        this.ImageResultColumn.Visible = true;
                        this.ExpandDetailsColumn.Visible = true;
                        this.StepColumn.Visible = true;
                        this.StepColumn.HeaderText = Common.Messages.Expected;
                        this.StepColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.StepColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.InfoColumn.Visible = true;
                        this.InfoColumn.HeaderText = Common.Messages.Obtained;
                        this.InfoColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.InfoColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.ElapsedColumn.Visible = true;
                        this.ElapsedColumn.HeaderText = Common.Messages.Info;
                        this.ElapsedColumn.ToolTipText = String.Empty;
                        this.ElapsedColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.ElapsedColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        // CoverageInt -1 means no coverage is known and shows "-"; 75 shows "75%".
                        // REST tests show no coverage.
                        this.browser.Text = test is UnitTestResult ?
                            $@"{Common.Messages.Coverage}: {(test.CoverageInt == -1 ? "-" : test.CoverageInt + "%")}" :
                            String.Empty;

                        this.browser.Left = objectResultName.Left + objectResultName.Width;
                        this.browser.Top = objectResultName.Top;
                    }
                    // The start time is shown in the UI culture's full date and time pattern.
                    // Elapsed comes from ElapsedTime in milliseconds.
                    string format = (Thread.CurrentThread.CurrentUICulture).DateTimeFormat.FullDateTimePattern;
                    this.startedAtLabel.Text = Common.Messages.Start + ": " + res.Start.ToString(format,
                        Thread.CurrentThread.CurrentUICulture);
                    this.executionTimeLabel.Text = Common.Messages.ElapsedTime + ": " + Common.Utils.StringUtils.ToString(TimeSpan.FromMilliseconds(test.ElapsedTime));
                }
                // Rows are cleared after the column setup. The new rows must match the six columns
                // in order: checkbox, icon, step, info, elapsed, expand.
                this.stepsGrid.Rows.Clear();

                //Load Items

                var items = test.Items != null ? new List<Item>(test.Items) : new List<Item>();

                // The items were copied into a new list first, so this synthetic exception row,
                // built from the result's own ErrorMsg and ErrorStack, goes at the end without
                // changing test.Items.
                if (!string.IsNullOrEmpty(res.ErrorMsg))
                {
                    ExceptionItem item = new ExceptionItem() { Message = res.ErrorMsg };
                    item.Name = Common.Messages.ExceptionOccurred;
                    item.Result = ResultType.Exception;
                    item.StackTrace = res.ErrorStack;
                    items.Add(item);
                }

                // The list is never null here; only the count decides between item rows and the
                // placeholder row.
                if (items != null && items.Count > 0)
                {
                    foreach (Item it in items)
                    {
                        // Each row gets its own scaled copy of the result icon.
                        Bitmap result = new Bitmap(this.GetImageForResult(it.Result), ScreenDPI.DefaultImageSize);
                        if (res is UnitTestResult || res is RestTestResult)
                        {
                            if (it is ExceptionItem item)
                            {
                                // For unit and REST tests an exception row has no expected value:
                                // Step is empty, Obtained holds the name and Info holds the
                                // message. Its checkbox is made read-only.
                                this.stepsGrid.Rows.Add(false, result, string.Empty, item.Name, item.Message, Evvidex.GXtest.UI.Windows.Resources.plus);
                                // Rows.Count - 1 is the row just added, and the last column is the
                                // expand image whose tooltip is set here.
                                this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Cells[this.stepsGrid.Columns.Count - 1].ToolTipText = Common.Messages.ClickToViewMoreDetails;
                                this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Tag = it;
                                this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Cells[0].ReadOnly = true;
                            }
                            else if (it is Assertion assertion)
                            {
                                // The first value pre-ticks the checkbox for every assertion that
                                // did not pass. Both branches add the same row, filled with
                                // Expected, Obtained and ErrorMsg.
                                if (assertion.Type == AssertionType.Equal)
                                {
                                    this.stepsGrid.Rows.Add(assertion.Result != ResultType.Success, result, assertion.Expected, assertion.Obtained, assertion.ErrorMsg?.ToString(), Evvidex.GXtest.UI.Windows.Resources.plus);
                                }
                                else
                                {
                                    this.stepsGrid.Rows.Add(assertion.Result != ResultType.Success, result, assertion.Expected, assertion.Obtained, assertion.ErrorMsg?.ToString(), Evvidex.GXtest.UI.Windows.Resources.plus);
                                }
                                this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Cells[this.stepsGrid.Columns.Count - 1].ToolTipText = Common.Messages.ClickToExpand;
                                this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Tag = it;
                            }
                        }
                        else if (res is WebTestResult || res is SDTestResult)//if it's not UnitTest
                        {
                            // For web and UI tests an exception row puts the name under Step and
                            // the message under Info.
                            if (it is ExceptionItem item)
                            {
                                this.stepsGrid.Rows.Add(false, result, it.Name, item.Message, string.Empty, Evvidex.GXtest.UI.Windows.Resources.plus);
                                this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Cells[this.stepsGrid.Columns.Count - 1].ToolTipText = Common.Messages.ClickToViewMoreDetails;
                                this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Tag = it;
                            }
                            else if (it is Command command)
                            {
                                // A command with a screenshot gets the image icon; one without
                                // gets a blank 5×5 bitmap, so the cell shows nothing. Obtained
                                // text, when present, follows the command after ": ".
                                Bitmap icon = string.IsNullOrEmpty(command.Screenshot) ? new Bitmap(5, 5) : Evvidex.GXtest.UI.Windows.Resources.image;
                                string command_info = command.NameAndParams + (string.IsNullOrEmpty(command.Obtained) ? string.Empty : ": " + command.Obtained);
                                // Split on "\r\n".ToCharArray() cuts at the first CR or LF, so
                                // only the first line is kept, followed by the truncation note.
                                // "open x\r\nmore" becomes "open x" plus that note.
                                if (command_info.Contains("\r\n"))
                                {
                                    command_info = command_info.Split("\r\n".ToCharArray())[0] + Evvidex.GXtest.UI.Windows.Resources.TruncatedSeeOutputLog;
                                }
                                
                                // The elapsed column shows command.Time as text, and the detail
                                // text goes under Info.
                                this.stepsGrid.Rows.Add(false, result, command_info,
                                    command.Detail, command.Time.ToString(), icon);
                                this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Tag = it;
                                ((DataGridViewImageCell)this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Cells[this.stepsGrid.Columns.Count - 1]).ToolTipText = (string.IsNullOrEmpty(command.Screenshot) ? Common.Messages.ClickToViewMoreDetails : Common.Messages.Screenshot);
                                ((DataGridViewImageCell)this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Cells[this.stepsGrid.Columns.Count - 1]).ImageLayout = DataGridViewImageCellLayout.Zoom;
                            }
                            else if (it is Assertion assertion)
                            {
                                // For web and UI tests an assertion row shows NameAndParams under
                                // Step and its ErrorMsg under Info. Both branches add the same
                                // row.
                                if (assertion.Type == AssertionType.Equal || assertion.Type == AssertionType.NotEqual)
                                {
                                    this.stepsGrid.Rows.Add(false, result, assertion.NameAndParams, assertion.ErrorMsg, string.Empty, Evvidex.GXtest.UI.Windows.Resources.plus);
                                }
                                else
                                {
                                    this.stepsGrid.Rows.Add(false, result, assertion.NameAndParams, assertion.ErrorMsg, string.Empty, Evvidex.GXtest.UI.Windows.Resources.plus);
                                }
                                this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Cells[this.stepsGrid.Columns.Count - 1].ToolTipText = Common.Messages.ClickToExpand;
                                this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Tag = it;
                            }
                        }
                    }
                }
                else
                {
                    //Hide columns
                    this.checkboxColumn.Visible = false;
                    this.ImageResultColumn.Visible = false;
                    this.StepColumn.Visible = true;
                    this.InfoColumn.Visible = false;
                    this.ElapsedColumn.Visible = false;
                    this.ExpandDetailsColumn.Visible = false;
                    this.StepColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    this.StepColumn.HeaderText = Common.Messages.Info;
                    // With no items, only StepColumn stays visible, captioned Info, and holds a
                    // single placeholder row. That row has no Tag, so clicks on it do nothing, and
                    // its checkbox is read-only.
                    this.stepsGrid.Rows.Add(false, null, Common.Messages.NoAssertsExec, string.Empty, string.Empty, null);
                    this.stepsGrid.Rows[this.stepsGrid.Rows.Count - 1].Cells[0].ReadOnly = true;
                }
            }
            else if (res is SuiteResult testsuite)
            {
                // Suite nodes show a count summary instead of steps. Start and elapsed come from
                // the suite's own times.
                this.execDetailLabel.Text = Common.Messages.TestSuiteExecDetails;
                this.browser.Text = string.Empty;
                // A skipped or cancelled suite shows the reason in place of a start time, and "not
                // executed" for elapsed time.
                if (testsuite.Result == ResultType.Skipped)
                {
                    this.startedAtLabel.Text = Common.Messages.Start + ": " + Common.Messages.Skipped;
                    this.executionTimeLabel.Text = Common.Messages.ElapsedTime + ": " + Common.Messages.NotExecuted;
                }
                else if (testsuite.Result == ResultType.Cancelled)
                {
                    this.startedAtLabel.Text = Common.Messages.Start + ": " + Common.Messages.Cancelled;
                    this.executionTimeLabel.Text = Common.Messages.ElapsedTime + ": " + Common.Messages.NotExecuted;
                }
                else
                {
                    string format = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.FullDateTimePattern;
                    this.startedAtLabel.Text = Common.Messages.Start + ": " + testsuite.Start.ToString(format,
                            Thread.CurrentThread.CurrentUICulture);
                    this.executionTimeLabel.Text = Common.Messages.ElapsedTime + ": " + Common.Utils.StringUtils.ToString(testsuite.End - testsuite.Start);
                }

                //Load Items
                this.stepsGrid.Rows.Clear();
                // Summary rows use no checkbox or icon, so both columns are hidden.
                this.checkboxColumn.Visible = false;
                this.ImageResultColumn.Visible = false;
                //Show summary if there are tests in the suite
                if (testsuite.Tests?.Count > 0)
                {
                    // The three text columns are captioned Summary, Count and Percentage for the
                    // rows below.
                    this.StepColumn.Visible = true;
                    this.StepColumn.HeaderText = Common.Messages.Summary;
                    this.StepColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    this.StepColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    this.InfoColumn.Visible = true;
                    this.InfoColumn.HeaderText = Common.Messages.Count;
                    this.InfoColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    this.InfoColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                    this.ElapsedColumn.Visible = true;
                    this.ElapsedColumn.HeaderText = Common.Messages.Percentage;
                    this.ElapsedColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    this.ElapsedColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                    // This caption list and the type list below are parallel: index i of one
                    // labels index i of the other. Cancelled has no entry, so cancelled tests
                    // appear only in Total.
                    List<string> resultOfTestsSummarize = new List<string>()
                    {
                        Common.Messages.Successful,
                        Common.Messages.Warning,
                        Common.Messages.Error,
                        Common.Messages.Exception,
                        Common.Messages.Skipped
                    };
                    List<ResultType> resultTypes = new List<ResultType>()
                    {
                        ResultType.Success,
                        ResultType.Warning,
                        ResultType.ERROR,
                        ResultType.Exception,
                        ResultType.Skipped
                    };
                    for (int indexResultType = 0; indexResultType < resultOfTestsSummarize.Count; indexResultType++)
                    {
                        // Count is a nullable int here; a null count fails the > 0 test, and types
                        // with zero tests get no row. With 4 tests, 2 Success, 1 ERROR and 1
                        // Cancelled, the rows are Successful 2 "50.00 %" and Error 1 "25.00 %".
                        var resultOfTests = testsuite.Tests?.Count(x => x.Result == resultTypes[indexResultType]);
                        if (resultOfTests > 0)
                        {
                            stepsGrid.Rows.Add(false, null, resultOfTestsSummarize[indexResultType],
                                    resultOfTests, ((((double)resultOfTests.Value) / testsuite.Tests.Count)).ToString("P", CultureInfo.InvariantCulture) ?? "");
                        }
                    }

                    // Total always reads 100 %, even when a row is missing for cancelled tests, as
                    // in the example above, where the shown rows add up to 75 %.
                    this.stepsGrid.Rows.Add(false, null, Common.Messages.Total, testsuite.Tests.Count,
                            ((1d)).ToString("P", CultureInfo.InvariantCulture));
                }
                else
                {
                    // A suite with no tests shows no summary columns and no rows.
                    this.StepColumn.Visible = false;
                    this.InfoColumn.Visible = false;
                    this.ElapsedColumn.Visible = false;
                }
                // Suite rows carry no item, so the expand column is never shown for suites.
                this.ExpandDetailsColumn.Visible = false;
            }
        }

        /// <summary>
        /// Repeat all the tests that were executed in the previous execution, enables repeatExecutionButton again
        /// </summary>
        /// <param name="sender"> repeatTestRun button</param>  
        /// <param name="e"></param>
        private void RepeatExecutionButton_Click(object sender, EventArgs e)
        {
            // Reruns everything listed in the displayed run. The run starts on a thread-pool task
            // so the UI stays responsive. The buttons stay disabled until
            // EnableRepeatExecutionButtons or ToListView enables them again.
            TestsSelection testsSelection = GetTestsSelectionFromExecutionResults();

            var contex = new UIOperationContext(UIServices.KB.CurrentModel);
            ExecutionData data = new ExecutionData(contex, UIServices.KB.CurrentModel, testsSelection);

            Task.Factory.StartNew(() => GXtestPackage.GetInstance().RunTests(data, true));
            DisableRepeatExecutionButtons();
        }

        /// <summary>
        /// Repeat all the tests that failed in the previous execution, enables repeatExecutionButton again
        /// </summary>
        /// <param name="sender"> repeatTestRun button</param>  
        /// <param name="e"></param>
        private void RepeatFailedButton_Click(object sender, EventArgs e)
        {
            // Same as repeat-all, but the selection keeps only suites and tests whose result is
            // ERROR or Exception.
            TestsSelection testsSelection = GetTestsSelectionFromExecutionResults(true);

            var contex = new UIOperationContext(UIServices.KB.CurrentModel);
            ExecutionData data = new ExecutionData(contex, UIServices.KB.CurrentModel, testsSelection);

            Task.Factory.StartNew(() => GXtestPackage.GetInstance().RunTests(data, true));
            DisableRepeatExecutionButtons();
        }

        /// <summary>
        /// Builds a run request from ExecutionResults and throws when there is no run. Suites are
        /// added by name. Top-level tests must still exist as objects in the current model; a
        /// missing one is logged as a warning and skipped. Rest, web and unit tests go to
        /// RunnerTests and add their object key to AllKeys. UI tests go only to MobileTestsNames,
        /// and any other kind is skipped. Both result lists must be non-null.
        /// </summary>
        private TestsSelection GetTestsSelectionFromExecutionResults(bool getOnlyFailed = false)
        {
            TestsSelection testsSelection = new TestsSelection();
            if (this.ExecutionResults != null)
            {
                // With getOnlyFailed false every suite is kept; with true only ERROR or Exception
                // suites are kept. The same rule is applied to tests below.
                foreach (SuiteResult suiteResult in this.ExecutionResults.SuiteResults)
                {
                    if (!getOnlyFailed || suiteResult.Result == ResultType.ERROR || suiteResult.Result == ResultType.Exception)
                        testsSelection.Suites.Add(suiteResult.Name);
                }

                foreach (TestResult testResult in this.ExecutionResults.TestResults)
                {
                    if (!getOnlyFailed || testResult.Result == ResultType.ERROR || testResult.Result == ResultType.Exception)
                    {
                        // The lookup confirms the test still exists in the KB and supplies the key
                        // added to AllKeys further down.
                        Procedure procedure = ProcedureHandler.GetProcedureObject(Artech.Architecture.UI.Framework.Services.UIServices.KB.CurrentModel, testResult.Name);
                        if (procedure == null)
                        {
                            ConsoleLog.AddWarningMessage("Test '" + testResult.Name + "' was not found");
                            continue;
                        }

                        if (testResult is RestTestResult)
                            testsSelection.RunnerTests.Add(new Test(testResult.Name, TestType.Rest));
                        else if (testResult is WebTestResult)
                            testsSelection.RunnerTests.Add(new Test(testResult.Name, TestType.Web));
                        else if (testResult is UnitTestResult)
                            testsSelection.RunnerTests.Add(new Test(testResult.Name, TestType.Unit));
                        else
                        {
                            // UI tests are tracked only by name in MobileTestsNames. The continue
                            // skips the AllKeys line for them and for any other unlisted result
                            // type.
                            if (testResult is SDTestResult)
                                testsSelection.MobileTestsNames.Add(testResult.Name);
                            continue;
                        }

                        testsSelection.AllKeys.Add(procedure.Key.ToString());
                    }
                }
            }
            else
                throw new Exception(Common.Messages.NoTestsRunMade);

            return testsSelection;
        }
        #endregion

        #region Helpers methods
        /// <summary>
        /// A disabled button raises no mouse events of its own, so its tooltip would never appear.
        /// The handler uses the parent panel's MouseMove to find the disabled button under the
        /// pointer and shows that button's tooltip by hand.
        /// </summary>
        private void SplitContainer_MouseMove(object sender, MouseEventArgs e)
        {
            Control current = sender as Control;
            if (current == null)
                return;

            //Find the child of panel at mouse position
            Control children = current.GetChildAtPoint(e.Location);
            if (children != null && children is Button && !children.Enabled)
            {
                // Tag records which control the tooltip is showing for, and toolTipShown keeps it
                // from being shown again on each move while the pointer stays over the button.
                if (testResultsToolTip.Tag == null && !toolTipShown)
                {
                    string tooltip = testResultsToolTip.GetToolTip(children);
                    // The tooltip is placed at the button's bottom-right corner, offset by its
                    // width and height.
                    testResultsToolTip.Show(tooltip.Trim(), children, children.Width, children.Height);
                    testResultsToolTip.Tag = children;
                    this.toolTipShown = true;
                }
            }
            else if ((children = testResultsToolTip.Tag as Control) != null)
            {
                testResultsToolTip.Hide(children);
                testResultsToolTip.Tag = null;
                this.toolTipShown = false;
            }
        }
        #endregion

        #region Results Viewer
        /// <summary>
        /// Refills the combo box from the results folder, newest-named first as sorted by
        /// ResultsUtils. Clearing the items drops the current selection; the selection handler
        /// returns early on an empty selection.
        /// </summary>
        internal void LoadExecutionResultsFileNames()
        {
            this.executionResultCombo.Items.Clear();

            // Load the tests results files into the combo box
            foreach (string resultFile in ResultsUtils.GetFileNamesSortedByNameDescendant(this.GetTestResultsFolderPath()))
            {
                this.executionResultCombo.Items.Add(resultFile);
            }
        }

        /// <summary>
        /// Combo entries are file names without extension; ".xml" is appended to read the file from
        /// the results folder.
        /// </summary>
        private void ExecutionResultCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Read the selected result file
            string selectedResultFile = this.executionResultCombo.SelectedItem?.ToString();
            try
            {
                if (string.IsNullOrEmpty(selectedResultFile))
                    return;

                ExecutionResult executionResult = ResultsUtils.ReadExecutionResultFile(
                    Path.Combine(this.GetTestResultsFolderPath(), $"{selectedResultFile}.xml"));

                //convert coverage from string to integer coverage
                if (executionResult?.TestResults?.Any() ?? false)
                {
                    foreach (var test in executionResult.TestResults)
                    {
                        if(test is UnitTestResult unitTest)
                            ConvertResultCoverage(unitTest);
                    }
                }
                if (executionResult?.SuiteResults?.Any() ?? false)
                {
                    foreach (var suite in executionResult.SuiteResults)
                    {
                        if (suite?.Tests?.Any() ?? false)
                        {
                            foreach (var test in suite.Tests)
                            {
                                if (test is UnitTestResult unitTest)
                                    ConvertResultCoverage(unitTest);
                            }
                        }
                    }
                }

                // A null result from the reader clears the view and sets ExecutionResults to null,
                // which export and repeat then check.
                this.ToListView(executionResult);
            }
            catch (Exception ex)
            {
                // Any failure while reading, converting or displaying is reported with the file
                // name and the exception message. A failure before ToListView leaves the previous
                // display in place.
                ConsoleLog.AddErrorMessage(string.Format(Common.Messages.ErrorReadingResultsFile, selectedResultFile, ex.Message), true, true);
            }
        }

        /// <summary>
        /// Converts result coverage from string coverage (i.e. "50%") to integer coverage (i.e. 50)
        /// Needed to have backwards compatibility with previous results files
        /// </summary>
        /// <param name="result"></param>
        private void ConvertResultCoverage(UnitTestResult result)
        {
            // Only a result still at -1 with text ending in "%" is converted: "50%" becomes 50.
            // Text such as "abc%" makes int.Parse throw, and the combo handler catches and reports
            // it.
            if(result.CoverageInt == -1 && !string.IsNullOrEmpty(result.Coverage) && result.Coverage.EndsWith("%"))
            {
                result.CoverageInt = int.Parse(result.Coverage.TrimEnd(new[] { '%'}));
            }
        }

        /// <summary>
        /// Results live in a TestResults folder under the KB location and the target model's path.
        /// With no KB open the path is empty.
        /// </summary>
        private string GetTestResultsFolderPath()
        {
            // Validate the value
            if (UIServices.KB == null)
            {
                return string.Empty;
            }

            Artech.Architecture.Common.Objects.KBModel model = UIServices.KB.CurrentModel;

            return Path.Combine(model.KB.Location, model.Environment.TargetModel.TargetPath, "TestResults");
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposing components also disposes testResultsToolTip, which was created with this
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// This method initializes the window with its components.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestCasesResult));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.executionResultCombo = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.globalExecTimeTable = new System.Windows.Forms.TableLayoutPanel();
            this.globalStartTimeLabel = new System.Windows.Forms.Label();
            this.globalStartTime = new System.Windows.Forms.Label();
            this.globalEndTimeLabel = new System.Windows.Forms.Label();
            this.globalEndTime = new System.Windows.Forms.Label();
            this.globalElapsedTimeLabel = new System.Windows.Forms.Label();
            this.globalElapsedTime = new System.Windows.Forms.Label();
            this.testsRanTable = new System.Windows.Forms.TableLayoutPanel();
            this.testsRan = new System.Windows.Forms.Label();
            this.testsRanLabel = new System.Windows.Forms.Label();
            this.exportTestsButton = new System.Windows.Forms.Button();
            this.repeatFailedButton = new System.Windows.Forms.Button();
            this.repeatExecution = new System.Windows.Forms.Button();
            this.iconsTablePanel = new System.Windows.Forms.Panel();
            this.summaryIconsTable = new System.Windows.Forms.TableLayoutPanel();
            this.firstPictureBtn = new System.Windows.Forms.Button();
            this.firstLabel = new System.Windows.Forms.Label();
            this.secondPictureBtn = new System.Windows.Forms.Button();
            this.secondLabel = new System.Windows.Forms.Label();
            this.thirdPictureBtn = new System.Windows.Forms.Button();
            this.thirdLabel = new System.Windows.Forms.Label();
            this.fourthPictureBtn = new System.Windows.Forms.Button();
            this.fourthLabel = new System.Windows.Forms.Label();
            this.fifthPictureBtn = new System.Windows.Forms.Button();
            this.fifthLabel = new System.Windows.Forms.Label();
            this.sixthPictureBtn = new System.Windows.Forms.Button();
            this.sixthLabel = new System.Windows.Forms.Label();
            this.testsListsControlTabs = new System.Windows.Forms.TabControl();
            this.testsTabPage = new System.Windows.Forms.TabPage();
            this.testResultsTree = new System.Windows.Forms.TreeView();
            this.stepsGrid = new System.Windows.Forms.DataGridView();
            this.checkboxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ImageResultColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.StepColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InfoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ElapsedColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ExpandDetailsColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.testExecutionDetailPanel = new System.Windows.Forms.Panel();
            this.execDetailLabel = new System.Windows.Forms.Label();
            this.imageResultSelectedNode = new System.Windows.Forms.PictureBox();
            this.objectResultName = new System.Windows.Forms.LinkLabel();
            this.browser = new System.Windows.Forms.Label();
            this.noClickedTestName = new System.Windows.Forms.Label();
            this.startedAtLabel = new System.Windows.Forms.Label();
            this.executionTimeLabel = new System.Windows.Forms.Label();
            this.setAsExpectedBtn = new System.Windows.Forms.Button();
            this.testResultsToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.globalExecTimeTable.SuspendLayout();
            this.testsRanTable.SuspendLayout();
            this.iconsTablePanel.SuspendLayout();
            this.summaryIconsTable.SuspendLayout();
            this.testsListsControlTabs.SuspendLayout();
            this.testsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stepsGrid)).BeginInit();
            this.testExecutionDetailPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageResultSelectedNode)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.executionResultCombo);
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            this.splitContainer1.Panel1.Controls.Add(this.exportTestsButton);
            this.splitContainer1.Panel1.Controls.Add(this.repeatFailedButton);
            this.splitContainer1.Panel1.Controls.Add(this.repeatExecution);
            this.splitContainer1.Panel1.Controls.Add(this.iconsTablePanel);
            this.splitContainer1.Panel1.Controls.Add(this.testsListsControlTabs);
            this.splitContainer1.Panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SplitContainer_MouseMove);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.stepsGrid);
            this.splitContainer1.Panel2.Controls.Add(this.testExecutionDetailPanel);
            this.splitContainer1.Panel2.Controls.Add(this.setAsExpectedBtn);
            this.splitContainer1.Panel2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SplitContainer_MouseMove);
            // 
            // executionResultCombo
            // 
            resources.ApplyResources(this.executionResultCombo, "executionResultCombo");
            this.executionResultCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.executionResultCombo.FormattingEnabled = true;
            this.executionResultCombo.Name = "executionResultCombo";
            this.executionResultCombo.SelectedIndexChanged += new System.EventHandler(this.ExecutionResultCombo_SelectedIndexChanged);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.globalExecTimeTable);
            this.panel2.Controls.Add(this.testsRanTable);
            this.panel2.Name = "panel2";
            // 
            // globalExecTimeTable
            // 
            resources.ApplyResources(this.globalExecTimeTable, "globalExecTimeTable");
            this.globalExecTimeTable.Controls.Add(this.globalStartTimeLabel, 0, 0);
            this.globalExecTimeTable.Controls.Add(this.globalStartTime, 1, 0);
            this.globalExecTimeTable.Controls.Add(this.globalEndTimeLabel, 2, 0);
            this.globalExecTimeTable.Controls.Add(this.globalEndTime, 3, 0);
            this.globalExecTimeTable.Controls.Add(this.globalElapsedTimeLabel, 4, 0);
            this.globalExecTimeTable.Controls.Add(this.globalElapsedTime, 5, 0);
            this.globalExecTimeTable.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.globalExecTimeTable.Name = "globalExecTimeTable";
            // 
            // globalStartTimeLabel
            // 
            resources.ApplyResources(this.globalStartTimeLabel, "globalStartTimeLabel");
            this.globalStartTimeLabel.Name = "globalStartTimeLabel";
            // 
            // globalStartTime
            // 
            resources.ApplyResources(this.globalStartTime, "globalStartTime");
            this.globalStartTime.Name = "globalStartTime";
            // 
            // globalEndTimeLabel
            // 
            resources.ApplyResources(this.globalEndTimeLabel, "globalEndTimeLabel");
            this.globalEndTimeLabel.Name = "globalEndTimeLabel";
            // 
            // globalEndTime
            // 
            resources.ApplyResources(this.globalEndTime, "globalEndTime");
            this.globalEndTime.Name = "globalEndTime";
            // 
            // globalElapsedTimeLabel
            // 
            resources.ApplyResources(this.globalElapsedTimeLabel, "globalElapsedTimeLabel");
            this.globalElapsedTimeLabel.Name = "globalElapsedTimeLabel";
            // 
            // globalElapsedTime
            // 
            resources.ApplyResources(this.globalElapsedTime, "globalElapsedTime");
            this.globalElapsedTime.Name = "globalElapsedTime";
            // 
            // testsRanTable
            // 
            resources.ApplyResources(this.testsRanTable, "testsRanTable");
            this.testsRanTable.Controls.Add(this.testsRan, 1, 0);
            this.testsRanTable.Controls.Add(this.testsRanLabel, 0, 0);
            this.testsRanTable.Name = "testsRanTable";
            // 
            // testsRan
            // 
            resources.ApplyResources(this.testsRan, "testsRan");
            this.testsRan.Name = "testsRan";
            // 
            // testsRanLabel
            // 
            resources.ApplyResources(this.testsRanLabel, "testsRanLabel");
            this.testsRanLabel.Name = "testsRanLabel";
            // 
            // exportTestsButton
            // 
            resources.ApplyResources(this.exportTestsButton, "exportTestsButton");
            this.exportTestsButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.exportTestsButton.Image = global::Evvidex.GXtest.UI.Properties.Resources.export_HTML;
            this.exportTestsButton.Name = "exportTestsButton";
            this.testResultsToolTip.SetToolTip(this.exportTestsButton, resources.GetString("exportTestsButton.ToolTip"));
            this.exportTestsButton.UseVisualStyleBackColor = false;
            this.exportTestsButton.Click += new System.EventHandler(this.ExportTestsButton_Clicked);
            // 
            // repeatFailedButton
            // 
            resources.ApplyResources(this.repeatFailedButton, "repeatFailedButton");
            this.repeatFailedButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.repeatFailedButton.Image = global::Evvidex.GXtest.UI.Properties.Resources.run_failed_again;
            this.repeatFailedButton.Name = "repeatFailedButton";
            this.testResultsToolTip.SetToolTip(this.repeatFailedButton, resources.GetString("repeatFailedButton.ToolTip"));
            this.repeatFailedButton.UseVisualStyleBackColor = false;
            this.repeatFailedButton.Click += new System.EventHandler(this.RepeatFailedButton_Click);
            // 
            // repeatExecution
            // 
            resources.ApplyResources(this.repeatExecution, "repeatExecution");
            this.repeatExecution.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.repeatExecution.Image = global::Evvidex.GXtest.UI.Properties.Resources.run_again;
            this.repeatExecution.Name = "repeatExecution";
            this.testResultsToolTip.SetToolTip(this.repeatExecution, resources.GetString("repeatExecution.ToolTip"));
            this.repeatExecution.UseVisualStyleBackColor = false;
            this.repeatExecution.Click += new System.EventHandler(this.RepeatExecutionButton_Click);
            // 
            // iconsTablePanel
            // 
            resources.ApplyResources(this.iconsTablePanel, "iconsTablePanel");
            this.iconsTablePanel.Controls.Add(this.summaryIconsTable);
            this.iconsTablePanel.Name = "iconsTablePanel";
            // 
            // summaryIconsTable
            // 
            resources.ApplyResources(this.summaryIconsTable, "summaryIconsTable");
            this.summaryIconsTable.Controls.Add(this.firstPictureBtn, 0, 0);
            this.summaryIconsTable.Controls.Add(this.firstLabel, 1, 0);
            this.summaryIconsTable.Controls.Add(this.secondPictureBtn, 2, 0);
            this.summaryIconsTable.Controls.Add(this.secondLabel, 3, 0);
            this.summaryIconsTable.Controls.Add(this.thirdPictureBtn, 4, 0);
            this.summaryIconsTable.Controls.Add(this.thirdLabel, 5, 0);
            this.summaryIconsTable.Controls.Add(this.fourthPictureBtn, 6, 0);
            this.summaryIconsTable.Controls.Add(this.fourthLabel, 7, 0);
            this.summaryIconsTable.Controls.Add(this.fifthPictureBtn, 8, 0);
            this.summaryIconsTable.Controls.Add(this.fifthLabel, 9, 0);
            this.summaryIconsTable.Controls.Add(this.sixthPictureBtn, 10, 0);
            this.summaryIconsTable.Controls.Add(this.sixthLabel, 11, 0);
            this.summaryIconsTable.Name = "summaryIconsTable";
            // 
            // firstPictureBtn
            // 
            resources.ApplyResources(this.firstPictureBtn, "firstPictureBtn");
            this.firstPictureBtn.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.firstPictureBtn.Name = "firstPictureBtn";
            this.firstPictureBtn.TabStop = false;
            this.firstPictureBtn.UseVisualStyleBackColor = false;
            this.firstPictureBtn.Click += new System.EventHandler(this.TestResultFilter_Clicked);
            // 
            // firstLabel
            // 
            resources.ApplyResources(this.firstLabel, "firstLabel");
            this.firstLabel.Name = "firstLabel";
            // 
            // secondPictureBtn
            // 
            resources.ApplyResources(this.secondPictureBtn, "secondPictureBtn");
            this.secondPictureBtn.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.secondPictureBtn.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.secondPictureBtn.Name = "secondPictureBtn";
            this.secondPictureBtn.TabStop = false;
            this.secondPictureBtn.UseVisualStyleBackColor = false;
            this.secondPictureBtn.Click += new System.EventHandler(this.TestResultFilter_Clicked);
            // 
            // secondLabel
            // 
            resources.ApplyResources(this.secondLabel, "secondLabel");
            this.secondLabel.Name = "secondLabel";
            // 
            // thirdPictureBtn
            // 
            resources.ApplyResources(this.thirdPictureBtn, "thirdPictureBtn");
            this.thirdPictureBtn.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.thirdPictureBtn.Name = "thirdPictureBtn";
            this.thirdPictureBtn.TabStop = false;
            this.thirdPictureBtn.UseVisualStyleBackColor = false;
            this.thirdPictureBtn.Click += new System.EventHandler(this.TestResultFilter_Clicked);
            // 
            // thirdLabel
            // 
            resources.ApplyResources(this.thirdLabel, "thirdLabel");
            this.thirdLabel.Name = "thirdLabel";
            // 
            // fourthPictureBtn
            // 
            resources.ApplyResources(this.fourthPictureBtn, "fourthPictureBtn");
            this.fourthPictureBtn.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.fourthPictureBtn.Name = "fourthPictureBtn";
            this.fourthPictureBtn.TabStop = false;
            this.fourthPictureBtn.UseVisualStyleBackColor = false;
            this.fourthPictureBtn.Click += new System.EventHandler(this.TestResultFilter_Clicked);
            // 
            // fourthLabel
            // 
            resources.ApplyResources(this.fourthLabel, "fourthLabel");
            this.fourthLabel.Name = "fourthLabel";
            // 
            // fifthPictureBtn
            // 
            resources.ApplyResources(this.fifthPictureBtn, "fifthPictureBtn");
            this.fifthPictureBtn.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.fifthPictureBtn.Name = "fifthPictureBtn";
            this.fifthPictureBtn.TabStop = false;
            this.fifthPictureBtn.UseVisualStyleBackColor = false;
            this.fifthPictureBtn.Click += new System.EventHandler(this.TestResultFilter_Clicked);
            // 
            // fifthLabel
            // 
            resources.ApplyResources(this.fifthLabel, "fifthLabel");
            this.fifthLabel.Name = "fifthLabel";
            // 
            // sixthPictureBtn
            // 
            resources.ApplyResources(this.sixthPictureBtn, "sixthPictureBtn");
            this.sixthPictureBtn.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.sixthPictureBtn.Name = "sixthPictureBtn";
            this.sixthPictureBtn.TabStop = false;
            this.sixthPictureBtn.UseVisualStyleBackColor = false;
            this.sixthPictureBtn.Click += new System.EventHandler(this.TestResultFilter_Clicked);
            // 
            // sixthLabel
            // 
            resources.ApplyResources(this.sixthLabel, "sixthLabel");
            this.sixthLabel.Name = "sixthLabel";
            // 
            // testsListsControlTabs
            // 
            resources.ApplyResources(this.testsListsControlTabs, "testsListsControlTabs");
            this.testsListsControlTabs.Controls.Add(this.testsTabPage);
            this.testsListsControlTabs.Name = "testsListsControlTabs";
            this.testsListsControlTabs.SelectedIndex = 0;
            // 
            // testsTabPage
            // 
            this.testsTabPage.Controls.Add(this.testResultsTree);
            resources.ApplyResources(this.testsTabPage, "testsTabPage");
            this.testsTabPage.Name = "testsTabPage";
            this.testsTabPage.UseVisualStyleBackColor = true;
            // 
            // testResultsTree
            // 
            this.testResultsTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.testResultsTree, "testResultsTree");
            this.testResultsTree.HotTracking = true;
            this.testResultsTree.ItemHeight = 18;
            this.testResultsTree.Name = "testResultsTree";
            this.testResultsTree.ShowNodeToolTips = true;
            this.testResultsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TestResultsTree_AfterSelect);
            this.testResultsTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TestResultsTree_NodeMouseClick);
            this.testResultsTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TestResultsTree_NodeMouseDoubleClick);
            // 
            // stepsGrid
            // 
            this.stepsGrid.AllowUserToAddRows = false;
            this.stepsGrid.AllowUserToDeleteRows = false;
            this.stepsGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.stepsGrid, "stepsGrid");
            this.stepsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.stepsGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.stepsGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.stepsGrid.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.stepsGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.150944F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.stepsGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.stepsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.stepsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.checkboxColumn,
            this.ImageResultColumn,
            this.StepColumn,
            this.InfoColumn,
            this.ElapsedColumn,
            this.ExpandDetailsColumn});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.stepsGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.stepsGrid.GridColor = System.Drawing.SystemColors.Window;
            this.stepsGrid.MultiSelect = false;
            this.stepsGrid.Name = "stepsGrid";
            this.stepsGrid.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.150944F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.stepsGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.stepsGrid.RowHeadersVisible = false;
            this.stepsGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAssertions_CellClick);
            this.stepsGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAssertions_CellContentClick);
            this.stepsGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAssertions_CellContentDoubleClick);
            // 
            // checkboxColumn
            // 
            this.checkboxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.checkboxColumn.FillWeight = 33.07643F;
            resources.ApplyResources(this.checkboxColumn, "checkboxColumn");
            this.checkboxColumn.Name = "checkboxColumn";
            this.checkboxColumn.ReadOnly = true;
            this.checkboxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // ImageResultColumn
            // 
            this.ImageResultColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ImageResultColumn.FillWeight = 22.80985F;
            resources.ApplyResources(this.ImageResultColumn, "ImageResultColumn");
            this.ImageResultColumn.Name = "ImageResultColumn";
            this.ImageResultColumn.ReadOnly = true;
            this.ImageResultColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // StepColumn
            // 
            this.StepColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.StepColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.StepColumn.FillWeight = 128.7989F;
            resources.ApplyResources(this.StepColumn, "StepColumn");
            this.StepColumn.Name = "StepColumn";
            this.StepColumn.ReadOnly = true;
            this.StepColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // InfoColumn
            // 
            this.InfoColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.InfoColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.InfoColumn.FillWeight = 128.7989F;
            resources.ApplyResources(this.InfoColumn, "InfoColumn");
            this.InfoColumn.Name = "InfoColumn";
            this.InfoColumn.ReadOnly = true;
            this.InfoColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ElapsedColumn
            // 
            this.ElapsedColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ElapsedColumn.DefaultCellStyle = dataGridViewCellStyle6;
            this.ElapsedColumn.FillWeight = 128.7989F;
            resources.ApplyResources(this.ElapsedColumn, "ElapsedColumn");
            this.ElapsedColumn.Name = "ElapsedColumn";
            this.ElapsedColumn.ReadOnly = true;
            this.ElapsedColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ExpandDetailsColumn
            // 
            this.ExpandDetailsColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ExpandDetailsColumn.FillWeight = 22.77271F;
            resources.ApplyResources(this.ExpandDetailsColumn, "ExpandDetailsColumn");
            this.ExpandDetailsColumn.Name = "ExpandDetailsColumn";
            this.ExpandDetailsColumn.ReadOnly = true;
            this.ExpandDetailsColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // testExecutionDetailPanel
            // 
            resources.ApplyResources(this.testExecutionDetailPanel, "testExecutionDetailPanel");
            this.testExecutionDetailPanel.Controls.Add(this.execDetailLabel);
            this.testExecutionDetailPanel.Controls.Add(this.imageResultSelectedNode);
            this.testExecutionDetailPanel.Controls.Add(this.objectResultName);
            this.testExecutionDetailPanel.Controls.Add(this.browser);
            this.testExecutionDetailPanel.Controls.Add(this.noClickedTestName);
            this.testExecutionDetailPanel.Controls.Add(this.startedAtLabel);
            this.testExecutionDetailPanel.Controls.Add(this.executionTimeLabel);
            this.testExecutionDetailPanel.Name = "testExecutionDetailPanel";
            // 
            // execDetailLabel
            // 
            resources.ApplyResources(this.execDetailLabel, "execDetailLabel");
            this.execDetailLabel.Name = "execDetailLabel";
            // 
            // imageResultSelectedNode
            // 
            resources.ApplyResources(this.imageResultSelectedNode, "imageResultSelectedNode");
            this.imageResultSelectedNode.Name = "imageResultSelectedNode";
            this.imageResultSelectedNode.TabStop = false;
            // 
            // objectResultName
            // 
            resources.ApplyResources(this.objectResultName, "objectResultName");
            this.objectResultName.Name = "objectResultName";
            this.objectResultName.VisitedLinkColor = System.Drawing.Color.Blue;
            this.objectResultName.Click += new System.EventHandler(this.ResultObjectNameClicked_openObjectResult);
            // 
            // browser
            // 
            resources.ApplyResources(this.browser, "browser");
            this.browser.Name = "browser";
            // 
            // noClickedTestName
            // 
            resources.ApplyResources(this.noClickedTestName, "noClickedTestName");
            this.noClickedTestName.Name = "noClickedTestName";
            // 
            // startedAtLabel
            // 
            resources.ApplyResources(this.startedAtLabel, "startedAtLabel");
            this.startedAtLabel.Name = "startedAtLabel";
            // 
            // executionTimeLabel
            // 
            resources.ApplyResources(this.executionTimeLabel, "executionTimeLabel");
            this.executionTimeLabel.Name = "executionTimeLabel";
            // 
            // setAsExpectedBtn
            // 
            resources.ApplyResources(this.setAsExpectedBtn, "setAsExpectedBtn");
            this.setAsExpectedBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.setAsExpectedBtn.Name = "setAsExpectedBtn";
            this.testResultsToolTip.SetToolTip(this.setAsExpectedBtn, resources.GetString("setAsExpectedBtn.ToolTip"));
            this.setAsExpectedBtn.UseVisualStyleBackColor = false;
            this.setAsExpectedBtn.Click += new System.EventHandler(this.SetAsExpectedBtn_Click);
            // 
            // testResultsToolTip
            // 
            this.testResultsToolTip.AutomaticDelay = 0;
            this.testResultsToolTip.AutoPopDelay = 0;
            this.testResultsToolTip.InitialDelay = 0;
            this.testResultsToolTip.ReshowDelay = 0;
            this.testResultsToolTip.ShowAlways = true;
            this.testResultsToolTip.UseAnimation = false;
            this.testResultsToolTip.UseFading = false;
            // 
            // TestCasesResult
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TestCasesResult";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.globalExecTimeTable.ResumeLayout(false);
            this.globalExecTimeTable.PerformLayout();
            this.testsRanTable.ResumeLayout(false);
            this.testsRanTable.PerformLayout();
            this.iconsTablePanel.ResumeLayout(false);
            this.iconsTablePanel.PerformLayout();
            this.summaryIconsTable.ResumeLayout(false);
            this.summaryIconsTable.PerformLayout();
            this.testsListsControlTabs.ResumeLayout(false);
            this.testsTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.stepsGrid)).EndInit();
            this.testExecutionDetailPanel.ResumeLayout(false);
            this.testExecutionDetailPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageResultSelectedNode)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Container that owns testResultsToolTip and is disposed together with this window.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabControl testsListsControlTabs;
        private System.Windows.Forms.TabPage testsTabPage;
        private System.Windows.Forms.Label browser;
        private System.Windows.Forms.Label startedAtLabel;
        private System.Windows.Forms.Label executionTimeLabel;
        private System.Windows.Forms.PictureBox imageResultSelectedNode;
        private System.Windows.Forms.Label execDetailLabel;
        private System.Windows.Forms.Label noClickedTestName;
        private System.Windows.Forms.LinkLabel objectResultName;
        private System.Windows.Forms.Button exportTestsButton;
        private System.Windows.Forms.Button setAsExpectedBtn;
        /// <summary>
        /// Shows only the displayed subset of fullResultsRoot, rebuilt by UpdateTestResultsTree;
        /// each node's Tag is the RunnableResult it stands for.
        /// </summary>
        private System.Windows.Forms.TreeView testResultsTree;
        private System.Windows.Forms.Panel iconsTablePanel;
        private System.Windows.Forms.Panel testExecutionDetailPanel;
        private System.Windows.Forms.TableLayoutPanel summaryIconsTable;
        /// <summary>
        /// first to sixth label and button fields form six filter slots; ToListView fills them left
        /// to right with the result types that occur.
        /// </summary>
        private System.Windows.Forms.Label firstLabel;
        /// <summary>
        /// All delays are zero and ShowAlways is set, so the tooltip shows at once even when the
        /// window is not active. Its Tag is also used by SplitContainer_MouseMove to remember the
        /// disabled button it is showing for.
        /// </summary>
        private System.Windows.Forms.ToolTip testResultsToolTip;
        private System.Windows.Forms.Button firstPictureBtn;
        private System.Windows.Forms.Button secondPictureBtn;
        private System.Windows.Forms.Button thirdPictureBtn;
        private System.Windows.Forms.Label thirdLabel;
        private System.Windows.Forms.Label secondLabel;
        private System.Windows.Forms.Button fifthPictureBtn;
        private System.Windows.Forms.Button fourthPictureBtn;
        private System.Windows.Forms.Label fourthLabel;
        private System.Windows.Forms.Label fifthLabel;
        /// <summary>
        /// Columns are referenced by position in the click handlers: 0 checkbox, 1 icon, 2 step, 3
        /// info, 4 elapsed, 5 expand. Changing the column order breaks those index checks and the
        /// value order of every Rows.Add.
        /// </summary>
        private System.Windows.Forms.DataGridView stepsGrid;
        /// <summary>
        /// Read-only column whose values are toggled only by code in dgvAssertions_CellContentClick
        /// and read by GetSelectedAssertions.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn checkboxColumn;
        private System.Windows.Forms.DataGridViewImageColumn ImageResultColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn StepColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn InfoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ElapsedColumn;
        /// <summary>
        /// The last column; LoadNodeInfo reaches it as Columns.Count - 1 to set tooltips and image
        /// layout.
        /// </summary>
        private System.Windows.Forms.DataGridViewImageColumn ExpandDetailsColumn;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel globalExecTimeTable;
        private System.Windows.Forms.Label globalStartTimeLabel;
        private System.Windows.Forms.Label globalStartTime;
        private System.Windows.Forms.Label globalEndTimeLabel;
        private System.Windows.Forms.Label globalEndTime;
        private System.Windows.Forms.Label globalElapsedTimeLabel;
        private System.Windows.Forms.Label globalElapsedTime;
        private System.Windows.Forms.Label testsRanLabel;
        private System.Windows.Forms.Label testsRan;
        private System.Windows.Forms.TableLayoutPanel testsRanTable;
        /// <summary>
        /// Enabled by ToListView and EnableRepeatExecutionButtons, disabled by
        /// ClearExecutionResultsPanel and while a repeated run is being started.
        /// </summary>
        private System.Windows.Forms.Button repeatExecution;
        private System.Windows.Forms.Button repeatFailedButton;
        private System.Windows.Forms.Button sixthPictureBtn;
        private System.Windows.Forms.Label sixthLabel;
        /// <summary>
        /// A drop-down list of saved result file names without extension; choosing one loads that
        /// run into the window.
        /// </summary>
        private System.Windows.Forms.ComboBox executionResultCombo;
        #endregion
    }

}
