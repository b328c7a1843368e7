namespace Evvidex.GXtest.UI
{
    partial class AssertionResultViewer
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Artech.FrameworkDE.Comparer.SourceDiffView<string> diffView;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssertionResultViewer));
            tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            testInfoLabel = new System.Windows.Forms.Label();
            expectedObtainedTitlesPanel = new System.Windows.Forms.Panel();
            expectedLabel = new System.Windows.Forms.Label();
            obtainedLabel = new System.Windows.Forms.Label();
            setAsExpectedBtn = new System.Windows.Forms.Button();
            diffViewerPanel = new System.Windows.Forms.Panel();
            tableLayoutPanel.SuspendLayout();
            expectedObtainedTitlesPanel.SuspendLayout();
            SuspendLayout();
            //
            // tableLayoutPanel
            //
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(testInfoLabel, 0, 0);
            tableLayoutPanel.Controls.Add(expectedObtainedTitlesPanel, 0, 1);
            tableLayoutPanel.Controls.Add(diffViewerPanel, 0, 2);
            tableLayoutPanel.Name = "tableLayoutPanel";
            //
            // testInfoLabel
            //
            resources.ApplyResources(testInfoLabel, "testInfoLabel");
            testInfoLabel.Name = "testInfoLabel";
            //
            // expectedObtainedTitlesPanel
            //
            expectedObtainedTitlesPanel.Controls.Add(expectedLabel);
            expectedObtainedTitlesPanel.Controls.Add(obtainedLabel);
            expectedObtainedTitlesPanel.Controls.Add(setAsExpectedBtn);
            resources.ApplyResources(expectedObtainedTitlesPanel, "expectedObtainedTitlesPanel");
            expectedObtainedTitlesPanel.Name = "expectedObtainedTitlesPanel";
            //
            // expectedLabel
            //
            resources.ApplyResources(expectedLabel, "expectedLabel");
            expectedLabel.Name = "expectedLabel";
            //
            // obtainedLabel
            //
            resources.ApplyResources(obtainedLabel, "obtainedLabel");
            obtainedLabel.Name = "obtainedLabel";
            //
            // setAsExpectedBtn
            //
            resources.ApplyResources(setAsExpectedBtn, "setAsExpectedBtn");
            setAsExpectedBtn.ForeColor = System.Drawing.SystemColors.WindowText;
            setAsExpectedBtn.Name = "setAsExpectedBtn";
            setAsExpectedBtn.UseVisualStyleBackColor = true;
            setAsExpectedBtn.Click += new System.EventHandler(SetAsExpectedBtn_Click);
            //
            // diffViewerPanel
            //
            resources.ApplyResources(diffViewerPanel, "diffViewerPanel");
            diffViewerPanel.Name = "diffViewerPanel";
            //
            // AssertionResultViewer
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "AssertionResultViewer";
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            expectedObtainedTitlesPanel.ResumeLayout(false);
            expectedObtainedTitlesPanel.PerformLayout();
            ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel expectedObtainedTitlesPanel;
        private System.Windows.Forms.Panel diffViewerPanel;
        private System.Windows.Forms.Label expectedLabel;
        private System.Windows.Forms.Label obtainedLabel;
        private System.Windows.Forms.Label testInfoLabel;
        private System.Windows.Forms.Button setAsExpectedBtn;
    }
}
