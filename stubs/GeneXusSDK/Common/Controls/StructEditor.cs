// Stand-in for the IDE's structure editor of the GeneXus SDK (Artech.Common.Controls.Editors): a grid of items with columns, icons, commands and undo.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Common.Controls.Editors.Commands;
using Artech.Common.Controls.Editors.ItemEditors;
using Artech.Common.Framework.Commands;

namespace Artech.Common.Controls.Editors
{
    /// <summary>A kind of item: its id and the kinds its items can hold.</summary>
    public class StructItemKind
    {
        public StructItemKind(string id)
        {
            Id = id;
        }

        public string Id { get; }
        public List<StructItemKind> Children { get; } = new List<StructItemKind>();

        public override string ToString() => Id;
    }

    public class StructColumn
    {
        public StructColumn(string name, string title, bool visible)
        {
            Name = name;
            Title = title;
            Visible = visible;
        }

        public string Name { get; }
        public string Title { get; }
        public bool Visible { get; }
    }

    public class StructEditorColumns : IEnumerable<StructColumn>
    {
        private readonly List<StructColumn> columns = new List<StructColumn>();

        public StructColumn Add(string name, string title, bool visible)
        {
            StructColumn column = new StructColumn(name, title, visible);
            columns.Add(column);
            return column;
        }

        public StructColumn this[string name] => columns.FirstOrDefault(c => c.Name == name);

        public IEnumerator<StructColumn> GetEnumerator() => columns.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The images of the items, by key.</summary>
    public class StructEditorIcons
    {
        private readonly Dictionary<string, Image> icons = new Dictionary<string, Image>();

        public void Add(string key, Image image) => icons[key ?? string.Empty] = image;
        public bool ContainsKey(string key) => key != null && icons.ContainsKey(key);
        public Image this[string key] => key != null && icons.TryGetValue(key, out Image image) ? image : null;
    }

    public class StructEditorSettings
    {
        public bool EditOnEnter { get; set; }
        public bool SupportIndent { get; set; } = true;
    }

    /// <summary>The editors of cells, by item kind and column.</summary>
    public class StructEditorItemEditors
    {
        private readonly Dictionary<string, IItemEditor> editors = new Dictionary<string, IItemEditor>();

        public void Add(StructItemKind kind, string column, IItemEditor editor) => editors[kind.Id + "|" + column] = editor;
        public IItemEditor Get(StructItemKind kind, string column) => editors.TryGetValue(kind.Id + "|" + column, out IItemEditor editor) ? editor : null;
    }

    /// <summary>Where an item goes: under a parent item (null: at the top) at an index (-1: last).</summary>
    public class StructPosition
    {
        public StructPosition(StructItem parent, int index)
        {
            Parent = parent;
            Index = index;
        }

        public StructItem Parent { get; }
        public int Index { get; }

        public static StructPosition Root() => new StructPosition(null, -1);
    }

    /// <summary>A change the editor can do and undo.</summary>
    public abstract class StructCommand
    {
        protected StructCommand(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public abstract bool Do(StructEditor editor);
        public abstract bool Undo(StructEditor editor);
        public virtual IList<StructItem> ItemsAffected() => new List<StructItem>();
    }

    public class StructItemEventArgs : EventArgs
    {
        public StructItemEventArgs(StructItem item)
        {
            Item = item;
        }

        public StructItem Item { get; }
    }

    public class StructItemCollection : Collection<StructItem>
    {
        private readonly StructItem owner;

        internal StructItemCollection(StructItem owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, StructItem item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }

    /// <summary>An item (row) of the structure: its kind, the data it edits, its child items and its cells.</summary>
    public class StructItem
    {
        private readonly Dictionary<string, StructCell> cells = new Dictionary<string, StructCell>();

        public StructItem(StructEditor editor, StructItemKind kind, object data)
        {
            Editor = editor;
            Kind = kind;
            Data = data;
            Items = new StructItemCollection(this);
        }

        public StructEditor Editor { get; }
        public StructItemKind Kind { get; }
        public object Data { get; }
        public StructItem Parent { get; internal set; }
        public StructItemCollection Items { get; }

