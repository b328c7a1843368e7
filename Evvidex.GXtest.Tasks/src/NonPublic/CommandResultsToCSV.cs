/*
 * Merges the three per-environment command tables into one table of twelve counts per command and
 * writes it as CSV. Each command key is wrapped in double quotes. The .NET, .NET Core and Java
 * dictionaries are then folded in that order into a SortedDictionary, and each one fills its own
 * block of four columns in Chrome, Edge, Firefox, IE order. The output has two header rows, then
 * one row per distinct command, sorted by the quoted key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Evvidex.GXtest.Tasks.NonPublic
{
    internal class CommandResultsToCSV
    {
        internal static void SerializeToCSV(CommandsCollector results, string outputPath)
        {
            // The quotes keep keys that contain commas, such as "Click(control, row)", in a single
            // CSV field.
            string GetKey(string commandKey) => "\"" + commandKey + "\"";
            // Slots 0-3 hold the .NET counts, 4-7 the .NET Core counts and 8-11 the Java counts.
            // Each block is ordered Chrome, Edge, Firefox, IE.
            SortedDictionary<string, int[]> commands  = new SortedDictionary<string, int[]>();
            // Keys are unique within one source dictionary, so in this first loop the merge branch
            // can't run. Merging only happens when NetCore or Java repeat a key already seen.
            foreach (KeyValuePair<string, EnvironmentCommands> pair in results.NetEnvironment)
            {
                string fullKey = GetKey(pair.Key);
                if (commands.ContainsKey(fullKey))
                {
                    commands[fullKey][0] += pair.Value.ChromeCount;
                    commands[fullKey][1] += pair.Value.EdgeCount;
                    commands[fullKey][2] += pair.Value.FirefoxCount;
                    commands[fullKey][3] += pair.Value.IECount;
                }
                else
                {
                    // For a new key the other eight slots start at zero. For example, Chrome 3 and
                    // IE 1 give {3,0,0,1,0,0,0,0,0,0,0,0}.
                    int[] countArray = new int[] { pair.Value.ChromeCount, pair.Value.EdgeCount, pair.Value.FirefoxCount, pair.Value.IECount, 0, 0, 0, 0, 0, 0, 0, 0 };
                    commands.Add(fullKey, countArray);
                }
            }

            foreach (KeyValuePair<string, EnvironmentCommands> pair in results.NetCoreEnvironment)
            {
                string fullKey = GetKey(pair.Key);
                if (commands.ContainsKey(fullKey))
                {
                    commands[fullKey][4] += pair.Value.ChromeCount;
                    commands[fullKey][5] += pair.Value.EdgeCount;
                    commands[fullKey][6] += pair.Value.FirefoxCount;
                    commands[fullKey][7] += pair.Value.IECount;
                }
                else
                {
                    int[] countArray = new int[] { 0, 0, 0, 0, pair.Value.ChromeCount, pair.Value.EdgeCount, pair.Value.FirefoxCount, pair.Value.IECount, 0, 0, 0, 0 };
                    commands.Add(fullKey, countArray);
                }
            }
            foreach (KeyValuePair<string, EnvironmentCommands> pair in results.JavaEnvironment)
            {
                string fullKey = GetKey(pair.Key);
                if (commands.ContainsKey(fullKey))
                {
                    commands[fullKey][8] += pair.Value.ChromeCount;
                    commands[fullKey][9] += pair.Value.EdgeCount;
                    commands[fullKey][10] += pair.Value.FirefoxCount;
                    commands[fullKey][11] += pair.Value.IECount;
                }
                else
                {
                    int[] countArray = new int[] { 0, 0, 0, 0, 0, 0, 0, 0, pair.Value.ChromeCount, pair.Value.EdgeCount, pair.Value.FirefoxCount, pair.Value.IECount };
                    commands.Add(fullKey, countArray);
                }
            }

            // This first header row labels each block of four columns by environment; the leading
            // empty cell sits above the Command column.
            StringBuilder output = new StringBuilder(",Net,,,,NetCore,,,,Java,,,,\n");
            output.AppendLine("Command,Chrome,Edge,Firefox,IE,Chrome,Edge,Firefox,IE,Chrome,Edge,Firefox,IE");

            foreach (KeyValuePair<string, int[]> pair in commands)
            {
                // A Click(control) key with .NET Chrome 3, IE 1 and Java Chrome 2 produces
                // "Click(control)",3,0,0,1,0,0,0,0,2,0,0,0.
                output.AppendLine(pair.Key + "," + string.Join(",", pair.Value));
            }

            // Any existing file at outputPath is overwritten.
            File.WriteAllText(outputPath, output.ToString());
        }
    }
}
