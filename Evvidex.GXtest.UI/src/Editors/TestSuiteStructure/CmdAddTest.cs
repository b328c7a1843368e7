using Artech.Common.Controls.Editors;
using Artech.Common.Controls.Editors.Commands;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.BL.GXObjects;
using System.Collections.Generic;

namespace Evvidex.GXtest.UI.Editors.TestSuiteStructure
{

    /// <summary>
    /// Command used to add one test step to the test suite structure
    /// </summary>
    class CmdAddTest : StructCommand
    {
        /// <summary>
        /// The position in which to insert the new step
        /// </summary>
        private StructPosition position;
        /// <summary>
        /// The test to add as a step
        /// </summary>
        private Procedure test;
        /// <summary>
        /// The new item for the Structure
        /// </summary>
        private Items.SuiteStepItem item;


        public CmdAddTest(StructPosition position, Procedure test) : base(string.Empty)
        {
            this.position = position;
            this.test = test;
        }

        /// <summary>
        /// Creates the new item if needed and inserts it in the editor
        /// </summary>
        /// <param name="editor">the structure editor</param>
        /// <returns>True if successful</returns>
        override public bool Do(StructEditor editor)
        {
            // A non-TestSuiteStructureEditor editor leaves LEditor null, and the dereferences
            // below then throw.
            TestSuiteStructureEditor LEditor = editor as TestSuiteStructureEditor;
            // The item is built only on the first Do, so a redo after Undo reinserts the same step
            // instead of a new one.
            if (item == null)
            {
                var tstep = new TestSuiteStep(LEditor.TestSuiteDefinition);
                tstep.Test = test;
                item = new Items.SuiteStepItem(LEditor, tstep);
            }
            
            var Insert = new CmdInsertItem(this.position, item);
            if (Insert.Do(editor))
            {
                // The editor is notified only after the insertion succeeds.
                LEditor.InternalOnAfterInsertItem(item);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Deletes the item from the Editor
        /// </summary>
        /// <param name="editor">the structure editor</param>
        /// <returns>True if undo successful</returns>
        override public bool Undo(StructEditor editor)
        {
            // Undo before any Do has nothing to delete and reports false.
            if (item != null)
            {
                var delete = new CmdDeleteItem(item);
                return delete.Do(editor);
            }
            return false;
        }
        /// <summary>
        /// Informs which items may have been affected by the execution/un-execution of the command
        /// </summary>
        /// <returns></returns>
        override public IList<StructItem> ItemsAffected()
        {
            if (item != null)
            {
                // A new list is returned on each call.
                return new List<StructItem>(new[] { item });
            }
            return new List<StructItem>();
        }

    }
}