        /// <summary>The item's cell of the column.</summary>
        public StructCell GetCell(string column)
        {
            if (!cells.TryGetValue(column, out StructCell cell))
            {
                StructColumn structColumn = Editor.Columns[column] ?? new StructColumn(column, column, true);
                cells[column] = cell = CreateCell(structColumn);
            }
            return cell;
        }

        protected virtual StructCell CreateCell(StructColumn column) => new StructCell(this, column);

        public virtual string GetImageKey() => Kind.Id;

        /// <summary>Where a new item of the kind goes when it is added at this item: inside it if it holds that kind, else after it.</summary>
        public StructPosition GetInsertPositionFor(StructItemKind kind)
        {
            if (Kind.Children.Contains(kind))
                return new StructPosition(this, -1);
            if (Parent != null)
                return new StructPosition(Parent, Parent.Items.IndexOf(this) + 1);
            return StructPosition.Root();
        }
    }

    /// <summary>A cell: by default the property of the item's data named as the column.</summary>
    public class StructCell
    {
        public StructCell(StructItem item, StructColumn column)
        {
            Item = item;
            Column = column;
        }

        public StructItem Item { get; }
        public StructColumn Column { get; }

        public virtual object Value
        {
            get => Item.Data?.GetType().GetProperty(Column.Name)?.GetValue(Item.Data);
            set
            {
                System.Reflection.PropertyInfo property = Item.Data?.GetType().GetProperty(Column.Name);
                if (property == null || !property.CanWrite)
                    throw new InvalidOperationException($"The column {Column.Name} cannot be edited.");
                object converted = value == null || property.PropertyType.IsInstanceOfType(value) ? value : TypeDescriptor.GetConverter(property.PropertyType).ConvertFrom(value.ToString());
                property.SetValue(Item.Data, converted);
            }
        }
    }

    /// <summary>An item that stands for a whole (e.g. the object being edited): its text comes from a function, it holds items of one kind.</summary>
    public class VirtualItem<T> : StructItem where T : StructEditor
    {
        private readonly Func<string> getName;

        public VirtualItem(T editor, string kindId, Func<string> getName, StructItemKind childKind, object data)
            : base(editor, new StructItemKind(kindId), data)
        {
            this.getName = getName;
            Kind.Children.Add(childKind);
        }

        public string Name => getName();

        protected override StructCell CreateCell(StructColumn column) => new NameCell(this, column);

        private sealed class NameCell : StructCell
        {
            public NameCell(VirtualItem<T> item, StructColumn column) : base(item, column) { }

            public override object Value
            {
                get => Column.Name == Item.Editor.Columns.First().Name ? ((VirtualItem<T>)Item).Name : null;
                set => throw new InvalidOperationException($"{((VirtualItem<T>)Item).Name} cannot be edited here.");
            }
        }
    }

    /// <summary>
    /// The structure editor: items in a grid (an icon column and the defined columns), commands with undo, drag and drop.
    /// The user's actions: typing in a cell (SetCellValue), typing on the new row (AddItem), dropping data (Drop), Undo.
    /// An error an edit raises goes to the output (LastError) and the edit is undone.
    /// </summary>
    public class StructEditor : UserControl
    {
        private readonly List<StructItem> roots = new List<StructItem>();
        private readonly Stack<List<StructCommand>> undo = new Stack<List<StructCommand>>();
        private List<StructCommand> macro;
        private int updating;
        private bool filling;
        private readonly DataGridView grid;

        public StructEditor()
        {
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = true,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = SystemColors.Window,
                AllowDrop = true
            };
            grid.CellValueChanged += Grid_CellValueChanged;
            grid.EditingControlShowing += Grid_EditingControlShowing;
            grid.DragEnter += (s, e) => e.Effect = GetDraggedDataKind(e.Data) != null ? DragDropEffects.Copy : DragDropEffects.None;
            grid.DragDrop += (s, e) => Drop(null, e.Data);
            Controls.Add(grid);
        }

        public StructEditorSettings Settings { get; } = new StructEditorSettings();
        public StructEditorColumns Columns { get; } = new StructEditorColumns();
        public StructEditorIcons Icons { get; } = new StructEditorIcons();
        public StructEditorItemEditors ItemEditors { get; } = new StructEditorItemEditors();
        public Commands.CommandDelegator Commands { get; } = new Commands.CommandDelegator();

        /// <summary>The top items.</summary>
        public IReadOnlyList<StructItem> Items => roots.ToList();

