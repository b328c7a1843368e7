// Stand-in for the IDE UI services of the GeneXus SDK (Artech.Architecture.UI.Framework.Services): a plain host that shows windows in forms and runs commands.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Architecture.Common.Services.TeamDevData.Client;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.ModelExplorer.Nodes;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Common.Framework.Commands;

namespace Artech.Architecture.UI.Framework.Services
{
    /// <summary>
    /// The IDE's UI services. Windows live on one UI thread (Environment); tool windows and documents show in forms;
    /// commands go to the command targets of the UI packages (AbstractPackageUI.Loaded).
    /// </summary>
    public static class UIServices
    {
        public static KBService KB { get; } = new KBService();
        public static bool IsKBAvailable => KB != null;
        public static UIEnvironment Environment { get; } = new UIEnvironment();
        public static bool IsEnvironmentAvailable => Environment != null;
        public static TeamDevUIClient TeamDevClient { get; } = new TeamDevUIClient();
        public static bool IsTeamDevClientAvailable => TeamDevClient != null;
        public static MenuService Menu { get; } = new MenuService();
        public static CommandService Commands { get; } = new CommandService();
        public static ToolWindowsService ToolWindows { get; } = new ToolWindowsService();
        public static DocumentManagerService DocumentManager { get; } = new DocumentManagerService();
        public static ModelTreeService ModelTree { get; } = new ModelTreeService();
        public static TasksService Tasks { get; } = new TasksService();
        public static ObjectsService Objects { get; } = new ObjectsService();
        public static DragAndDropService DragAndDrop { get; } = new DragAndDropService();
    }

    /// <summary>The KB open in the IDE (KnowledgeBase.Current) and its design model.</summary>
    public class KBService
    {
        public KnowledgeBase CurrentKB => KnowledgeBase.Current;
        public KBModel CurrentModel => CurrentKB?.DesignModel;
    }

    /// <summary>The GeneXus Server client of the IDE: loads the server and user the data's KB is linked to (the stand-in stores no passwords).</summary>
    public class TeamDevUIClient
    {
        public void LoadCredentials(TeamDevelopmentData data)
        {
            KnowledgeBase kb = data?.Model?.KB;
            if (kb == null)
                return;
            data.Url = kb.Properties.GetPropertyValueString(KnowledgeBase.ServerUrlProperty) ?? string.Empty;
            data.User = kb.Properties.GetPropertyValueString(KnowledgeBase.ServerUserProperty) ?? string.Empty;
        }
    }

    /// <summary>An open document: the object and the window that shows it.</summary>
    public interface IDocument
    {
        KBObject Object { get; }
    }

    /// <summary>
    /// The IDE's UI thread: it is started on first use and runs a message loop; InvokeRequired is true on any other thread,
    /// and Invoke/BeginInvoke run the work there.
    /// </summary>
    public class UIEnvironment
    {
        private readonly object gate = new object();
        private Thread uiThread;
        private Control marshal;

        public Thread UIThread
        {
            get
            {
                EnsureStarted();
                return uiThread;
            }
        }

        public bool InvokeRequired => Thread.CurrentThread != UIThread;

        public IDocument ActiveDocument => UIServices.DocumentManager.ActiveDocument;

        public void Invoke(Action action)
        {
            if (InvokeRequired)
                marshal.Invoke(action);
            else
                action();
        }

        public T Invoke<T>(Func<T> func)
        {
            return InvokeRequired ? (T)marshal.Invoke(func) : func();
        }

        public void BeginInvoke(Action action)
        {
            EnsureStarted();
            marshal.BeginInvoke(action);
        }

        public void BeginInvoke<T>(Action<T> action, T arg)
        {
            EnsureStarted();
            marshal.BeginInvoke(action, arg);
        }

        public void BeginInvoke<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            EnsureStarted();
            marshal.BeginInvoke(action, arg1, arg2);
        }

        /// <summary>Waits until the UI thread has run what was posted to it so far.</summary>
        public void DoEvents()
        {
            if (InvokeRequired)
                Invoke(() => Application.DoEvents());
            else
                Application.DoEvents();
        }

