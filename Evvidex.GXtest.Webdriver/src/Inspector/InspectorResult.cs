/*
 * Holds one element reported by the page inspector. The defaults stand for fields that were not
 * reported. A Rows value of -1 means no row count was given, so the table check in FindBestResult
 * skips that element.
 */
namespace Evvidex.GXtest.Webdriver.Inspector
{
    internal class InspectorResult
    {
        internal bool InMasterPage { get; set; } = false;
        internal bool IsComponent { get; set; } = false;
        internal string Id { get; set; } = string.Empty;
        internal string WebComponent { get; set; } = string.Empty;
        internal string Value { get; set; } = string.Empty;
        internal string Text { get; set; } = string.Empty;
        internal int Rows { get; set; } = -1;
        internal bool Enabled { get; set; } = true;
        internal string ValidationText { get; set; } = string.Empty;
    }
}
