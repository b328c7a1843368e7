/*
 * A tool window that loads a screenshot file into a picture box and titles itself after the name
 * it is given.
 */
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.UI.Windows;
using Artech.FrameworkDE;
using System;
using System.Windows.Forms;

namespace Evvidex.GXtest.UI
{
    /// <summary>
    /// ToolWindow class
    /// </summary>
    public partial class ScreenshotViewer : AbstractToolWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ScreenshotViewer()
        {
            InitializeComponent();
            this.Icon = Resources.Image_Icon;
        }

        public void SetImage(string imagePath, string name)
        {
            // "Login" gives "Login's ", and "Tests" gives "Tests' ", followed by the lower-cased
            // Screenshot message.
            this.ToolName = name + (name.ToLower().EndsWith("s") ? "'" : "'s") + " " + Common.Messages.Screenshot.ToLower();

            // If the file is missing, the picture box keeps its current image.
            if (System.IO.File.Exists(imagePath))
                pictureBox1.Image = FileReaderUtils.LoadBitmapUnlocked(imagePath);
        }
    }
}
