/*
 * Describes what a test-explorer tree node stands for: the KB object's qualified name, a kind tag,
 * and whether the test-enabled property was set. The kind predicates check the tag by suffix or by
 * exact match. GetTestType and GetKBObjectType turn the tag into the test-type enum and a KB type
 * name. NodeSorter and TreeViewUtils compare these tags with their own constants, so both sets
 * must keep equal values.
 */
using System;
using Evvidex.GXtest.Common.Misc;
using Artech.Architecture.Common.Objects;
using Evvidex.GXtest.BL.Package;

namespace Evvidex.GXtest.UI.Utils
{
	class TestTreeNodeInfo
	{
		internal const string ModuleTag = "module";
		internal const string FolderTag = "folder";
		internal const string KBObjectTag = "object";
		internal const string ProcedureTag = "procedureobject";
		internal const string DataProviderTag = "dataproviderobject";
		internal const string TransactionTag = "transactionobject";
		internal const string UnitTestTag = "unitTest";
		internal const string UITestWebTag = "uiWebTest";
		internal const string UITestSDTag = "uiSDTest";
		internal const string TestSuiteTag = "testSuite";

		public string KBObjectQName { get; set; }
		public string ObjectTag { get; set; }
		
		public bool IsEnabled { get; set; }

		/// <summary>
		/// True for unitTest, uiWebTest and uiSDTest, which end in "Test"; testSuite does not.
		/// </summary>
		public bool IsTestNode
		{
			get
			{
				return this.ObjectTag.EndsWith("Test");
			}
		}

		public bool IsSuiteNode
		{
			get { return this.ObjectTag.Equals(TestSuiteTag); }
		}

		public bool IsFolderNode
		{
			get { return !string.IsNullOrEmpty(this.ObjectTag) && this.ObjectTag.EndsWith(FolderTag);}
		}

		/// <summary>
		/// Suffix matching makes procedureobject, dataproviderobject and transactionobject count as
		/// containers too, because each ends with "object".
		/// </summary>
		public bool IsContainerNode
		{
			get { return !string.IsNullOrEmpty(this.ObjectTag) && (this.ObjectTag.EndsWith(FolderTag) || this.ObjectTag.EndsWith(ModuleTag) || this.ObjectTag.EndsWith(KBObjectTag));}
		}

		public bool IsModuleOrFolderContainerNode
		{
			get 
			{ 
				return !string.IsNullOrEmpty(this.ObjectTag) && (this.ObjectTag.EndsWith(FolderTag) || this.ObjectTag.EndsWith(ModuleTag)); 
			}
		}

		public bool IsUnitTest
		{
			get { return this.ObjectTag.Equals(UnitTestTag); }
		}

		public bool IsWebUITest
		{
			get { return this.ObjectTag.Equals(UITestWebTag); }
		}

		public bool IsSDUITest
		{
			get { return this.ObjectTag.Equals(UITestSDTag); }
		}

		public TestTreeNodeInfo(KBObject kBObject, string tag)
		{
			this.KBObjectQName = kBObject.QualifiedNameString;
			this.ObjectTag = tag;
            // Read once at construction; later changes to the object's property do not update this
            // value.
            this.IsEnabled = kBObject.GetPropertyValue<bool>(TestObjectsHelper.TestEnabledProperty);
			
		}

		public Evvidex.GXtest.Common.Misc.Enums.TestType GetTestType()
		{
			switch (this.ObjectTag)
			{
				case UnitTestTag:
					return Evvidex.GXtest.Common.Misc.Enums.TestType.Unit;

				case UITestWebTag:
					return Evvidex.GXtest.Common.Misc.Enums.TestType.Web;

				case UITestSDTag:
					return Evvidex.GXtest.Common.Misc.Enums.TestType.SD;

				default:
					return Evvidex.GXtest.Common.Misc.Enums.TestType.Unsupported;
			}
		}

		public string GetKBObjectType()
		{
			switch (this.ObjectTag)
			{
				case ModuleTag:
					return "Module";

				case FolderTag:
					return "Folder";

				case KBObjectTag:
					// A plain object tag has no type name, the same as an unknown tag.
					return String.Empty;
				// All three test kinds are stored as procedures.
				case UnitTestTag:
				case UITestSDTag:
                case UITestWebTag:
					return "Procedure";

				case ProcedureTag:
					return "Procedure";

				case DataProviderTag:
					return "DataProvider";

				case TransactionTag:
					return "Transaction";

				case TestSuiteTag:
					return "TestSuite";

				default:
					return String.Empty;
			}
		}
	}
}
