/*
 * Builds JavaScript snippets that query the page's gx.inspector API for elements, grids and
 * displayed messages. The finder scripts embed the filter that ControlNameFilterObject.ToJSon
 * serialises. ParseResults and GetMessages turn a script's returned collection into
 * InspectorResult objects or strings. FindBestResult narrows a parsed candidate list to one
 * element.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using Evvidex.GXtest.Common.Utils;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
#pragma warning disable IDE0079
#pragma warning disable CS8070

namespace Evvidex.GXtest.Webdriver.Inspector
{
    internal static class ControlNameHelper
    {
        internal static string DisplayedMessagesScript =>
            "return gx.inspector.messages();";

        internal static string GetTableFinderScript(ControlNameFilterObject filter)
        {
            return $"return gx.inspector.grids({filter.ToJSon()});";
        }

        internal static string GetFinderScript(ControlNameFilterObject filter)
        {
            return $"return gx.inspector.elements({filter.ToJSon()});";
        }

        /// <summary>
        /// Returns null for null or empty input. Returns a single candidate as it is, even one
        /// without an Id. With several candidates, it drops those without an Id and then keeps
        /// those whose web component matches the filter. It stops early whenever exactly one
        /// candidate is left.
        /// </summary>
        internal static InspectorResult? FindBestResult(List<InspectorResult>? candidates, ControlNameFilterObject filter)
        {
            if (candidates == null || candidates.Count == 0) return null;
            InspectorResult? bestCandidate = null;

            if (candidates!.Count > 1)
            {
                List<string> ids = new List<string>(candidates.Select(c => c.Id));
                Logger.GetLogger().LogDebug($"{candidates.Count} elements matched the selection criteria: {Utils.ToString(ids, ",", string.Empty)}");
            }
            else
            {
                return candidates[0];
            }
            //filter out candidates without Id
            candidates = candidates.FindAll(c => !string.IsNullOrEmpty(c.Id));
            if (candidates.Count == 1)
            {
                return candidates[0];
            }
            //filter out by web component
            if (!string.IsNullOrEmpty(filter.WebComponent))
            {
                // The comparison ignores letter case. If nothing matches, the list becomes empty
                // and the method returns null.
                candidates = candidates.FindAll(c => filter.WebComponent.ToLower() == c.WebComponent.ToLower()); ;
                if (candidates.Count == 1)
                {
                    return candidates[0];
                }
            }
            //filter out by container or objectC
            foreach (InspectorResult candidate in candidates)
            {
                // With a table filter, the first candidate that reports a row count wins at once.
                if (filter.IsTable && candidate.Rows >= 0)
                {
                    bestCandidate = candidate;
                    break;
                }
                // The last candidate whose Id is not "object…", "…container" or "…trigger" wins.
                // For example, the Ids objectA, Button1 and Button1Container give Button1.
                if (!candidate.Id.ToLower().StartsWith("object")
                    && !candidate.Id.ToLower().EndsWith("container")
                    && !candidate.Id.ToLower().EndsWith("trigger"))
                {
                    bestCandidate = candidate;
                    continue;
                }
                // If every candidate has one of those excluded forms, the first one in the list is
                // returned.
                bestCandidate ??= candidate;
            }
            if (candidates?.Count > 1)
            {
                Logger.GetLogger().LogDebug("Best match: " + bestCandidate?.Id);
            }
            return bestCandidate;
        }

        /// <summary>
        /// "id" and "inMasterPage" are required. A missing key throws KeyNotFoundException and a
        /// wrong type throws InvalidCastException. Optional keys that are absent keep the
        /// InspectorResult defaults, so Rows stays -1. Convert is used for numbers and flags so
        /// that numeric types the driver returns, such as long, are accepted.
        /// </summary>
        private static InspectorResult ConvertResult(Dictionary<string, object> input)
        {
            InspectorResult result = new()
            {
                Id = ((string)input["id"]),
                InMasterPage = ((bool)input["inMasterPage"])
            };
            if (input.ContainsKey("cmpctrl_gxid"))
            {
                result.WebComponent = (string)input["cmpctrl_gxid"];
            }
            if (input.ContainsKey("value"))
            {
                result.Value = (string)input["value"];
            }
            if (input.ContainsKey("text"))
            {
                result.Text = (string)input["text"];
            }
            if (input.ContainsKey("rows"))
            {
                result.Rows = Convert.ToInt32(input["rows"]);
            }
            if (input.ContainsKey("isEnabled"))
            {
                result.Enabled = Convert.ToBoolean(input["isEnabled"]);
            }
            if (input.ContainsKey("isComponent"))
            {
                result.IsComponent = Convert.ToBoolean(input["isComponent"]);
            }
            if (input.ContainsKey("validationText"))
            {
                result.ValidationText = (string)input["validationText"];
            }
            return result;
        }

        /// <summary>
        /// Null input gives an empty list and null items are skipped. A result that is not a
        /// read-only collection makes the cast throw.
        /// </summary>
        internal static List<InspectorResult> ParseResults(dynamic? functionResult)
        {
            List<InspectorResult> results = new();
            if (functionResult != null)
            {
                foreach (Dictionary<string, object>? item in (ReadOnlyCollection<dynamic>)functionResult!)
                {
                    if (item != null)
                    {
                        results.Add(ConvertResult(item));
                    }
                }
            }
            return results;
        }
        /// <summary>
        /// Each returned item is added as it is. Null input gives an empty list.
        /// </summary>
        internal static List<string> GetMessages(dynamic? scriptResult)
        {
            List<string> msgs = new();
            if (scriptResult != null)
            {
                foreach(dynamic? item in (ReadOnlyCollection<dynamic>?) scriptResult)
                {
                    msgs.Add(item!);
                }
            }
            return msgs;
        }

    }
}
