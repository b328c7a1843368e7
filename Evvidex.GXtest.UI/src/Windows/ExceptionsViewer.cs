using Evvidex.GXtest.UI.Windows;
using Artech.FrameworkDE;

namespace Evvidex.GXtest.UI.Windows
{
    /// <summary>
    /// ToolWindow class
    /// </summary>
    public partial class ExceptionsViewer : AbstractToolWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ExceptionsViewer()
        {
            InitializeComponent();
            this.Icon = Resources.Exception_Icon;
        }

        public void SetStacktrace(string stack, string testName)
        {
            this.ToolName = testName + (testName.ToLower().EndsWith("s") ? "'" : "'s") + " " + Common.Messages.ErrorStack.ToLower();

            stackTraceBox.Text = (stack ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
    }
}
