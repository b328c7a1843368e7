/*
 * Static helpers shared by the WebDriver layer, all working on strings or process ids with no
 * shared state. Driver cleanup lists processes by name and asks Windows Management Instrumentation
 * (WMI) for each one's parent, so it only runs on Windows. Other helpers turn loose text into
 * values: a command name without its arguments, a browser enum from a user-typed name, and a JSON
 * array from strings. Logging and result formatting write single prefixed lines to standard
 * output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Text;
using static Evvidex.GXtest.Webdriver.Dotnet.Utils;

namespace Evvidex.GXtest.Webdriver.Dotnet
{
    internal static class Utils
    {
        internal enum Browser
        {
            Unknown,
            IE,
            Chrome,
            Firefox,
            Edge,
            Android,
            iOS,
            Remote
        }

        /// <summary>
        /// Kills only processes with this name whose parent is the current process, so drivers
        /// started by other programs keep running; each candidate costs one WMI query.
        /// </summary>
        internal static void KillDriverProcesses(string driverName)
        {
            int thisPid = Process.GetCurrentProcess().Id;
            foreach (Process process in Process.GetProcessesByName(driverName))
            {
                int parentId = Utils.GetParentProcessId(process.Id);
                if (parentId == thisPid)
                {
                    process.Kill();
                }
            }
        }

        private static int GetParentProcessId(int processId)
        {
            // Asks WMI's Win32_Process class for the row of this id and reads its ParentProcessId.
            string query = string.Format("SELECT ParentProcessId FROM Win32_Process WHERE ProcessId = {0}", processId);
            using (var queryObj = new ManagementObjectSearcher("root\\CIMV2", query))
            {
                var first = queryObj.Get().GetEnumerator();
                first.MoveNext();
                // WMI returns ParentProcessId as a boxed uint32, so it must be unboxed as uint
                // before narrowing to int; a direct (int) unbox would throw InvalidCastException.
                return (int)(uint)first.Current.GetPropertyValue("ParentProcessId");
            }

        }
        /// <summary>
        /// Returns everything before the first '(', e.g. "Click(btn1)" gives "Click"; text without
        /// '(' is returned unchanged.
        /// </summary>
        internal static string GetCommandName(string nameAndParameters)
        {//Removing the parameters string (if any)
            if (nameAndParameters.Contains("("))
                return nameAndParameters.Split('(')[0];
            return nameAndParameters;
        }

        /// <summary>
        /// Builds a JSON array with one quoted item per line, e.g. {"a","b"} becomes "[", newline,
        /// "\"a\",", newline, "\"b\"", newline, "]"; an empty array gives "[", a newline and "]".
        /// </summary>
        internal static string ConvertStringsCollectionToJSon(string[] list)
        {
            StringBuilder jsonStr = new StringBuilder();
            jsonStr.AppendLine();
            foreach (string str in list)
            {
                jsonStr.AppendLine("\""+ str +"\",");
            }
            if (list.Length > 0)
                jsonStr.Remove(jsonStr.Length - Environment.NewLine.Length - 1, 1);
            return String.Format("[{0}]", jsonStr);
        }


        /// <summary>
        /// Null or empty input returns Unknown without logging. Other input is trimmed and
        /// lowercased before matching, so " Google Chrome " maps to Chrome. Unmatched names are
        /// logged as errors and also return Unknown.
        /// </summary>
        internal static Browser GetBrowserFromString(string browser)
        {
            if(String.IsNullOrEmpty(browser))
                return Browser.Unknown;
            switch (browser.Trim().ToLower())
            {
                case "chrome":
                case "googlechrome":
                case "google chrome":
                case "gc":
                    return Browser.Chrome;
                case "firefox":
                case "mozilla firefox":
                case "ff":
                case "mf":
                    return Browser.Firefox;
                case "ie":
                case "internetexplorer":
                case "internet explorer":
                case "explorer":
                    return Browser.IE;
                case "edge":
                case "me":
                case "microsoft edge":
                case "microsoftedge":
                    return Browser.Edge;
                case "android":
                    return Browser.Android;
                case "ios":
                    return Browser.iOS;
                case "remote":
                case "remoto":
                    return Browser.Remote;
                default:
                    Console.WriteLine("Error: Unknown target browser '" + browser + "'.");
                    return Browser.Unknown;
            }
        }

        //Logging
        internal static void LogInfo(string message)
        {
            // Each logger writes one line to standard output with a fixed prefix; none of them
            // filters by level.
            Console.WriteLine("Info: " + message);
        }
        internal static void LogWarn(string message)
        {
            Console.WriteLine("Warning: " + message);
        }
        internal static void LogError(string message)
        {
            Console.WriteLine("Error: " + message);
        }
        internal static void LogCommandFailed(string message)
        {
            Console.WriteLine("Command failed => " + message);
        }
        internal static void LogAction(string message)
        {
            Console.WriteLine("Action: " + message);
        }
        internal static void LogFunction(string message)
        {
            Console.WriteLine("Function: " + message);
        }
        internal static void LogValidation(string message)
        {
            Console.WriteLine("Validation: " + message);
        }

        /// <summary>
        /// Formats a value for log text: booleans become lowercase "true"/"false", strings are
        /// wrapped in single quotes, and any other value uses its own ToString.
        /// </summary>
        internal static string ResultToString(Object result)
        {
            switch (result)
            {
                case bool resultAsBool:
                    return resultAsBool.ToString().ToLower();
                case string resultAsString:
                    return "'" + resultAsString + "'";
                default:
                    return result.ToString();
            }
        }
    }
}