        private void EnsureStarted()
        {
            lock (gate)
            {
                if (uiThread != null)
                    return;
                using (ManualResetEventSlim ready = new ManualResetEventSlim())
                {
                    Thread thread = new Thread(() =>
                    {
                        Control control = new Control();
                        control.CreateControl();
                        IntPtr handle = control.Handle;
                        marshal = control;
                        ready.Set();
                        Application.Run();
                    });
                    thread.IsBackground = true;
                    thread.Name = "IDE UI thread";
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    ready.Wait();
                    uiThread = thread;
                }
            }
        }
    }

    /// <summary>The menus and toolbars: items by package and name (the combo boxes the package fills).</summary>
    public class MenuService
    {
        private readonly Dictionary<CommandKey, object> items = new Dictionary<CommandKey, object>();

        /// <summary>The package's menu item of that name; a combo box that runs the command of the same name.</summary>
        public object GetMenuItem(Guid package, string name)
        {
            CommandKey key = new CommandKey(package, name);
            lock (items)
            {
                if (!items.TryGetValue(key, out object item))
                    items[key] = item = new ComboList(key);
                return item;
            }
        }
    }

    /// <summary>Runs a command as the IDE does from a menu: on the UI thread, through the command targets of the UI packages.</summary>
    public class CommandService
    {
        private static IEnumerable<ICommandTarget> Targets => AbstractPackageUI.Loaded.SelectMany(p => p.CommandTargets);

        /// <summary>The state the menu shows for the command on this selection (context); null when no target answers.</summary>
        public CommandState? QueryState(CommandKey key, object context = null, params object[] parameters)
        {
            return UIServices.Environment.Invoke(() =>
            {
                CommandData data = new CommandData(context, parameters);
                foreach (ICommandTarget target in Targets)
                {
                    CommandStatus status = new CommandStatus();
                    if (target.QueryState(key, data, ref status))
                        return (CommandState?)status.State;
                }
                return null;
            });
        }

        /// <summary>Runs the command on this selection (context); false when no target ran it.</summary>
        public bool Exec(CommandKey key, object context = null, params object[] parameters)
        {
            return UIServices.Environment.Invoke(() =>
            {
                CommandData data = new CommandData(context, parameters);
                foreach (ICommandTarget target in Targets)
                {
                    if (target is CommandDelegator delegator && !delegator.Handles(key))
                        continue;
                    try
                    {
                        return target.Exec(key, data);
                    }
                    catch (Exception e)
                    {
                        CommonServices.Output.AddErrorLine("General", $"Command {key} failed: {e.Message}");
                        return false;
                    }
                }
                return false;
            });
        }
    }

    /// <summary>The tool windows: each shows in its own form, created by the package that serves its id.</summary>
    public class ToolWindowsService
    {
        private readonly Dictionary<Guid, IToolWindow> windows = new Dictionary<Guid, IToolWindow>();
        private readonly Dictionary<Guid, Form> forms = new Dictionary<Guid, Form>();

        /// <summary>The tool windows open now.</summary>
        public IEnumerable<IToolWindow> ToolWindows => UIServices.Environment.Invoke(() => forms.Keys.Select(id => windows[id]).ToList());

        /// <summary>Shows the tool window (creating it through its package the first time) and gives it the focus.</summary>
        public void FocusToolWindow(Guid id)
        {
            UIServices.Environment.Invoke(() =>
            {
                if (!windows.TryGetValue(id, out IToolWindow window))
                {
                    window = AbstractPackageUI.Loaded.Select(p => p.CreateToolWindow(id)).FirstOrDefault(w => w != null);
                    if (window == null)
                        throw new InvalidOperationException($"No package serves the tool window {id}.");
                    windows[id] = window;
                }
                Show(window).Activate();
                window.Control.Focus();
            });
        }

        /// <summary>Shows a window a package made itself (viewers) as a document-like tool window.</summary>
        public void AddMdiToolWindow(IToolWindow window)
        {
            UIServices.Environment.Invoke(() =>
            {
                windows[window.Id] = window;
                Show(window);
            });
        }

        public void CloseToolWindow(Guid id)
        {
            UIServices.Environment.Invoke(() =>
            {
                if (forms.TryGetValue(id, out Form form))
                {
                    forms.Remove(id);
                    if (windows.TryGetValue(id, out IToolWindow window))
                    {
                        (window as Artech.FrameworkDE.AbstractToolWindow)?.OnClose();
                        form.Controls.Remove(window.Control);
                    }
                    form.Close();
                }
            });
        }

        /// <summary>The form that shows the tool window, or null when it is not open.</summary>
        public Form GetForm(Guid id) => UIServices.Environment.Invoke(() => forms.TryGetValue(id, out Form form) ? form : null);

        private Form Show(IToolWindow window)
        {
            if (!forms.TryGetValue(window.Id, out Form form) || form.IsDisposed)
            {
                form = new Form
                {
                    Text = (window as Artech.FrameworkDE.AbstractToolWindow)?.ToolName ?? window.Control.Text,
                    Size = new Size(900, 560),
                    StartPosition = FormStartPosition.Manual,
                    Location = new Point(0, 0),
                    ShowInTaskbar = false
                };
                if ((window as Artech.FrameworkDE.AbstractToolWindow)?.Icon is Icon icon)
                    form.Icon = icon;
                window.Control.Dock = DockStyle.Fill;
                form.Controls.Add(window.Control);
                Guid id = window.Id;
                form.FormClosing += (s, e) =>
                {
                    if (forms.TryGetValue(id, out Form f) && f == form)
                    {
                        e.Cancel = true;
                        CloseToolWindow(id);
                    }
                };
                forms[window.Id] = form;
            }
            form.Show();
            return form;
        }
    }

    /// <summary>The documents: each object opens in a form that shows its parts, in the editor a package registered or as text.</summary>
    public class DocumentManagerService
    {
        private readonly List<Document> documents = new List<Document>();

        public IDocument ActiveDocument { get; private set; }

        public bool IsOpenable(Artech.Architecture.Common.Descriptors.KBObjectDescriptor descriptor) => descriptor != null;

        public bool IsOpenDocument(KBObject obj) => Find(obj) != null;

        public IDocument OpenDocument(KBObject obj, OpenDocumentOptions options)
        {
            return UIServices.Environment.Invoke(() =>
            {
                Document document = Find(obj);
                if (document == null)
                {
                    document = new Document(obj);
                    documents.Add(document);
                }
                document.Show(options);
                ActiveDocument = document;
                return (IDocument)document;
            });
        }

        /// <summary>Writes the document's editors into the object's parts and saves the object.</summary>
        public bool Save(bool askUser, KBObject obj)
        {
            return UIServices.Environment.Invoke(() =>
            {
                Document document = Find(obj);
                document?.SaveEditors();
                obj.Save();
                return true;
            });
        }

        public bool SaveAll(bool askUser)
        {
            return UIServices.Environment.Invoke(() =>
            {
                foreach (Document document in documents.Where(d => d.Object.Dirty || d.HasEditors).ToList())
                {
                    document.SaveEditors();
                    document.Object.Save();
                }
                return true;
            });
        }

        public void CloseDocument(KBObject obj) => CloseDocument(obj, false);

        public void CloseDocument(KBObject obj, bool force)
        {
            UIServices.Environment.Invoke(() =>
            {
                Document document = Find(obj);
                if (document == null)
                    return;
                documents.Remove(document);
                if (ActiveDocument == document)
                    ActiveDocument = documents.LastOrDefault();
                document.Close();
            });
        }

        /// <summary>The document's form (for a look at it), or null.</summary>
        public Form GetForm(KBObject obj) => UIServices.Environment.Invoke(() => Find(obj)?.Window);

        /// <summary>The document's editor of that part, or null.</summary>
        public IPartEditor GetEditor(KBObject obj, Guid partType) => UIServices.Environment.Invoke(() => Find(obj)?.GetEditor(partType));

        private Document Find(KBObject obj) => documents.FirstOrDefault(d => d.Object == obj);

        private sealed class Document : IDocument
        {
            private readonly Dictionary<Guid, IPartEditor> editors = new Dictionary<Guid, IPartEditor>();
            private TextBox sourceBox;

            public Document(KBObject obj)
            {
                Object = obj;
            }

            public KBObject Object { get; }
            public Form Window { get; private set; }
            public bool HasEditors => editors.Count > 0;
            public OpenDocumentOptions Options { get; private set; }

            public IPartEditor GetEditor(Guid partType) => editors.TryGetValue(partType, out IPartEditor editor) ? editor : null;

            public void Show(OpenDocumentOptions options)
            {
                Options = options;
                if (Window == null || Window.IsDisposed)
                {
                    Window = new Form { Text = Object.GetFullName(), Size = new Size(800, 500), StartPosition = FormStartPosition.Manual, Location = new Point(40, 40), ShowInTaskbar = false };
                    TabControl tabs = new TabControl { Dock = DockStyle.Fill };
                    foreach (KBObjectPart part in Object.Parts)
                    {
                        Type editorType = AbstractPackageUI.Loaded.Select(p => p.Editors.TryGetValue(part.Type, out Type t) ? t : null).FirstOrDefault(t => t != null);
                        Control content;
                        if (editorType != null)
                        {
                            IPartEditor editor = (IPartEditor)Activator.CreateInstance(editorType);
                            editor.Open(part);
                            editors[part.Type] = editor;
                            content = (Control)editor;
                        }
                        else
                        {
                            string source = (part as Artech.Genexus.Common.Parts.SourcePart)?.Source;
                            if (source == null)
                                continue;
                            TextBox box = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Text = source.Replace("\r\n", "\n").Replace("\n", "\r\n"), Font = new Font(FontFamily.GenericMonospace, 9f) };
                            if (part is Artech.Genexus.Common.Parts.ProcedurePart)
                                sourceBox = box;
                            content = box;
                        }
                        content.Dock = DockStyle.Fill;
                        TabPage page = new TabPage(part.GetType().Name.Replace("Part", string.Empty));
                        page.Controls.Add(content);
                        tabs.TabPages.Add(page);
                    }
                    Window.Controls.Add(tabs);
                    Window.FormClosed += (s, e) => UIServices.DocumentManager.CloseDocument(Object);
                }
                Window.Show();
                Window.Activate();
                if (options?.Position is Artech.Genexus.Common.Location.SourceCodePosition position && sourceBox != null)
                    SelectLine(sourceBox, position.Line);
            }

            private static void SelectLine(TextBox box, int line)
            {
                string[] lines = box.Text.Split(new[] { "\r\n" }, StringSplitOptions.None);
                if (line < 1 || line > lines.Length)
                    return;
                int start = lines.Take(line - 1).Sum(l => l.Length + 2);
                box.Select(start, lines[line - 1].Length);
            }

            public void SaveEditors()
            {
                foreach (IPartEditor editor in editors.Values)
                    editor.SaveEditor();
            }

            public void Close()
            {
                if (Window != null && !Window.IsDisposed)
                    Window.Dispose();
            }
        }
    }

    /// <summary>The KB explorer: the nodes the UI packages add under an object, loaded when the node is (re)loaded.</summary>
    public class ModelTreeService
    {
        private readonly ModelTree tree = new ModelTree();

        public ModelTree GetModelTree() => tree;
    }

    public class ModelTree
    {
        private readonly Dictionary<KBObject, List<IModelTreeNode>> nodes = new Dictionary<KBObject, List<IModelTreeNode>>();

        /// <summary>Asks the packages again for the nodes under the object.</summary>
        public void ReloadNodes(KBObject obj)
        {
            ObjectNode node = new ObjectNode(obj, true);
            List<IModelTreeNode> children = AbstractPackageUI.Loaded.SelectMany(p => p.GetModelTreeNodes(node)).ToList();
            lock (nodes)
                nodes[obj] = children;
        }

        /// <summary>The nodes under the object (loaded the first time they are asked for).</summary>
        public IEnumerable<IModelTreeNode> GetNodes(KBObject obj)
        {
            lock (nodes)
            {
                if (nodes.TryGetValue(obj, out List<IModelTreeNode> children))
                    return children.ToList();
            }
            ReloadNodes(obj);
            lock (nodes)
                return nodes[obj].ToList();
        }
    }

    /// <summary>Background tasks of the IDE: each runs on a worker thread and reports to the output.</summary>
    public class TasksService
    {
        public System.Threading.Tasks.Task<bool> Run(ITask task)
        {
            CommonServices.Output.AddLine("General", task.StartingFeedbackMessage ?? task.Title);
            return System.Threading.Tasks.Task.Run(() =>
            {
                bool ok = task.Run(new TaskFeedback());
                CommonServices.Output.AddLine("General", $"{task.Title}: {(ok ? "done" : "failed")}");
                return ok;
            });
        }

        private sealed class TaskFeedback : ITaskFeedback
        {
            public void Step(string message) => CommonServices.Output.AddLine("General", message);
        }
    }

    /// <summary>Creates objects as the "new object" dialog does: the kind, module and name chosen, saved, announced, opened.</summary>
    public class ObjectsService
    {
        private int created;

        /// <summary>The object of the kind (a derived kind gets its base kind with the kind's properties), named options.Name or the kind's default name.</summary>
        public KBObject Create(CreateObjectOptions options)
        {
            return UIServices.Environment.Invoke(() =>
            {
                KBModel model = options.Module?.Model ?? UIServices.KB.CurrentModel;
                Artech.Architecture.Common.Descriptors.KBObjectDescriptor kind = options.Type;
                KBObject obj = (KBObject)Activator.CreateInstance(kind.ObjectType, model);
                if (kind is Artech.Architecture.Common.Descriptors.KBObjectDerivedDescriptor derived)
                {
                    foreach (KeyValuePair<string, object> property in derived.Properties)
                        obj.SetPropertyValue(property.Key, property.Value);
                }
                string baseName = options.Name ?? (kind as Artech.Architecture.Common.Descriptors.KBObjectDerivedDescriptor)?.DefaultName ?? kind.Name;
                obj.Name = options.Name ?? baseName + (++created);
                if (options.Module != null)
                    obj.Parent = options.Module;
                obj.Save();
                Microsoft.Practices.CompositeUI.EventBroker.EventTopics.Fire("event://UI/AfterCreateKBObject", this, new Artech.Architecture.Common.Events.KBObjectEventArgs(obj));
                if (options.OpenAfterwards)
                    UIServices.DocumentManager.OpenDocument(obj, new OpenDocumentOptions());
                return obj;
            });
        }

        public IDocument Open(KBObject obj, OpenDocumentOptions options) => UIServices.DocumentManager.OpenDocument(obj, options);
    }

    /// <summary>Drag and drop of KB objects (e.g. from the KB explorer): the data holds the objects.</summary>
    public class DragAndDropService
    {
        public const string KBObjectsFormat = "GeneXus.KBObjects";

        public bool HasObjects(IDataObject data, Guid type)
        {
            return data != null && data.GetDataPresent(KBObjectsFormat) && ((KBObject[])data.GetData(KBObjectsFormat)).Any(o => o.Type == type);
        }

        public IEnumerable<T> GetObjects<T>(IDataObject data) where T : KBObject
        {
            if (data == null || !data.GetDataPresent(KBObjectsFormat))
                return Enumerable.Empty<T>();
            return ((KBObject[])data.GetData(KBObjectsFormat)).OfType<T>().ToList();
        }
    }
}

namespace Artech.Architecture.Common.Services
{
    /// <summary>A background task of the IDE.</summary>
    public interface ITask
    {
        bool UseSteps { get; }
        int TotalSteps { get; }
        string StartingFeedbackMessage { get; }
        string Title { get; }
        Artech.Architecture.Common.Objects.KnowledgeBase KB { get; }
        bool Run(ITaskFeedback feedback);
    }

    public interface ITaskFeedback
    {
        void Step(string message);
    }
}
