/*
 * Holds the settings for one test run (a browser, a base URL and two lists of test names) and
 * turns them into JSON text by string concatenation. The result has a "UI" object with "Settings"
 * and optional "Tests", plus an optional top-level "Unit" object. Equals and GetHashCode both
 * compare the lists through their ListUtils.ToString joins, so two instances that compare equal
 * also hash alike.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using System;
using System.Collections.Generic;

namespace Evvidex.GXtest.Common.Utils
{
    public class RunnerExecData
    {
        public Browser Browser { get; set; }
        public string BaseURL { get; set; }
        public List<string> UnitTests { get; set; }
        public List<string> UITests { get; set; }
        public override string ToString()
        {
            string browser = _getStringFromBrowser(Browser);
            // Each test section is written only when its list is non-null and has at least one
            // entry, so an empty list and a null list produce the same JSON.
            string unitJson = UnitTests != null && UnitTests.Count > 0 ? ",\"Unit\":{\"Tests\":[" + ListUtils.ToString(UnitTests, "\"") + "]}" : "";
            string testsJson = UITests != null && UITests.Count > 0 ? ",\"Tests\":[" + ListUtils.ToString(UITests, "\"") + "]" : "";

            return "{\"UI\":{\"Settings\":{\"BaseURL\":\"" + BaseURL + "\"," +
                    "\"Browser\":\"" + browser + "\"}" + testsJson + "}" + unitJson + "}";
        }

        public override bool Equals(object obj)
        {
            try
            {
                // Comparing exact runtime types means an instance of a subclass never equals a
                // base instance.
                if ((obj == null) || !GetType().Equals(obj.GetType())) return false;
                RunnerExecData comp = (RunnerExecData)obj;
                // Lists are compared by their joined text, so order matters. If comp.UITests is
                // null while this one is not, reading Count throws, and the catch below turns that
                // into false.
                return (UITests == null ? comp.UITests == null : UITests.Count == comp.UITests.Count)
                        && ListUtils.ToString(comp.UITests, "") == ListUtils.ToString(UITests, "")
                        && ListUtils.ToString(comp.UnitTests, "") == ListUtils.ToString(UnitTests, "")
                        && Browser.Equals(comp.Browser) && BaseURL == comp.BaseURL;
            }
            catch { return false; }
        }
        private string _getStringFromBrowser(Browser browser)
        {
            switch (browser)
            {
                case Browser.Chrome:
                    return "Chrome";
                case Browser.Edge:
                    return "Edge";
                case Browser.Firefox:
                    return "Firefox";
                case Browser.IE:
                    return "IE";
                // Any Browser value without its own case is written as "Chrome".
                default:
                    return "Chrome";
            }
        }
        public override int GetHashCode()
        {
            var hashCode = 857749156;
            hashCode = hashCode * -1521134295 + Browser.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(BaseURL);
            // A null list hashes like an empty joined string. The multiplications run unchecked by
            // default, so overflow wraps around instead of throwing.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(UnitTests == null ? "" : ListUtils.ToString(UnitTests, ""));
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(UITests == null ? "" : ListUtils.ToString(UITests, ""));
            return hashCode;
        }
    }
}
