/*
 * Static helpers for the driver. They turn command results into display strings, join string
 * lists, decide whether a command's evidence is saved under a save mode, detect grid kinds from
 * their attributes and map a locator name to a SearchBy value.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Utils;
using OpenQA.Selenium;
using System.Collections.Generic;
using System.Text;

namespace Evvidex.GXtest.Webdriver
{
    internal static class Utils
    {
        internal static string ResultToString(object result)
        {
            if (result == null)
            {
                // A null result becomes an empty string rather than the text "null".
                return string.Empty;
            }
            switch(result)
            {
                case bool boolResult:
                    // bool.ToString gives "True", and lowering it gives "true".
                    return boolResult.ToString().ToLower();
                case string stringResult:
                    return "'" + stringResult + "'";
                case List<string> collectionResult:
                    // For example, a list holding a and b becomes ["a","b"].
                    return ToJson(collectionResult);
                case ImageUtils.ReturnVals returnValsResult:
                    // Image comparison results are reduced to their similarity value alone.
                    return returnValsResult.Similarity.ToString();
                default:
                    return result.ToString();
            }
        }

        private static string ToJson(List<string> collection)
        {
            if (collection == null || collection.Count == 0) return "[]";
            string trail = "[";
            foreach (string item in collection)
            {
                trail += $"\"{item}\",";
            }
            // Drops the trailing comma the loop leaves behind before closing the bracket.
            return trail.Substring(0, trail.Length - 1) + "]";
        }

        internal static string ToString(List<string> list, string separator, string surrounderString)
        {
            var builder = new StringBuilder();
            if (separator == null) separator = string.Empty;
            if (surrounderString == null) surrounderString = string.Empty;
            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    builder.Append($"{surrounderString}{item}{surrounderString}{separator}");
                }
                // Removes the separator appended after the last item. For example, x and y with
                // separator ", " and surrounder "'" give 'x', 'y'.
                builder.Remove(builder.Length - separator.Length, separator.Length);
            }
            return builder.ToString();
        }

        internal static bool EvidenceMustBeSaved(CommandsSaveMode mode, CommandType commandType, ResultType result)
        {
            // Each save mode has one clause, and only the clause whose mode matches can be true.
            // For example, a Verify command that passed returns false under Save_Only_Failures but
            // true under OnVerifyAndError.
            return (
                (mode == CommandsSaveMode.Save_All) ||
                (mode == CommandsSaveMode.Save_Assertions && (commandType == CommandType.Verify || result == ResultType.Assertion)) ||
                (mode == CommandsSaveMode.Save_Assertions_And_Retryables && (commandType == CommandType.Assert || commandType == CommandType.Verify || result == ResultType.Assertion)) ||
                (mode == CommandsSaveMode.Save_Only_Failures && (result == ResultType.Failed || result == ResultType.Error)) ||
                (mode == CommandsSaveMode.OnWarning && result != ResultType.Passed) ||
                (mode == CommandsSaveMode.OnVerifyAndError && (commandType == CommandType.Verify || result == ResultType.Failed || result == ResultType.Error))
            );
        }

        internal static bool IsSmartTable(IWebElement grid)
        {
            // The grid counts as a smart table whenever the attribute is present, whatever its
            // value, even an empty one.
            return grid.GetAttribute("data-gx-smarttable") != null;
        }

        internal static bool IsCanvasTable(IWebElement grid)
        {
            return grid.GetAttribute("data-gx-canvas") != null;
        }

        internal static SearchOptions.SearchBy Convert(string by)
        {
            // Null and unrecognised names fall back to Any. Matching is case-insensitive because
            // of ToLower, so "XPath" and "xpath" both map to XPath.
            if (by == null) return SearchOptions.SearchBy.Any;
            switch (by.ToLower())
            {
                case "id":
                    return SearchOptions.SearchBy.Id;
                case "name":
                    return SearchOptions.SearchBy.Name;
                case "css":
                    return SearchOptions.SearchBy.CSS;
                case "xpath":
                    return SearchOptions.SearchBy.XPath;
                case "linktext":
                    return SearchOptions.SearchBy.LinkText;
                case "control":
                    return SearchOptions.SearchBy.Control;
                default:
                    return SearchOptions.SearchBy.Any;
            }
        }
    }
}
