/*
 * MSBuild task that adds one run's command usage to a JSON file shared across runs. It reads the
 * test results XML, defaulting to the KB's result file, and loads the existing collector from
 * ProcessingFile. It then picks the dictionary named by Environment. For each command of each web
 * test, it appends "NameAndParams|TestName" to the Browser's list under a key built by
 * GetCommandKey. Finally it rewrites the whole file, so runs for different environment and browser
 * pairs build up the table that ExportToCSV turns into CSV.
 */
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.Tasks.NonPublic;
using Artech.Architecture.Common.Services;
using Artech.MsBuild.Common;
using Microsoft.Build.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Evvidex.GXtest.Tasks.NonPublic
{
    public class ReportCommands : ArtechTask
    {
        public string SourceResultsFile { get; set; }

        public string ProcessingFile { get; set; }

        /// <summary>
        /// Expected values are "java", "netcore" or "net", in any case. If Environment is null,
        /// ToLower throws, and the catch block makes the task fail.
        /// </summary>
        public string Environment { get; set; }

        /// <summary>
        /// Expected values are "ie", "chrome", "edge" or "firefox", in any case. Any other value
        /// records nothing, but the file is still rewritten.
        /// </summary>
        public string Browser { get; set; }

        public override bool Execute()
        {
            bool ok = true;
            try
            {
                OutputSubscribe();
                CommonServices.Output.StartSection("Report commands task");

                if (string.IsNullOrEmpty(SourceResultsFile))
                {
                    SourceResultsFile = Path.Combine(KB.Location, Evvidex.GXtest.BL.Settings.ConfigSettings.TestResultFileName);
                }
                ExecutionResult executionResult = TestResultsReader.ReadResultsFromXML(SourceResultsFile);
                // If ProcessingFile doesn't exist yet, ReadFromFile creates it empty and returns
                // an empty collector.
                CommandsCollector commandsCollector = Utils.ReadFromFile(ProcessingFile);
                Dictionary<string, EnvironmentCommands> envDict;
                switch (Environment.ToLower())
                {
                    case "java":
                        envDict = commandsCollector.JavaEnvironment;
                        break;
                    case "netcore":
                        envDict = commandsCollector.NetCoreEnvironment;
                        break;
                    case "net":
                        envDict = commandsCollector.NetEnvironment;
                        break;
                    default:
                        // An unknown environment gets a dictionary that is never saved, so all
                        // entries collected for it are dropped.
                        envDict = new Dictionary<string, EnvironmentCommands>();
                        break;
                }
                foreach (var test in executionResult.TestResults)
                {
                    if (test is WebTestResult webTest)
                    {
                        foreach (var testItem in webTest.Items)
                        {
                            if (testItem is Command command)
                            {
                                string commandKey = GetCommandKey(command);
                                // An entry looks like "Click(btnSave)|LoginTest". Repeated calls
                                // are all appended, so the counts measure occurrences, not
                                // distinct calls.
                                string commandWithNameAndTest = command.NameAndParams + "|" + webTest.Name;
                                switch (Browser.ToLower())
                                {
                                    case "ie":
                                        if (envDict.ContainsKey(commandKey))
                                        {
                                            envDict[commandKey].IE.Add(commandWithNameAndTest);
                                        }
                                        else
                                        {
                                            // Only the chosen browser list is replaced; the other
                                            // three keep their initializer's empty lists, so later
                                            // Add calls on them work.
                                            envDict.Add(commandKey, new EnvironmentCommands() { IE = new List<string>() { commandWithNameAndTest } });
                                        }

                                        break;
                                    case "chrome":
                                        if (envDict.ContainsKey(commandKey))
                                        {
                                            envDict[commandKey].Chrome.Add(commandWithNameAndTest);
                                        }
                                        else
                                        {
                                            envDict.Add(commandKey, new EnvironmentCommands() { Chrome = new List<string>() { commandWithNameAndTest } });
                                        }

                                        break;
                                    case "edge":
                                        if (envDict.ContainsKey(commandKey))
                                        {
                                            envDict[commandKey].Edge.Add(commandWithNameAndTest);
                                        }
                                        else
                                        {
                                            envDict.Add(commandKey, new EnvironmentCommands() { Edge = new List<string>() { commandWithNameAndTest } });
                                        }

                                        break;
                                    case "firefox":
                                        if (envDict.ContainsKey(commandKey))
                                        {
                                            envDict[commandKey].Firefox.Add(commandWithNameAndTest);
                                        }
                                        else
                                        {
                                            envDict.Add(commandKey, new EnvironmentCommands() { Firefox = new List<string>() { commandWithNameAndTest } });
                                        }

                                        break;
                                }
                            }

                        }
                    }

                }

                // File.Create truncates the file, and the whole collector is written back,
                // including the environments this run didn't touch.
                using (FileStream fileStream = File.Create(ProcessingFile))
                {
                    DataContractJsonSerializerSettings settings = new DataContractJsonSerializerSettings();
                    settings.UseSimpleDictionaryFormat = true;
                    // The writer owns the stream and indents with two spaces, so the JSON file
                    // stays readable.
                    using (var jsonWriter = JsonReaderWriterFactory.CreateJsonWriter(fileStream, Encoding.UTF8, true, true, "  "))
                    {
                        DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(CommandsCollector));
                        ser.WriteObject(jsonWriter, commandsCollector);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonServices.Output.AddErrorLine(ex.Message);
                CommonServices.Output.AddErrorLine(ex.StackTrace);
                ok = false;
            }
            finally
            {
                CommonServices.Output.EndSection("Report commands task", ok);
            }
            return ok;
        }

        /// <summary>
        /// For these commands the key depends on the shape of the parameters; every other command
        /// is keyed by its bare name.
        /// </summary>
        private readonly string[] commandsWithMultipleDefinitions = new string[]
        {
            "Click",
            "Select",
            "Type",
            "DoubleClick",
            "GetRowsCount",
            "IsItemInList",
            "IsControlPresent",
            "IsControlEnabled",
            "IsControlVisible",
            "IsControlFocused",
            "SendKeys",
            "FileUpload",
            "GetText",
            "GetValue",
            "Verify"
        };
        /// <summary>
        /// Collapses a concrete call into a signature-like key, so calls differing only in
        /// arguments share one row. For example, "Click(btnOk)" becomes "Click(control)" and
        /// "Click(wc.btn, 3)" becomes "Click(wc.control, row)". Listed commands written with "()"
        /// fall through to the bare name, except Verify, which is handled first.
        /// </summary>
        private string GetCommandKey(Command command)
        {
            //Verify doesn't have parentheses if no paramenters
            if (command.Name == "Verify")
            {
                // Any Verify written with parentheses maps to the full three-parameter form,
                // whatever the number of arguments.
                if (!command.NameAndParams.EndsWith(")"))
                {
                    return "Verify";
                }
                return "Verify(Value, StopExecution, Message)";
            }
            else if (commandsWithMultipleDefinitions.Any(s => command.Name == s) && !command.NameAndParams.EndsWith("()"))
            {
                switch (command.Name)
                {
                    case "Click":
                    case "DoubleClick":
                    case "GetText":
                    case "GetValue":
                    case "IsControlPresent":
                    case "IsControlEnabled":
                    case "IsControlVisible":
                    case "IsControlFocused":
                        // ParametersCount counts commas, so a comma inside an argument's text
                        // raises the count and picks the "row" form.
                        if (ParametersCount(command.NameAndParams) == 1)
                        {
                            if (!IsWebComponentCommand(command.NameAndParams))
                            {
                                return $"{command.Name}(control)";
                            }
                            return $"{command.Name}(wc.control)";
                        }

                        if (!IsWebComponentCommand(command.NameAndParams))
                        {
                            return $"{command.Name}(control, row)";
                        }
                        return $"{command.Name}(wc.control, row)";
                    case "Select":
                    case "Type":
                    case "SendKeys":
                    case "FileUpload":
                    case "IsItemInList":
                        // With two parameters the key is (control, row); with any other count it
                        // is the three-parameter form. For example, "Type(txtName, abc)" counts 2
                        // and becomes "Type(control, row)".
                        if (ParametersCount(command.NameAndParams) == 2)
                        {
                            if (!IsWebComponentCommand(command.NameAndParams))
                            {
                                return $"{command.Name}(control, row)";
                            }
                            return $"{command.Name}(wc.control, row)";
                        }
                        if (!IsWebComponentCommand(command.NameAndParams))
                        {
                            return $"{command.Name}(control, row, text)";
                        }
                        return $"{command.Name}(wc.control, row, text)";
                    case "GetRowsCount":
                        if (!IsWebComponentCommand(command.NameAndParams))
                        {
                            return $"{command.Name}(control)";
                        }
                        return $"{command.Name}(wc.control)";
                    default:
                        // Reached only if a name is added to commandsWithMultipleDefinitions
                        // without a matching case. The exception then fails the whole task through
                        // Execute's catch block.
                        throw new Exception("Unknown command " + command.Name);
                }
            }
            return command.Name;
        }

        private static bool IsWebComponentCommand(string nameAndParameters)
        {
            // The match is true when some name is followed by a parenthesis and a first argument
            // of two alphanumeric parts joined by one dot. "Click(wc.btn)" and "Type(wc.x, 1, a)"
            // match; "Click(btn)" does not. The pattern isn't anchored, so the match may start
            // anywhere in the string.
            return System.Text.RegularExpressions.Regex.IsMatch(nameAndParameters, @"[a-zA-Z]+\([a-zA-Z0-9]+\.[a-zA-Z0-9]+(,.*)?\)");
        }

        private static int ParametersCount(string nameAndParameters)
        {
            // The count is the number of commas plus one; "Click(a)" gives 1 and "Click(a, 2)"
            // gives 2.
            return nameAndParameters.Split(new[] { "," }, StringSplitOptions.None).Length;
        }
    }
}