        /// <summary>The grid that shows the items.</summary>
        public DataGridView Grid => grid;

        /// <summary>The message of the last edit that failed.</summary>
        public string LastError { get; private set; }

        public bool Modified { get; protected set; }

        public event EventHandler<StructItemEventArgs> AfterInsertItem;

        protected void Define()
        {
            DefineSettings(Settings);
            DefineColumns(Columns);
            DefineIcons(Icons);
            DefineItemEditors(ItemEditors);
            DefineCommands(Commands);
        }

        protected virtual void DefineSettings(StructEditorSettings settings) { }
        protected virtual void DefineColumns(StructEditorColumns columns) { }
        protected virtual void DefineIcons(StructEditorIcons icons) { }
        protected virtual void DefineItemEditors(StructEditorItemEditors itemEditors) { }
        protected virtual void DefineCommands(Commands.CommandDelegator commands) { }

        /// <summary>The kind of item the dragged data makes; null when the editor takes no such data.</summary>
        protected virtual StructItemKind GetDraggedDataKind(IDataObject data) => null;

        /// <summary>Drops data of the editor's own items; false when the data is of another kind.</summary>
        protected virtual bool DropData(StructItem dropOver, IDataObject data) => false;

        protected virtual StructItem CreateItem(StructItemKind kind) => null;

        protected virtual void OnAfterInsertItem(StructItemEventArgs args)
        {
            AfterInsertItem?.Invoke(this, args);
        }

        protected StructItem GetRootItem() => roots.FirstOrDefault();

        protected IEnumerable<T> GetAllItems<T>(StructItemKind kind) where T : StructItem
        {
            return AllItems().Where(i => i.Kind == kind).OfType<T>().ToList();
        }

        private IEnumerable<StructItem> AllItems()
        {
            Stack<StructItem> pending = new Stack<StructItem>(Enumerable.Reverse(roots));
            while (pending.Count > 0)
            {
                StructItem item = pending.Pop();
                yield return item;
                foreach (StructItem child in item.Items.Reverse())
                    pending.Push(child);
            }
        }

        /// <summary>Puts the item at the position.</summary>
        protected internal void InsertItem(StructPosition position, StructItem item)
        {
            IList<StructItem> list = position.Parent != null ? (IList<StructItem>)position.Parent.Items : roots;
            if (position.Index < 0 || position.Index >= list.Count)
                list.Add(item);
            else
                list.Insert(position.Index, item);
            Changed();
        }

        protected internal bool RemoveItem(StructItem item)
        {
            bool removed = item.Parent != null ? item.Parent.Items.Remove(item) : roots.Remove(item);
            Changed();
            return removed;
        }

        protected void BeginUpdateAndMacroCommand(string name)
        {
            updating++;
            if (macro == null)
                macro = new List<StructCommand>();
        }

        protected void EndUpdateAndMacroCommand()
        {
            if (--updating > 0)
                return;
            if (macro != null && macro.Count > 0)
                undo.Push(macro);
            macro = null;
            RefreshGrid();
        }

        protected bool ExecuteCommand(StructCommand command)
        {
            if (!command.Do(this))
                return false;
            if (macro != null)
                macro.Add(command);
            else
                undo.Push(new List<StructCommand> { command });
            return true;
        }

        /// <summary>Undoes the last command (or group of commands).</summary>
        public bool Undo()
        {
            if (undo.Count == 0)
                return false;
            List<StructCommand> commands = undo.Pop();
            for (int i = commands.Count - 1; i >= 0; i--)
                commands[i].Undo(this);
            return true;
        }

        /// <summary>What typing into a cell does: sets the value, or reports why not (output and LastError).</summary>
        public bool SetCellValue(StructItem item, string column, object value)
        {
            try
            {
                item.GetCell(column).Value = value;
                Changed();
                return true;
            }
            catch (Exception e)
            {
                ReportError(e);
                RefreshGrid();
                return false;
            }
        }

