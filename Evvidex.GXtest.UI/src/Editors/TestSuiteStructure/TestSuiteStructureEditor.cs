using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Helper;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Controls.Editors;
using Artech.Common.Controls.Editors.CodeEditor;
using Artech.Common.Controls.Editors.Commands;
using Artech.Common.Controls.Editors.ItemEditors;
using Artech.Common.Diagnostics;
using Artech.Common.Properties;
using Artech.Editors.Common;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Packages.Editors.Items;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.UI.Editors.TestSuiteStructure.Items;
using Evvidex.GXtest.Common;

namespace  Evvidex.GXtest.UI.Editors.TestSuiteStructure
{
   
    /// <summary>
    /// Custom editor container for the Test Suite structure
    /// </summary>
	public class TestSuiteStructureEditor : StructPartEditor
	{
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Default constructor
        /// </summary>
        public TestSuiteStructureEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the TestSuiteStructurePart instance of the model
        /// </summary>
        internal TestSuiteStructurePart TestSuiteDefinition
        {
            get
            {
                return (TestSuiteStructurePart)DocumentPart.GetData();
            }
        }

        internal TestSuite TestSuite
        {
            get
            {
                return TestSuiteDefinition.TestSuite;
            }
        }

        #region Overriden methods
        /// <summary>
        /// Defines the general Structure Editor settings for this editor
        /// </summary>
        /// <param name="settings">an editor settings object</param>
        protected override void DefineSettings(StructEditorSettings settings)
        {
            // Apply the base class definition
            base.DefineSettings(settings);

            // Enter will edit the Name item
            settings.EditOnEnter = true;

            // Do not enable indentation 
            settings.SupportIndent = false;

        }

        /// <summary>
        /// Decide the kind of items to insert based on the items being dragged from another system element
        /// If all dragged objects are test procedures, a Step item is inserted
        /// </summary>
        protected override StructItemKind GetDraggedDataKind(IDataObject data)
        {
            if ((UIServices.DragAndDrop.HasObjects(data, ObjClass.Procedure))
                 && ((UIServices.DragAndDrop.GetObjects<Procedure>(data)).All(TestObjectsHelper.IsATest)))
            {
                return ItemKind.Step;
            }
            return base.GetDraggedDataKind(data);
        }

        /// <summary>
        /// Drop the data on the indicated position 
        /// </summary>
        protected override bool DropData(StructItem dropOver, IDataObject data)
        {
            if (base.DropData(dropOver, data))
            {
                return true;
            }

            return InsertObjects(dropOver, UIServices.DragAndDrop.GetObjects<Procedure>(data), "Drop Tests");
        }
        /// <summary>
        /// Inserts the objects that are tests as steps of the test suite structure
        /// </summary>
        /// <param name="dropOver">the StructItem where the insertion has to take place</param>
        /// <param name="objects">the list of objects dragged into the editor</param>
        /// <param name="macroName">macro name to use as insert operation name</param>
        /// <returns></returns>
        private bool InsertObjects(StructItem dropOver, IEnumerable<Procedure> objects, string macroName)
        {
            if (dropOver == null)
            {
                dropOver = GetRootItem();
            }

            var tests = objects
               .Where(TestObjectsHelper.IsATest).ToList();

            if (tests.Count == 0)
            {
                return false;
            }

            BeginUpdateAndMacroCommand(macroName);

            try
            {
                DropTests(dropOver, tests);
                return true;
            }
            finally
            {
                EndUpdateAndMacroCommand();
            }
        }



        /// <summary>
        /// Uses the CmdAddTest command to insert the items 
        /// </summary>
        /// <param name="dropOver">the target StructItem where the items are to be inserted </param>
        /// <param name="tests">the list of tests dragged into the editor</param>
        private void DropTests(StructItem dropOver, IEnumerable<Procedure> tests)
        {
            var dropRel = dropOver;
            foreach (Procedure t in tests)
            {
                StructCommand command = new CmdAddTest(dropRel.GetInsertPositionFor(ItemKind.Step), t);
                ExecuteCommand(command);
            }
        }


