/*
 * Reads installed application paths and browser names from the local-machine registry, and reads
 * or replaces clipboard text, moving clipboard calls onto the environment's UI thread when needed.
 */
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

using Microsoft.Win32;
using Artech.Architecture.UI.Framework.Services;

using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.UI.Utils
{
    internal static class CommandUtils
    {
        /// <summary>
        /// Lazily yields each subkey name with its default value, or a null Path when it has none;
        /// the using blocks close the keys even when enumeration stops early.
        /// </summary>
        private static IEnumerable<(string Name, string Path)?> GetInstalledApplicationPaths()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(ConfigSettings.ApplicationsRegistryKey))
            {
                var keySubKeyNames = key.GetSubKeyNames();

                foreach (var keySubKeyName in keySubKeyNames)
                {
                    using (var subkey = key.OpenSubKey(keySubKeyName))
                    {
                        yield return (keySubKeyName, subkey.GetValue(string.Empty)?.ToString());
                    }
                }
            }
        }

        public static string GetInstalledApplicationPath(string name)
        {
            // Both names are lowercased, so matching ignores case; returns null when no subkey
            // matches.
            return GetInstalledApplicationPaths().FirstOrDefault(x => x.Value.Name.ToLower() == name.ToLower())?.Path;
        }

        public static string[] GetBrowsers()
        {
            // The secondary key is read only when the main key is missing.
            var browsersRegistryKey = Registry.LocalMachine.OpenSubKey(ConfigSettings.BrowsersMainRegistryKey) ??
                Registry.LocalMachine.OpenSubKey(ConfigSettings.BrowsersSecondaryRegistryKey);

            return browsersRegistryKey.GetSubKeyNames();
        }

        public static void ResetClipboardText(string text)
        {
            // Off the UI thread the call is queued and returns at once, so the clipboard changes
            // later.
            if (UIServices.Environment.InvokeRequired)
            {
                UIServices.Environment.BeginInvoke<string>(ResetClipboardText, text);
                return;
            }

            if (string.IsNullOrEmpty(text))
            {
                Clipboard.Clear();
            }
            else
            {
                Clipboard.SetText(text);
            }
        }

        public static string GetClipboardText()
        {
            if (UIServices.Environment.InvokeRequired)
            {
                // Reading uses the blocking Invoke because the caller needs the result.
                return UIServices.Environment.Invoke<string>(GetClipboardText);
            }

            IDataObject iData = Clipboard.GetDataObject();

            // Returns null when the clipboard holds no text.
            if (iData.GetDataPresent(DataFormats.Text))
            {
                return iData.GetData(DataFormats.Text).ToString();
            }

            return null;
        }
    }
}
