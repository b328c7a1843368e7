using Artech.Common.Controls.Editors;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Package;
using Artech.Genexus.Common.Objects;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Descriptors;

namespace Evvidex.GXtest.UI.Editors.TestSuiteStructure.Items
{
    /// <summary>
    /// Item that makes the TestSuiteStep
    /// </summary>
    class SuiteStepItem : StructItem
    {

        /// <summary>
        /// Item that makes the TestSuiteStep
        /// </summary>
        /// <param name="editor">The structure editor</param>
        /// <param name="data">The data for the item, in this case a TestSuiiteStep</param>
        public SuiteStepItem(TestSuiteStructureEditor editor, TestSuiteStep data = null) : base(editor, ItemKind.Step, data)

        {
            CheckTestIcon(data?.Test);
        }

        /// <summary>
        /// The Structure editor
        /// </summary>
        public new TestSuiteStructureEditor Editor { get { return base.Editor as TestSuiteStructureEditor; } }

        /// <summary>
        /// The TestSuiteStep that is bound to this item
        /// </summary>
        public TestSuiteStep SuiteStep { get { return Data as TestSuiteStep; } }

        /// <summary>
        /// The test object of the SuiteTestStep. This is used by the Item Editor
        /// </summary>
        public KBObject Test
        {
            get
            {
                return SuiteStep?.Test;
            }
            set
            {
                CheckTestIcon(value);
                 
                var step = SuiteStep;
                if (step != null)
                {
                    step.Test = value;
                }

            }
        }
        private void CheckTestIcon(KBObject value)
        {
            var type = value?.TypeDescriptor;            
            if (type!=null)
            {
                var key = GetImageKey(type);
                if (!Editor.Icons.ContainsKey(key))
                {
                    Editor.Icons.Add(key, type.Icon);
                }
            }
        }

        /// <summary>
        /// Factory method. Lets us use a custom cell for the Test column 
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        protected override StructCell CreateCell(StructColumn column)
        {
            if (column.Name == EditorColumn.Test) return new SuiteTestStepCell(this, column);
            return base.CreateCell(column);
        }

        /// <summary>
        /// The ImageKey for this item which depends on which test is in it. If no test, the image column will be empty
        /// </summary>
        /// <returns></returns>
        public override string GetImageKey()
        {
            return GetImageKey(Test?.TypeDescriptor);
        }

        private static string GetImageKey(KBObjectDescriptor desc)
        {
            return desc?.Name;
        }
    }


    /// <summary>
    /// Custom cell for test step. We display the qualified test name
    /// </summary>
    class SuiteTestStepCell : StructCell
    {
        public SuiteTestStepCell(SuiteStepItem item, StructColumn column) : base(item, column) { }
        /// <summary>
        /// The containing item as a SuiteStepItem
        /// </summary>
        public new SuiteStepItem Item { get { return base.Item as SuiteStepItem; } }
        /// <summary>
        /// The column value to display
        /// </summary>
        public override object Value
        {
            get
            {                
                return (Item.Test?.QualifiedName.ToString() ?? string.Empty);
            }
            set
            {
                string strValue = value.ToString();
                var  rootModule = Artech.Architecture.UI.Framework.Services.UIServices.KB.CurrentModel.RootModule;
               
                if (Artech.Architecture.Common.Modules.ObjectNameResolver.ResolvePossibleTypes(
                    Artech.Architecture.UI.Framework.Services.UIServices.KB.CurrentModel,
                    rootModule, TestTypes, strValue, out var resolvedValue))
                {
                    KBObject test = resolvedValue.Match;
                    if (!TestObjectsHelper.IsATest(test))
                    {
                        throw new Artech.Common.Diagnostics.GxException(string.Format(Common.Messages.IsNotATest, test.GetFullName()));
                    }
                    Item.Test = test;
                }
                else
                {
                    throw new Artech.Common.Diagnostics.GxException(string.Format(Common.Messages.TestNotFound, strValue));
                }
            }
        }

        private static readonly System.Collections.Generic.IEnumerable<System.Guid> TestTypes = new[] { Artech.Genexus.Common.ObjClass.Procedure };
    }
}