        /// <summary>
        /// Define the columns that will be used in the editor. Each column has a name, an optional title string and whether
        /// it is visible or not
        /// </summary>
        /// <param name="columns">reference to a StructEditorColumns collection object</param>
        protected override void DefineColumns(StructEditorColumns columns)
        {
            // Apply the base class definition
            base.DefineColumns(columns);

            columns.Add(EditorColumn.Test, Messages.Test, true);
            columns.Add(EditorColumn.ContinueOnError, Messages.ContinueOnError, true);
        }



        /// <summary>
        /// Defines the set of images that will be used by items on this editor
        /// </summary>
        /// <param name="icons">collection of icons to add to</param>
        protected override void DefineIcons(StructEditorIcons icons)
        {
            // Apply the base class definition
            base.DefineIcons(icons);

            // Add some images
            icons.Add(ItemImage.Root, KBObjectDescriptor.Get<TestSuite>().Icon);
        }

        /// <summary>
        /// Defines an editor to use for a particular column in the structure editor. An item editor is bound to an item kind and an specific column name
        /// If not defined, the default ItemEditor is used
        /// </summary>
        /// <param name="itemEditors">collection of editors bound to items and column names</param>
        protected override void DefineItemEditors(StructEditorItemEditors itemEditors)
        {
            // Apply the base class definition
            base.DefineItemEditors(itemEditors);

            var optionProvider = new KBObjectsOptionProvider(new[] { ObjClass.Procedure }, TestObjectsHelper.IsATest);

            // Define an editor for the Step item Test column
            itemEditors.Add(ItemKind.Step, EditorColumn.Test, new AutocompleteItemEditor<IKBObject>(this, optionProvider,
            AutocompleteItemEditor.AutocompleteParentBehavior.None, AutocompleteItemEditor.AutocompletePreviousBehavior.Previous));

        }



        /// <summary>
        /// Defines editor commands that will be used by this editor
        /// </summary>
        /// <param name="commands">object that defines commands for this editor</param>
        protected override void DefineCommands(CommandDelegator commands)
        {
            // Apply the base class definition
            base.DefineCommands(commands);
        }

        /// <summary>
        /// Factory method to create the items that will populate the structure
        /// </summary>
        protected override StructItem CreateItem(StructItemKind kind)
        {
            if (kind == ItemKind.Step) return new SuiteStepItem(this, new TestSuiteStep(TestSuiteDefinition));
            return base.CreateItem(kind);
        }

        /// <summary>
        /// Initializes the items of the structure from the Model
        /// </summary>
        protected override void LoadFromPart()
        {
            VirtualItem<TestSuiteStructureEditor> root = new VirtualItem<TestSuiteStructureEditor>(this, ItemKind.Root.Id, () => { return TestSuite.Name; }, ItemKind.Step, TestSuite);

            foreach (TestSuiteStep step in this.TestSuiteDefinition.Steps)
            {
                root.Items.Add(new SuiteStepItem(this, step));
            }

            InsertItem(StructPosition.Root(), root);
        }

        /// <summary>
        /// Saves the items of the structure into the Model
        /// </summary>
        protected override void SaveToPart()
        {
            TestSuiteDefinition.Steps.Clear();

            foreach (SuiteStepItem item in GetAllItems<SuiteStepItem>(ItemKind.Step))
            {
                TestSuiteDefinition.Steps.Add(item.SuiteStep);
            }
        }
        #endregion
        #region Internal methods

        /// <summary>
        /// calls the underlying OnAfterInsert 
        /// </summary>
        /// <param name="item"></param>
        internal void InternalOnAfterInsertItem(SuiteStepItem item)
        {
          OnAfterInsertItem(new StructItemEventArgs(item));
        }
        /// <summary>
        /// Validates that the inserted item's object is a test
        /// </summary>
        /// <param name="args">event arguments</param>
        protected override void OnAfterInsertItem(StructItemEventArgs args)
        {
            base.OnAfterInsertItem(args);

            if (args.Item.Kind == ItemKind.Step)
            {
                if (args.Item is SuiteStepItem stepItem)
                {
                    KBObject test = stepItem.Test;

                    if ((test != null) && (!TestObjectsHelper.IsATest(test)))
                    {                        
                        throw new GxException(
                            string.Format(Messages.IsNotATest, test.GetFullName()));
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
