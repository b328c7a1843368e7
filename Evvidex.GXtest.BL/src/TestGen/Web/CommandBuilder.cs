/*
 * Builds single lines of GeneXus source that call methods on the &driver variable of a web test,
 * such as verifications and control commands. Control names are written as !"name" literals, and
 * Quote chooses the quoting style for values.
 */
using System;
using System.Collections.Generic;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Utils;
using System.Linq;

namespace Evvidex.GXtest.BL.TestGen.Web
{
    internal static class CommandBuilder
    {
        /// <summary>
        /// Comma-separated class names from the configuration; null when the setting is absent.
        /// </summary>
        internal static List<string> ReadOnlyClasses = Settings.ConfigSettings.WebTestGenReadOnlyClasses?.Split(',')?.ToList();
        const string DRIVER = "&driver";

        internal static string GetVerifyEqualsCommand(string command, string value, string message = null)
        {
            // The value is quoted through Quote, and False is passed as the second argument of
            // Verify.
            return $"{DRIVER}.Verify({command} = {Quote(value)}, False, \"{message ?? Messages.WebGenDefaultVerifyMessage}\")";
        }

        internal static string GetVerifyEqualsNotStringCommand(string command, object value, string message = null)
        {
            // The value is inserted unquoted, in its ToString form, for numbers or expressions.
            return $"{DRIVER}.Verify({string.Format("{0} = {1}", command, value)}, False, \"{message ?? Messages.WebGenDefaultVerifyMessage}\")";
        }

        internal static string GetVerifyCommand(string param)
        {
            // The message is the expression itself, quoted, after trimming any leading characters
            // that occur in "&driver.".
            return $"{DRIVER}.Verify({param}, False, {Quote(param.TrimStart($"{DRIVER}.".ToCharArray()) ?? "")})";
        }

        internal static string GetCommand(string commandName, string controlName, string rowNumber, params string[] parameters)
        {
            // rowNumber is inserted right after the closing quote of the control name, so a
            // non-empty value must carry its own leading comma.
            if (parameters.Length == 0)
            {
                return $"{DRIVER}.{commandName}(!\"{controlName}\"{rowNumber})";
            }

            // Each parameter becomes its own double-quoted string, so a and b give , "a", "b"
            // after the control name.
            var parametersEscaped = String.Join("\", \"", parameters);
            return $"{DRIVER}.{commandName}(!\"{controlName}\"{rowNumber}, \"{parametersEscaped}\")";
        }

        internal static string GetCommand(string commandName)
        {
            return $"{DRIVER}.{commandName}()";
        }

        internal static string GetControlCommandUnescaped(string commandName, string controlName, string rowNumber, params string[] parameters)
        {
            // Parameters are inserted raw, for expressions and variables.
            return $"{DRIVER}.{commandName}(!\"{controlName}\"{rowNumber}, {String.Join(", ", parameters)})";
        }

        internal static string GetCommandUnescaped(string commandName, params string[] parameters)
        {
            return $"{DRIVER}.{commandName}({String.Join(", ", parameters)})";
        }

        public static string Quote(string input)
        {
            // Empty input gives an empty double-quoted literal. When both quote kinds appear,
            // single quotes become double quotes and the whole value is wrapped in single quotes;
            // a value with only double quotes is wrapped in single quotes, and any other value in
            // double quotes.
            if (string.IsNullOrEmpty(input))
            {
                return "\"\"";
            }

            if (input.Contains("'") && input.Contains("\""))
            {
                string processed = input.Replace("'", "\"");
                return $"'{processed}'";
            }

            if (input.Contains("'"))
            {
                return $"\"{input}\"";
            }

            if (input.Contains("\""))
            {
                return $"'{input}'";
            }

           return $"\"{input}\"";
        }
    }
}
