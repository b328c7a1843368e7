/*
 * A tool window that shows one assertion of a test result as a side-by-side diff of its expected
 * and obtained values. SetContents stores the assertion and its test result, formats the two
 * values and replaces the previous diff control in diffViewerPanel with a new SourceDiffView.
 * While that view holds the focus, command queries and executions are routed to it. Closing the
 * window releases it. The button passes the stored assertion to TestsManager.SetAsExpected.
 */
using System;
using Artech.Common.Framework.Commands;
using Artech.FrameworkDE;
using System.Windows.Forms;
using System.Linq;
using Artech.FrameworkDE.Comparer;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.BL.Tests;
using System.Collections.Generic;
using Evvidex.GXtest.Common.Misc;
using Artech.Architecture.UI.Framework.Services;
using Evvidex.GXtest.UI.Windows;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Tests;

namespace Evvidex.GXtest.UI
{
    /// <summary>
    /// ToolWindow class
    /// </summary>
    public partial class AssertionResultViewer : AbstractToolWindow
    {
        /// <summary>
        /// Remembers the control last added to diffViewerPanel so the next SetContents can remove
        /// it before adding a new one.
        /// </summary>
        private Control lastDiffControl = null;
        /// <summary>
        /// Both this and testResult stay null until SetContents runs, and the click handler refuses
        /// to act in that case.
        /// </summary>
        Assertion assertion = null;
        TestResult testResult = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public AssertionResultViewer()
        {
            InitializeComponent();
            // Generic title, which SetContents replaces with the assertion name.
            this.ToolName = Resources.AssertionComparer;
        }

        /// <summary>
        /// Shows the given assertion of the test result as a comparison
        /// between the expected and the obtained values.
        /// </summary>
        /// <param name="theAssertion"></param>
        /// <param name="test"></param>
        internal void SetContents(Assertion theAssertion, TestResult test)
        {
            // Any exception is only logged, so fields assigned before the failure keep their new
            // values.
            try
            {
                assertion = theAssertion;
                testResult = test;
                this.ToolName = assertion.Name;
                this.Icon = assertion.Result == Common.Misc.Enums.ResultType.OK ? Resources.Result_OK_Icon : Resources.Result_Error_Icon;
                
                if (lastDiffControl != null)
                {
                    diffViewerPanel.Controls.Remove(lastDiffControl);
                }

                string infoLabel = assertion.ErrorMsg;
                // For example, an ErrorMsg of "Value differs\nrow 3" is shown as "Info: Value
                // differs".
                if (infoLabel.Contains('\n'))//Shows only the title of the expected - the first line (row)
                {
                    infoLabel = infoLabel.Split('\n')[0];
                }
                testInfoLabel.Text = $"Info: {infoLabel}";

                // Only the expected value is classified here. The failing branch classifies
                // obtained separately.
                Common.Misc.Enums.StringType type = Common.Utils.StringUtils.GetStringType(assertion.Expected);
                string expected = assertion.Expected;
                string obtained = assertion.Obtained;

                // Each side is formatted only if it is itself JSON, so a JSON value can still be
                // compared with plain text.
                if (assertion.Result != Common.Misc.Enums.ResultType.OK)
                {
                    if (type == Common.Misc.Enums.StringType.JSON)
                    {
                        expected = Common.Utils.JsonHelper.FormatJson(assertion.Expected);
                    }
                    if (Common.Utils.StringUtils.GetStringType(assertion.Obtained) == Common.Misc.Enums.StringType.JSON)
                    {
                        obtained = Common.Utils.JsonHelper.FormatJson(assertion.Obtained);
                    }
                }
                else
                {
                    if (type == Common.Misc.Enums.StringType.JSON)
                    {
                        expected = Common.Utils.JsonHelper.FormatJson(assertion.Expected);
                    }
                    // On success both panes show the same text, so the view shows no differences
                    // even if the raw obtained text differed.
                    obtained = expected;
                }
                // The view splits both values into lines with StringUtils.GetLines, and a new view
                // is built on every call.
                diffView = new SourceDiffView<string>("ignored", expected, obtained, viewed => Common.Utils.StringUtils.GetLines(viewed).ToList());
                // The comparison runs before the control is placed in the panel.
                diffView.CompareParts();

                lastDiffControl = diffView.Control;
                diffViewerPanel.Controls.Add(lastDiffControl);
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.Message, true, true);
            }
        }

        #region Commands
        /// <summary>
        /// If the Diff Viewer control contains the focus, delegate the
        /// query state command to it.
        /// </summary>
        public override bool QueryState(CommandKey cmdKey, CommandData cmdData, ref CommandStatus status)
        {
            // The null checks cover the time before the first SetContents and after
            // ReleaseComparerControl. In those cases the base handling applies.
            if (diffView != null && diffView.Control != null && diffView.Control.ContainsFocus)
            {
                return diffView.QueryState(cmdKey, cmdData, ref status);
            }

            return base.QueryState(cmdKey, cmdData, ref status);
        }

        /// <summary>
        /// If the Diff Viewer control contains the focus, delegate the
        /// execution command to it.
        /// </summary>
        public override bool Exec(CommandKey cmdKey, CommandData cmdData)
        {
            if (diffView != null && diffView.Control != null && diffView.Control.ContainsFocus)
            {
                return diffView.Exec(cmdKey, cmdData);
            }

            return base.Exec(cmdKey, cmdData);
        }
        #endregion

        /// <summary>
        /// Release the Diff Viewer control, thus allowing it to be disposed
        /// and avoiding memory leaks.
        /// </summary>
        internal void ReleaseComparerControl()
        {
            if (diffView != null)
            {
                diffView.Release();
                // After this, QueryState and Exec fall back to the base class, and a repeated call
                // does nothing.
                diffView = null;//Clear
            }
        }

        /// <summary>
        /// On close, release the Diff Viewer control.
        /// </summary>
        public override void OnClose()
        {
            // The diff view is released before the base close logic runs.
            ReleaseComparerControl();
            base.OnClose();
        }

        private void SetAsExpectedBtn_Click(object sender, EventArgs e)
        {
            // Needs both stored values and an open model, otherwise it reports an error and stops.
            if (testResult == null || assertion == null || UIServices.KB == null || UIServices.KB.CurrentModel == null)
            {
                ConsoleLog.AddErrorMessage(Common.Messages.ActionFailedCheckKBOject, true, true);
                return;
            }
            // Wraps the single shown assertion in a list.
            TestsManager.SetAsExpected(UIServices.KB.CurrentModel, testResult, new List<Assertion> { assertion });
        }
    }
}
