// Stand-in for IDE UI controls of the GeneXus SDK (Artech.Architecture.UI.Framework.Controls): tool windows and the menu's combo box.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Artech.Common.Framework.Commands;

namespace Artech.Architecture.UI.Framework.Controls
{
    /// <summary>A window the IDE docks: its id and the control it shows.</summary>
    public interface IToolWindow
    {
        Guid Id { get; }
        Control Control { get; }
    }

    /// <summary>A menu or toolbar combo box: items (key, text) and the selected key. Choosing an item runs the combo's command with the key.</summary>
    public class ComboList
    {
        private readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();

        public ComboList(CommandKey command)
        {
            Command = command;
        }

        public CommandKey Command { get; }

        public IReadOnlyList<KeyValuePair<string, string>> Items => items.ToList();

        /// <summary>The key of the selected item.</summary>
        public object Value { get; set; }

        public void Clear()
        {
            items.Clear();
            Value = null;
        }

        public void Add(string key, string text)
        {
            items.Add(new KeyValuePair<string, string>(key, text));
        }

        /// <summary>What the user does: picks the item with this key; the combo's command runs with the key as its parameter.</summary>
        public bool Select(string key)
        {
            if (!items.Any(i => i.Key == key))
                throw new ArgumentException($"The combo {Command} has no item {key}.");
            Value = key;
            return Services.UIServices.Commands.Exec(Command, null, key);
        }
    }
}
