/*
 * Holds the static command keys for the GXtest package. Each key pairs GXtestPackage.Guid with a
 * fixed command name and is created once as a get-only property. Several command names differ from
 * their property names. For example, TestExplorerCommand uses "TestsExplorer" and TestOptionsCombo
 * uses "TestsBuildType", so anything matching by name must use the string, not the property.
 */
using Artech.Common.Framework.Commands;

namespace Evvidex.GXtest.UI.Package
{
	public class CommandKeys
	{
		/// <summary>
		/// Command identifier for RunAllTests command.
		/// </summary>
		public static CommandKey RunAllTestsCommand { get; } = new CommandKey(GXtestPackage.Guid, "RunAllTests");
		/// <summary>
		/// Shares the package Guid with every other key here, so only the name string tells the
		/// keys apart.
		/// </summary>
		public static CommandKey RunAllUnitTestsCommand { get; } = new CommandKey(GXtestPackage.Guid, "RunAllUnitTests");
		public static CommandKey RebuildAllTestsCommand { get; } = new CommandKey(GXtestPackage.Guid, "RebuildAllTests");

		/// <summary>
		/// Command identifier for Tests Explorer Command.
		/// </summary>
		public static CommandKey TestExplorerCommand { get; } = new CommandKey(GXtestPackage.Guid, "TestsExplorer");
		public static CommandKey TestResultsCommand { get; } = new CommandKey(GXtestPackage.Guid, "TestsResults");
		public static CommandKey TestsCoverageCommand { get; } = new CommandKey(GXtestPackage.Guid, "TestsCoverage");
		/// <summary>
		/// The name string drops the "Object" suffix that the property carries.
		/// </summary>
		public static CommandKey CreateUnitTestObject { get; } = new CommandKey(GXtestPackage.Guid, "CreateUnitTest");
		public static CommandKey CreateRestTestObject { get; } = new CommandKey(GXtestPackage.Guid, "CreateRestTest");
		public static CommandKey CreateWebUITestObject { get; } = new CommandKey(GXtestPackage.Guid, "CreateWebUITest");	
		public static CommandKey CreateMockObject { get; } = new CommandKey(GXtestPackage.Guid, "CreateMock");	
		public static CommandKey RunTests { get; } = new CommandKey(GXtestPackage.Guid, "RunTests");
		/// <summary>
		/// The key name is "RecordMocking", not the property name.
		/// </summary>
		public static CommandKey RecordMockingData { get; } = new CommandKey(GXtestPackage.Guid, "RecordMocking");
		public static CommandKey RecordTest { get; } = new CommandKey(GXtestPackage.Guid, "RecordTest");
		public static CommandKey StopTestsExecution { get; } = new CommandKey(GXtestPackage.Guid, "StopTestsExecution");
		/// <summary>
		/// Despite the property name, the command name is "TestsBuildType".
		/// </summary>
		public static CommandKey TestOptionsCombo { get; } = new CommandKey(GXtestPackage.Guid, "TestsBuildType");
		public static CommandKey RunSuites { get; } = new CommandKey(GXtestPackage.Guid, "RunSuites");
		public static CommandKey RunObjectTests { get; } = new CommandKey(GXtestPackage.Guid, "RunObjectTests");
		public static CommandKey RunCurrentTest { get; } = new CommandKey(GXtestPackage.Guid, "RunCurrentTest");
	}
}
