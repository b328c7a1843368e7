/*
 * Column names shared by the structure editor's column setup, item editor binding and the custom
 * Test cell.
 */
namespace Evvidex.GXtest.UI.Editors.TestSuiteStructure
{
    static class EditorColumn
    {
        public const string Test = "Test";
        public const string Iterations = "Iterations";
        public const string ContinueOnError = "ContinueOnError";
        public const string RetriesOnError = "RetriesOnError";        
    }
}