        /// <summary>What typing on the new row does: a new item of the kind the last top item holds, inserted, then the cell typed in.</summary>
        public StructItem AddItem(string column, object value)
        {
            StructItem root = GetRootItem();
            StructItemKind kind = root?.Kind.Children.FirstOrDefault();
            StructItem item = kind != null ? CreateItem(kind) : null;
            if (item == null)
                return null;
            try
            {
                BeginUpdateAndMacroCommand("Add");
                ExecuteCommand(new CmdInsertItem(root.GetInsertPositionFor(kind), item));
                item.GetCell(column).Value = value;
                OnAfterInsertItem(new StructItemEventArgs(item));
                EndUpdateAndMacroCommand();
                return item;
            }
            catch (Exception e)
            {
                EndUpdateAndMacroCommand();
                Undo();
                ReportError(e);
                return null;
            }
        }

        /// <summary>What a drop on the editor does (over an item, or anywhere when null).</summary>
        public bool Drop(StructItem over, IDataObject data)
        {
            try
            {
                return GetDraggedDataKind(data) != null && DropData(over, data);
            }
            catch (Exception e)
            {
                ReportError(e);
                Undo();
                return false;
            }
        }

        private void ReportError(Exception e)
        {
            LastError = e.Message;
            CommonServices.Output.AddErrorLine("General", e.Message);
        }

        private void Changed()
        {
            Modified = true;
            if (updating == 0)
                RefreshGrid();
        }

        /// <summary>Shows the items in the grid.</summary>
        protected void RefreshGrid()
        {
            filling = true;
            try
            {
                grid.Columns.Clear();
                grid.Columns.Add(new DataGridViewImageColumn { Name = "$icon", HeaderText = string.Empty, Width = 24, AutoSizeMode = DataGridViewAutoSizeColumnMode.None, DefaultCellStyle = { NullValue = null } });
                foreach (StructColumn column in Columns)
                    grid.Columns.Add(new DataGridViewTextBoxColumn { Name = column.Name, HeaderText = column.Title, Visible = column.Visible });
                grid.Rows.Clear();
                foreach (StructItem item in AllItems())
                {
                    int row = grid.Rows.Add();
                    grid.Rows[row].Tag = item;
                    grid.Rows[row].Cells[0].Value = Icons[item.GetImageKey()];
                    foreach (StructColumn column in Columns)
                    {
                        object value = item.GetCell(column.Name).Value;
                        grid.Rows[row].Cells[column.Name].Value = value?.ToString();
                    }
                    if (item.Parent == null)
                        grid.Rows[row].DefaultCellStyle.Font = new Font(grid.Font, FontStyle.Bold);
                }
            }
            finally
            {
                filling = false;
            }
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (filling || e.RowIndex < 0 || e.ColumnIndex < 1)
                return;
            DataGridViewRow row = grid.Rows[e.RowIndex];
            string column = grid.Columns[e.ColumnIndex].Name;
            object value = row.Cells[e.ColumnIndex].Value;
            if (row.Tag is StructItem item)
                BeginInvoke(new Action(() => SetCellValue(item, column, value)));
            else
                BeginInvoke(new Action(() => { if (AddItem(column, value) == null) RefreshGrid(); }));
        }

        private void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (!(e.Control is TextBox box))
                return;
            StructItem item = grid.CurrentRow?.Tag as StructItem;
            StructItemKind kind = item?.Kind ?? GetRootItem()?.Kind.Children.FirstOrDefault();
            IItemEditor editor = kind != null ? ItemEditors.Get(kind, grid.Columns[grid.CurrentCell.ColumnIndex].Name) : null;
            if (editor == null)
            {
                box.AutoCompleteMode = AutoCompleteMode.None;
                return;
            }
            AutoCompleteStringCollection options = new AutoCompleteStringCollection();
            options.AddRange(editor.GetOptions().ToArray());
            box.AutoCompleteCustomSource = options;
            box.AutoCompleteSource = AutoCompleteSource.CustomSource;
            box.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }
    }

    /// <summary>A part as a document gives it to its editor.</summary>
    public class DocumentPart
    {
        public DocumentPart(KBObjectPart part)
        {
            Part = part;
        }

        public KBObjectPart Part { get; }

        public object GetData() => Part;
    }

    /// <summary>A structure editor for a part of an object: it loads its items from the part and saves them into it.</summary>
    public class StructPartEditor : StructEditor, IPartEditor
    {
        protected DocumentPart DocumentPart { get; private set; }

        public void Open(KBObjectPart part)
        {
            DocumentPart = new DocumentPart(part);
            Define();
            LoadFromPart();
            RefreshGrid();
            Modified = false;
        }

