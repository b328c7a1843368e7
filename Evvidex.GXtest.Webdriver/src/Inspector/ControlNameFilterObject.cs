using Evvidex.GXtest.Common.Utils;

namespace Evvidex.GXtest.Webdriver.Inspector
{
    internal class ControlNameFilterObject
    {
        internal ControlNameFilterObject(string name, int row, string webComponent, bool table = false)
        {
            ControlName = name;
            Row = row;
            WebComponent = webComponent;
            IsTable = table;
        }

        internal string ControlName { get; set; }
        internal int Row { get; set; }
        internal string WebComponent { get; set; }
        internal bool IsTable { get; set; }

        internal string ToJSon()
        {
            return $"{{ctrl_gxid: \"{ControlName}\"{(Row > 0 ? $", row: {Row}" : string.Empty)}{(WebComponent != null ? ", gxobjectWC : \"" + WebComponent + "\"" : string.Empty)}}}";
        }
    }
}
