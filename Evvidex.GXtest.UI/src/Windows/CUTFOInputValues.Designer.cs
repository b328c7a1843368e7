namespace Evvidex.GXtest.UI.Windows
{
    partial class CUTFOInputValues
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUTFOInputValues));
            parametersGrid = new System.Windows.Forms.DataGridView();
            nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            typeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            valuesColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataSetsCountLabel = new System.Windows.Forms.Label();
            dataSetsCount = new System.Windows.Forms.NumericUpDown();
            infoLabel = new System.Windows.Forms.Label();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)parametersGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dataSetsCount).BeginInit();
            SuspendLayout();
            //
            // parametersGrid
            //
            resources.ApplyResources(parametersGrid, "parametersGrid");
            parametersGrid.AllowUserToAddRows = false;
            parametersGrid.AllowUserToDeleteRows = false;
            parametersGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            parametersGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            parametersGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            parametersGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { nameColumn, typeColumn, valuesColumn });
            parametersGrid.Name = "parametersGrid";
            parametersGrid.RowHeadersVisible = false;
            //
            // nameColumn
            //
            resources.ApplyResources(nameColumn, "nameColumn");
            nameColumn.FillWeight = 30F;
            nameColumn.Name = "nameColumn";
            nameColumn.ReadOnly = true;
            //
            // typeColumn
            //
            resources.ApplyResources(typeColumn, "typeColumn");
            typeColumn.FillWeight = 20F;
            typeColumn.Name = "typeColumn";
            typeColumn.ReadOnly = true;
            //
            // valuesColumn
            //
            resources.ApplyResources(valuesColumn, "valuesColumn");
            valuesColumn.FillWeight = 50F;
            valuesColumn.Name = "valuesColumn";
            //
            // dataSetsCountLabel
            //
            resources.ApplyResources(dataSetsCountLabel, "dataSetsCountLabel");
            dataSetsCountLabel.Name = "dataSetsCountLabel";
            //
            // dataSetsCount
            //
            resources.ApplyResources(dataSetsCount, "dataSetsCount");
            dataSetsCount.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            dataSetsCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            dataSetsCount.Name = "dataSetsCount";
            dataSetsCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            //
            // infoLabel
            //
            resources.ApplyResources(infoLabel, "infoLabel");
            infoLabel.Name = "infoLabel";
            //
            // okButton
            //
            resources.ApplyResources(okButton, "okButton");
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            okButton.Name = "okButton";
            okButton.UseVisualStyleBackColor = true;
            //
            // cancelButton
            //
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            cancelButton.UseVisualStyleBackColor = true;
            //
            // CUTFOInputValues
            //
            AcceptButton = okButton;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(infoLabel);
            Controls.Add(dataSetsCount);
            Controls.Add(dataSetsCountLabel);
            Controls.Add(parametersGrid);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CUTFOInputValues";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)parametersGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)dataSetsCount).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.DataGridView parametersGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn typeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valuesColumn;
        private System.Windows.Forms.Label dataSetsCountLabel;
        private System.Windows.Forms.NumericUpDown dataSetsCount;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