        public void SaveEditor()
        {
            SaveToPart();
            Modified = false;
        }

        protected virtual void LoadFromPart() { }

        protected virtual void SaveToPart() { }
    }
}

namespace Artech.Common.Controls.Editors.Commands
{
    /// <summary>The commands of a structure editor.</summary>
    public class CommandDelegator : Artech.Common.Framework.Commands.CommandDelegator
    {
    }

    public class CmdInsertItem : StructCommand
    {
        private readonly StructPosition position;
        private readonly StructItem item;

        public CmdInsertItem(StructPosition position, StructItem item) : base("Insert")
        {
            this.position = position;
            this.item = item;
        }

        public override bool Do(StructEditor editor)
        {
            editor.InsertItem(position, item);
            return true;
        }

        public override bool Undo(StructEditor editor) => editor.RemoveItem(item);

        public override IList<StructItem> ItemsAffected() => new List<StructItem> { item };
    }

    public class CmdDeleteItem : StructCommand
    {
        private readonly StructItem item;
        private StructPosition position;

        public CmdDeleteItem(StructItem item) : base("Delete")
        {
            this.item = item;
        }

        public override bool Do(StructEditor editor)
        {
            IList<StructItem> list = item.Parent != null ? (IList<StructItem>)item.Parent.Items : editor.Items.ToList();
            position = new StructPosition(item.Parent, list.IndexOf(item));
            return editor.RemoveItem(item);
        }

        public override bool Undo(StructEditor editor)
        {
            editor.InsertItem(position, item);
            return true;
        }

        public override IList<StructItem> ItemsAffected() => new List<StructItem> { item };
    }
}

namespace Artech.Common.Controls.Editors.ItemEditors
{
    /// <summary>Edits a cell: gives the values the user can pick.</summary>
    public interface IItemEditor
    {
        IEnumerable<string> GetOptions();
    }

    /// <summary>Supplies the options of an autocomplete editor.</summary>
    public interface IOptionProvider<T>
    {
        IEnumerable<T> GetOptions();
    }

    public static class AutocompleteItemEditor
    {
        public enum AutocompleteParentBehavior
        {
            None,
            Parent
        }

        public enum AutocompletePreviousBehavior
        {
            None,
            Previous
        }
    }

    /// <summary>A cell editor that completes what the user types from the provider's options.</summary>
    public class AutocompleteItemEditor<T> : IItemEditor
    {
        private readonly IOptionProvider<T> provider;

        public AutocompleteItemEditor(StructEditor editor, IOptionProvider<T> provider, AutocompleteItemEditor.AutocompleteParentBehavior parentBehavior, AutocompleteItemEditor.AutocompletePreviousBehavior previousBehavior)
        {
            Editor = editor;
            this.provider = provider;
            ParentBehavior = parentBehavior;
            PreviousBehavior = previousBehavior;
        }

        public StructEditor Editor { get; }
        public AutocompleteItemEditor.AutocompleteParentBehavior ParentBehavior { get; }
        public AutocompleteItemEditor.AutocompletePreviousBehavior PreviousBehavior { get; }

        public IEnumerable<string> GetOptions() => provider.GetOptions().Select(o => o is KBObject obj ? obj.QualifiedNameString : o?.ToString()).ToList();
    }
}

namespace Artech.Packages.Editors.Items
{
    using Artech.Architecture.UI.Framework.Services;

    /// <summary>The objects of the current model of some types that pass a filter.</summary>
    public class KBObjectsOptionProvider : IOptionProvider<IKBObject>
    {
        private readonly Guid[] types;
        private readonly Func<IKBObject, bool> filter;

        public KBObjectsOptionProvider(Guid[] types, Func<IKBObject, bool> filter)
        {
            this.types = types;
            this.filter = filter;
        }

        public IEnumerable<IKBObject> GetOptions()
        {
            KBModel model = UIServices.KB.CurrentModel;
            if (model == null)
                return Enumerable.Empty<IKBObject>();
            return model.Objects.Where(o => types.Contains(o.Type) && filter(o)).Cast<IKBObject>().ToList();
        }
    }
}

namespace Artech.Common.Controls.Editors.CodeEditor { internal static class NamespacePlaceholder { } }
namespace Artech.Editors.Common { internal static class NamespacePlaceholder { } }
