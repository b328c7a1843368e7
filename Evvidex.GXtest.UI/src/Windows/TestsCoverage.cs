/*
 * A single-instance tool window that loads test coverage data for the current KB model and lists
 * it in a grid with checkbox, icon, name, module, status and hidden key columns. The user can
 * filter it, open objects and toggle their ignore-for-coverage property. Loading runs on a
 * background task and writes back through Invoke; after that, PopulateTable, SetRowsColor and
 * SetDefaultStylesForGrid run in that order, because the styles index the grid columns generated
 * from the table. Status is stored as localized resource text, so filtering, coloring and the
 * ignore check all compare against the combo box's resource strings. Each ignore toggle saves the
 * object and then triggers a full reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Resources;

using Artech.Udm.Framework;
using Artech.Architecture.UI.Framework.Services;
using Artech.Architecture.Common.Objects;

using Evvidex.GXtest.BL.Coverage;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.UI.Utils;
using static Evvidex.GXtest.BL.Package.Properties;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.UI.Windows
{
    [Guid("FD1F579E-4E03-401A-87AE-4A1E2AB99623")]
    public class TestsCoverage : Artech.FrameworkDE.AbstractToolWindow
    {
        /// <summary>
        /// Read from the Guid attribute on the class.
        /// </summary>
        public static Guid Guid = typeof(TestsCoverage).GUID;
        /// <summary>
        /// Created eagerly; the private constructor leaves GetInstance as the only way to reach the
        /// window.
        /// </summary>
        private static TestsCoverage instance = new TestsCoverage();

        /// <summary>
        /// Supplies the status strings, which are the same texts as the combo box items, for
        /// translation, filtering and coloring.
        /// </summary>
        private ResourceManager resMgr;

        private IContainer components;
        private DataGridView objectsGrid;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox searchBox;
        private ComboBox statusFilterComboBox;
        private Label totalObjectsLabel;
        private Label coverageLabel;
        private Label totalObjectsValue;
        private Label coverageValue;
        private Button ignoreButton;
        private Button LoadDataButton;
        private ToolTip testsCoverageTooltip;
        private Label searchLabel;
        private Label statusFilterLabel;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem ignoreUningnoreToolStripMenuItem;
        private TableLayoutPanel objectsCountTableContainer;

        private string nameColumn = Resources.CvgNameColumn;
        private string moduleColumn = Resources.CvgModuleColumn;
        private string statusColumn = Resources.CvgStatusColumn;
        /// <summary>
        /// Holds the entity key string of each row; it is hidden in the grid and used to find the
        /// object behind a row.
        /// </summary>
        private string keyColumn = "HiddenKey";

        /// <summary>
        /// Keyed by entity key string, and replaced wholesale by each load on the background task.
        /// </summary>
        private Dictionary<string, ObjectCoverageData> cvgData = new Dictionary<string, ObjectCoverageData>();
        private DataTable table = new DataTable();

        /// <summary>
        /// Anchor row for shift-click range checking; -1 means there is no anchor.
        /// </summary>
        private int lastCheckedRowIndex = -1;

        private TestsCoverage()
        {
            this.InitializeComponent();

            this.resMgr = new ResourceManager(typeof(TestsCoverage));
            this.ToolName = Resources.TestsCoverage;
            this.Icon = Resources.Tests_Coverage_Icon;

            this.statusFilterComboBox.SelectedIndex = 0;

            // Headers of one and two spaces give the checkbox and icon columns blank but distinct
            // names. The checkbox must stay at index 0, because the ignore button and range
            // checking read Cells[0].
            table.Columns.Add(" ", typeof(bool));
            table.Columns.Add("  ", typeof(Bitmap));

            table.Columns.Add(nameColumn);
            table.Columns.Add(moduleColumn);
            table.Columns.Add(statusColumn);
            table.Columns.Add(keyColumn);
        }

        /// <summary>
        /// Reapplies the status colors whenever the window repaints.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            this.SetRowsColor();
        }

        public new static TestsCoverage GetInstance()
        {
            return instance;
        }

        private void LoadDataButton_Click(object sender, EventArgs e)
        {
            // Without an available KB and current model there is nothing to load, so the click is
            // ignored.
            if (!UIServices.IsKBAvailable || UIServices.KB.CurrentModel == null)
            {
                return;
            }

            // The colors are saved so that both the success path and the fault continuation can
            // undo the grayed loading look.
            System.Drawing.Color previousTxtColor = objectsGrid.DefaultCellStyle.ForeColor;
            System.Drawing.Color previousRowsColor = objectsGrid.DefaultCellStyle.BackColor;

            objectsGrid.DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
            objectsGrid.DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
            this.Enabled = false;

            var dataLoader = new ObjectCoverageDataLoader(UIServices.KB.CurrentModel);

            // Loading runs off the UI thread, and controls are touched only inside Invoke.
            Task.Factory.StartNew(() =>
            {
                this.cvgData = dataLoader.Load();
                var (coverage, notIgnored, covered, _) = dataLoader.GetCurrentCoverageValues();

                this.Invoke(new MethodInvoker(() =>
                {
                    this.totalObjectsValue.Text = string.Format("{0}", cvgData.Count);
                    // For example, coverage 75, covered 3 and not-ignored 4 display as "75%
                    // (3/4)".
                    this.coverageValue.Text = string.Format("{0}% ({1}/{2})", coverage, covered, notIgnored);

                    this.PopulateTable();
                    this.SetRowsColor();
                    this.SetDefaultStylesForGrid();

                    this.LoadDataButton.Text = Resources.Refresh;
                    this.Enabled = true;
                    this.objectsGrid.DefaultCellStyle.ForeColor = previousTxtColor;
                    this.objectsGrid.DefaultCellStyle.BackColor = previousRowsColor;
                }));
            }).ContinueWith(t => this.Invoke(new MethodInvoker(() =>
            {
                // This runs only when the task faults: it re-enables the window, restores the
                // colors and logs the innermost exception's message.
                this.Enabled = true;
                this.objectsGrid.DefaultCellStyle.ForeColor = previousTxtColor;
                this.objectsGrid.DefaultCellStyle.BackColor = previousRowsColor;
                ConsoleLog.AddErrorMessage(t.Exception.GetBaseException().Message, true, true);
            })), TaskContinuationOptions.OnlyOnFaulted);
        }

        internal void ClearResults()
        {
            // Only the displayed values and table rows are reset, and cvgData keeps its last load.
            this.LoadDataButton.Text = Resources.Load;
            this.totalObjectsValue.Text = "0";
            this.coverageValue.Text = string.Empty;
            this.table.Rows.Clear();
            this.searchBox.Text = string.Empty;
            this.statusFilterComboBox.SelectedIndex = 0;
        }

        private void PopulateTable()
        {
            // Rows are added in dictionary enumeration order and follow the constructor's column
            // order: an unchecked box, then icon, name, module, translated status and key.
            table.Rows.Clear();

            foreach (var objCvgData in this.cvgData)
            {
                table.Rows.Add(false,
                    objCvgData.Value.Icon,
                    objCvgData.Value.Name,
                    objCvgData.Value.Module,
                    this.TranslateStatus(objCvgData.Value.Status),
                    objCvgData.Key);
            }

            // Drops any sort left on the view, then binds the table to the grid.
            this.table.DefaultView.Sort = string.Empty;
            this.objectsGrid.DataSource = this.table;
        }

        private void SetDefaultStylesForGrid()
        {
            // Indices follow the table's column order, so checkbox column 0 stays editable while
            // the icon through status columns (1 to 4) are read-only; the key column is hidden by
            // name.
            this.objectsGrid.Columns[1].ReadOnly = true;
            this.objectsGrid.Columns[2].ReadOnly = true;
            this.objectsGrid.Columns[3].ReadOnly = true;
            this.objectsGrid.Columns[4].ReadOnly = true;

            this.objectsGrid.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.objectsGrid.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.objectsGrid.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            this.objectsGrid.Columns[keyColumn].Visible = false;
        }

        private void SetRowsColor()
        {
            foreach (DataGridViewRow row in objectsGrid.Rows)
            {
                // Status text maps back to the enum, and any text other than the covered and
                // not-covered strings counts as ignored.
                var status = GetStatusFromResource(row.Cells[statusColumn].Value.ToString());

                if (status == CoverageStatus.Ignored)
                {
                    row.DefaultCellStyle.ForeColor = System.Drawing.Color.DarkGray;
                }
                else if (status == CoverageStatus.NotCovered)
                {
                    row.DefaultCellStyle.ForeColor = System.Drawing.Color.DarkRed;
                }
                else if (status == CoverageStatus.Covered)
                {
                    row.DefaultCellStyle.ForeColor = System.Drawing.Color.DarkGreen;
                }
            }
        }

        private void ObjectsGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header double-clicks report row index -1 and are skipped.
            if (e.RowIndex < 0 || UIServices.KB?.CurrentModel == null)
            {
                return;
            }

            KBObject kbObject = null;

            // An unparsable key and a missing object both end in the not-found message.
            if (EntityKey.TryParse(objectsGrid.Rows[e.RowIndex].Cells[keyColumn].Value as string, out var entityKey))
            {
                kbObject = UIServices.KB.CurrentModel.Objects.Get(entityKey);
            }

            if (kbObject == null)
            {
                ConsoleLog.AddErrorMessage(Common.Messages.KBObjectNotFound, true, true);
                return;
            }

            DocumentManagerWrapper.OpenDocument(kbObject);
        }

        private void StatusFilterComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ApplyFilters();
        }

        private void SearchTextBox_TextChanged(object sender, EventArgs e)
        {
            this.ApplyFilters();
        }

        private void ApplyFilters()
        {
            // SelectedItem needs a selection, which the constructor's index 0 and the DropDownList
            // style provide.
            var statusFilter = this.statusFilterComboBox.SelectedItem.ToString();
            var searchFilter = this.searchBox.Text;

            // The first combo item means no status filter; any other item becomes an equality test
            // with its single quotes doubled.
            string statusFilterString = string.IsNullOrEmpty(statusFilter)
                || statusFilter.Equals(this.resMgr.GetString("statusFilterComboBox.Items"))
                ? string.Empty
                : $"{statusColumn} = '{statusFilter.Replace("'", "''")}'";

            var escapedSearchFilter = EscapeLikeValue(searchFilter);

            // Matches name or module containing the text; for example, typing a'b% becomes the
            // pattern '%a''b[%]%' on both columns.
            string searchFilterString = string.IsNullOrEmpty(searchFilter) ? string.Empty :
                $"{nameColumn} LIKE '%{escapedSearchFilter}%' OR {moduleColumn} LIKE '%{escapedSearchFilter}%'";

            bool areBothFiltersApplied = !string.IsNullOrEmpty(statusFilterString)
                && !string.IsNullOrEmpty(searchFilterString);

            // The search part is parenthesized when combined, so its OR does not escape the status
            // AND.
            table.DefaultView.RowFilter = (areBothFiltersApplied ? $"{statusFilterString} AND ({searchFilterString})"
                : !string.IsNullOrEmpty(statusFilterString) ? statusFilterString : searchFilterString);

            // Counts the grid rows left visible, so the total follows the filter.
            this.totalObjectsValue.Text = this.objectsGrid.RowCount.ToString();
            this.SetRowsColor();
        }

        /// <summary>
        /// Prepares text for a quoted DataColumn LIKE pattern: brackets and the % and * wildcards
        /// are wrapped in brackets so they match literally, and single quotes are doubled to stay
        /// inside the literal.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            var builder = new StringBuilder(value.Length);

            foreach (char c in value)
            {
                switch (c)
                {
                    case '[':
                    case ']':
                    case '%':
                    case '*':
                        builder.Append('[').Append(c).Append(']');
                        break;
                    case '\'':
                        builder.Append("''");
                        break;
                    default:
                        builder.Append(c);
                        break;
                }
            }

            return builder.ToString();
        }

        private CoverageStatus GetStatusFromResource(string statusString)
        {
            // This is the inverse of TranslateStatus, using the same three resource entries.
            if (statusString == resMgr.GetString("statusFilterComboBox.Items1"))
            {
                return CoverageStatus.Covered;
            }
            else if (statusString == resMgr.GetString("statusFilterComboBox.Items2"))
            {
                return CoverageStatus.NotCovered;
            }
            else
            {
                return CoverageStatus.Ignored;
            }
        }

        private string TranslateStatus(CoverageStatus status)
        {
            switch (status)
            {
                case CoverageStatus.Covered: return resMgr.GetString("statusFilterComboBox.Items1");
                case CoverageStatus.NotCovered: return resMgr.GetString("statusFilterComboBox.Items2");
                // Unknown enum values fall through to the ignored text.
                case CoverageStatus.Ignored:
                default: return resMgr.GetString("statusFilterComboBox.Items3");
            }
        }

        private void IgnoreButton_Click(object sender, EventArgs e)
        {
            var selectedRows = new Dictionary<DataGridViewRow, bool>();

            foreach (DataGridViewRow row in this.objectsGrid.Rows)
            {
                // The cast relies on the checkbox cell holding a bool, which PopulateTable sets to
                // false on every row.
                if ((bool)row.Cells[0].Value)
                {
                    bool previouslyIgnored = resMgr.GetString("statusFilterComboBox.Items3")
                        .Equals(row.Cells[this.statusColumn].Value.ToString());

                    selectedRows.Add(row, previouslyIgnored);

                    // Each checked row is unchecked as it is collected.
                    row.Cells[0].Value = false;
                }
            }

            if (selectedRows.Count == 0)
            {
                return;
            }

            // Each object's ignore property is flipped and saved, then a reload refreshes
            // statuses, totals and coverage.
            foreach (var row in selectedRows)
            {
                var kbObject = GetKBObject(row.Key);

                this.InvertIgnoreForCoverageProperty(kbObject);
            }

            this.objectsGrid.ClearSelection();

            // Passing null is harmless because the click handler reads neither argument.
            this.LoadDataButton_Click(this, null);
        }

        private void ObjectsGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                // Shift-click with an anchor sets every row from the anchor to this row,
                // inclusive, to the opposite of the clicked cell's value when the event fires,
                // then clears the anchor. For example, with anchor 2 and a shift-click on
                // unchecked row 5, rows 2 to 5 are checked.
                if (Control.ModifierKeys == Keys.Shift)
                {
                    if (this.lastCheckedRowIndex == -1)
                    {
                        // A shift-click without an anchor only sets the anchor.
                        lastCheckedRowIndex = e.RowIndex;
                        return;
                    }

                    var checkedValue = !(bool)this.objectsGrid.Rows[e.RowIndex].Cells[0].Value;

                    var startRow = Math.Min(this.lastCheckedRowIndex, e.RowIndex);
                    var endRow = Math.Max(this.lastCheckedRowIndex, e.RowIndex);

                    for (int i = startRow; i <= endRow; i++)
                    {
                        this.objectsGrid.Rows[i].Cells[0].Value = checkedValue;
                    }

                    this.lastCheckedRowIndex = -1;
                }
                else
                {
                    lastCheckedRowIndex = e.RowIndex;
                }
            }
        }

        private void ObjectsGrid_Sorted(object sender, EventArgs e)
        {
            this.SetRowsColor();
        }

        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {           
            // Opens each selected row's object; GetKBObject gives null for an unparsable key.
            foreach (DataGridViewRow item in this.objectsGrid.SelectedRows)
            {
                DocumentManagerWrapper.OpenDocument(GetKBObject(item));
            }
        }

        private void IgnoreUningnoreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow item in this.objectsGrid.SelectedRows)
            {
                var kbObject = GetKBObject(item);

                this.InvertIgnoreForCoverageProperty(kbObject);
            }

            // The toggles are saved one by one before this single reload.
            this.LoadDataButton_Click(this, null);
        }

        private KBObject GetKBObject(DataGridViewRow row)
        {
            // The key text comes from PopulateTable, and the lookup uses the current model, so a
            // KB must be open.
            if (EntityKey.TryParse(row.Cells[keyColumn].Value.ToString(), out var entityKey))
            {
                return KBObject.Get(UIServices.KB.CurrentModel, entityKey);
            }

            return null;
        }

        private void InvertIgnoreForCoverageProperty(KBObject kbObj)
        {
            // Reads the boolean property, writes its negation and saves at once, so each call
            // persists one toggle.
            var currValue = kbObj.GetPropertyValue<bool>(KBObjects.IgnoreForTestCoveragePropertyName);

            kbObj.SetPropertyValue(KBObjects.IgnoreForTestCoveragePropertyName, !currValue);
            kbObj.Save();
        }

        private void ObjectsGrid_MouseUp(object sender, MouseEventArgs e)
        {
            // With no selected row the context menu is closed, so its items act only on a
            // selection.
            if (this.objectsGrid.SelectedRows.Count == 0)
            {
                this.contextMenu.Close();
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                var hitTest = this.objectsGrid.HitTest(e.X, e.Y);

                // A right-click on a data cell also selects that row, so the menu items include
                // it.
                if (hitTest.Type == DataGridViewHitTestType.Cell && hitTest.RowIndex >= 0)
                {
                    this.objectsGrid.Rows[hitTest.RowIndex].Selected = true;
                }
            }
        }

        private void ObjectsGrid_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.objectsGrid.SelectedRows.Count == 0)
            {
                this.contextMenu.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // This releases the components container, which owns the context menu and the tooltip.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls from localized resources and wires the grid, filter and
        /// button events. The combo box's four items are the resource strings that the status logic
        /// compares against, and the first item is the no-filter entry.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TestsCoverage));
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            this.objectsGrid = new DataGridView();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.ignoreUningnoreToolStripMenuItem = new ToolStripMenuItem();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.searchLabel = new Label();
            this.statusFilterLabel = new Label();
            this.searchBox = new TextBox();
            this.statusFilterComboBox = new ComboBox();
            this.coverageLabel = new Label();
            this.coverageValue = new Label();
            this.LoadDataButton = new Button();
            this.totalObjectsLabel = new Label();
            this.totalObjectsValue = new Label();
            this.ignoreButton = new Button();
            this.testsCoverageTooltip = new ToolTip(this.components);
            this.objectsCountTableContainer = new TableLayoutPanel();
            ((ISupportInitialize)this.objectsGrid).BeginInit();
            this.contextMenu.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.objectsCountTableContainer.SuspendLayout();
            this.SuspendLayout();

            this.objectsGrid.AllowUserToAddRows = false;
            this.objectsGrid.AllowUserToDeleteRows = false;
            this.objectsGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.objectsGrid, "objectsGrid");
            this.objectsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.objectsGrid.BackgroundColor = SystemColors.ButtonFace;
            this.objectsGrid.BorderStyle = BorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.objectsGrid.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.objectsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.objectsGrid.ContextMenuStrip = this.contextMenu;
            this.objectsGrid.Name = "objectsGrid";
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = SystemColors.ActiveBorder;
            rowHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 128);
            rowHeadersStyle.ForeColor = SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.objectsGrid.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.objectsGrid.RowHeadersVisible = false;
            this.objectsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.objectsGrid.ShowEditingIcon = false;
            this.objectsGrid.CellContentClick += new DataGridViewCellEventHandler(this.ObjectsGrid_CellContentClick);
            this.objectsGrid.CellDoubleClick += new DataGridViewCellEventHandler(this.ObjectsGrid_CellDoubleClick);
            this.objectsGrid.Sorted += new EventHandler(this.ObjectsGrid_Sorted);
            this.objectsGrid.MouseDown += new MouseEventHandler(this.ObjectsGrid_MouseDown);
            this.objectsGrid.MouseUp += new MouseEventHandler(this.ObjectsGrid_MouseUp);

            this.contextMenu.Items.AddRange(new ToolStripItem[] { this.openToolStripMenuItem, this.ignoreUningnoreToolStripMenuItem });
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");

            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Click += new EventHandler(this.OpenToolStripMenuItem_Click);

            this.ignoreUningnoreToolStripMenuItem.Name = "ignoreUningnoreToolStripMenuItem";
            resources.ApplyResources(this.ignoreUningnoreToolStripMenuItem, "ignoreUningnoreToolStripMenuItem");
            this.ignoreUningnoreToolStripMenuItem.Click += new EventHandler(this.IgnoreUningnoreToolStripMenuItem_Click);

            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.searchLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.statusFilterLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.searchBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.statusFilterComboBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.coverageLabel, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.coverageValue, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.LoadDataButton, 3, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            resources.ApplyResources(this.searchLabel, "searchLabel");
            this.searchLabel.Name = "searchLabel";

            resources.ApplyResources(this.statusFilterLabel, "statusFilterLabel");
            this.statusFilterLabel.Name = "statusFilterLabel";

            resources.ApplyResources(this.searchBox, "searchBox");
            this.searchBox.Name = "searchBox";
            this.testsCoverageTooltip.SetToolTip(this.searchBox, resources.GetString("searchBox.ToolTip"));
            this.searchBox.TextChanged += new EventHandler(this.SearchTextBox_TextChanged);

            resources.ApplyResources(this.statusFilterComboBox, "statusFilterComboBox");
            this.statusFilterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.statusFilterComboBox.FormattingEnabled = true;
            this.statusFilterComboBox.Items.AddRange(new object[]
            {
                resources.GetString("statusFilterComboBox.Items"),
                resources.GetString("statusFilterComboBox.Items1"),
                resources.GetString("statusFilterComboBox.Items2"),
                resources.GetString("statusFilterComboBox.Items3")
            });
            this.statusFilterComboBox.Name = "statusFilterComboBox";
            this.testsCoverageTooltip.SetToolTip(this.statusFilterComboBox, resources.GetString("statusFilterComboBox.ToolTip"));
            this.statusFilterComboBox.SelectedIndexChanged += new EventHandler(this.StatusFilterComboBox_SelectedIndexChanged);

            resources.ApplyResources(this.coverageLabel, "coverageLabel");
            this.coverageLabel.Name = "coverageLabel";

            resources.ApplyResources(this.coverageValue, "coverageValue");
            this.coverageValue.Name = "coverageValue";

            resources.ApplyResources(this.LoadDataButton, "LoadDataButton");
            this.LoadDataButton.Name = "LoadDataButton";
            this.testsCoverageTooltip.SetToolTip(this.LoadDataButton, resources.GetString("LoadDataButton.ToolTip"));
            this.LoadDataButton.UseVisualStyleBackColor = true;
            this.LoadDataButton.Click += new EventHandler(this.LoadDataButton_Click);

            resources.ApplyResources(this.totalObjectsLabel, "totalObjectsLabel");
            this.totalObjectsLabel.Name = "totalObjectsLabel";

            resources.ApplyResources(this.totalObjectsValue, "totalObjectsValue");
            this.totalObjectsValue.Name = "totalObjectsValue";

            resources.ApplyResources(this.ignoreButton, "ignoreButton");
            this.ignoreButton.Name = "ignoreButton";
            this.testsCoverageTooltip.SetToolTip(this.ignoreButton, resources.GetString("ignoreButton.ToolTip"));
            this.ignoreButton.UseVisualStyleBackColor = true;
            this.ignoreButton.Click += new EventHandler(this.IgnoreButton_Click);

            resources.ApplyResources(this.objectsCountTableContainer, "objectsCountTableContainer");
            this.objectsCountTableContainer.Controls.Add(this.totalObjectsValue, 1, 0);
            this.objectsCountTableContainer.Controls.Add(this.totalObjectsLabel, 0, 0);
            this.objectsCountTableContainer.Name = "objectsCountTableContainer";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.objectsCountTableContainer);
            this.Controls.Add(this.objectsGrid);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.ignoreButton);
            this.Name = "TestsCoverage";
            ((ISupportInitialize)this.objectsGrid).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.objectsCountTableContainer.ResumeLayout(false);
            this.objectsCountTableContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
