namespace Evvidex.GXtest.UI.Windows
{
    partial class ExceptionsViewer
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionsViewer));
            panel1 = new System.Windows.Forms.Panel();
            stackTraceBox = new System.Windows.Forms.TextBox();
            panel1.SuspendLayout();
            SuspendLayout();
            //
            // panel1
            //
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(stackTraceBox);
            panel1.Name = "panel1";
            //
            // stackTraceBox
            //
            resources.ApplyResources(stackTraceBox, "stackTraceBox");
            stackTraceBox.Multiline = true;
            stackTraceBox.ReadOnly = true;
            stackTraceBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            stackTraceBox.WordWrap = false;
            stackTraceBox.Name = "stackTraceBox";
            //
            // ExceptionsViewer
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panel1);
            Name = "ExceptionsViewer";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox stackTraceBox;
    }
}
