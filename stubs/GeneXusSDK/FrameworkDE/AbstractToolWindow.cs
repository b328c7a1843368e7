// Stand-in for the tool window base of the GeneXus IDE (Artech.FrameworkDE): a UserControl the IDE shows in a window of its own.
using System;
using System.Drawing;
using System.Windows.Forms;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Framework.Commands;

namespace Artech.FrameworkDE
{
    public class AbstractToolWindow : UserControl, IToolWindow, ICommandTarget
    {
        private string toolName;
        private Icon icon;

        /// <summary>The tool window's id: the [Guid] of its class; a class without one (the viewers) gets one of its own from its name, as .NET gives it (Mono gives none).</summary>
        public virtual Guid Id => GetType().GUID != Guid.Empty ? GetType().GUID
            : new Guid(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(GetType().AssemblyQualifiedName)));

        public Control Control => this;

        /// <summary>The window's title.</summary>
        public string ToolName
        {
            get => toolName;
            set
            {
                toolName = value;
                if (FindForm() is Form form)
                    form.Text = value;
            }
        }

        public Icon Icon
        {
            get => icon;
            set
            {
                icon = value;
                if (value != null && FindForm() is Form form)
                    form.Icon = value;
            }
        }

        /// <summary>Gives the window the focus (the IDE shows it first).</summary>
        public void SetFocus()
        {
            UIServices.ToolWindows.FocusToolWindow(Id);
        }

        public virtual bool QueryState(CommandKey key, CommandData data, ref CommandStatus status)
        {
            return false;
        }

        public virtual bool Exec(CommandKey key, CommandData data)
        {
            return false;
        }

        /// <summary>Called when the IDE closes the window.</summary>
        public virtual void OnClose()
        {
        }
    }
}
