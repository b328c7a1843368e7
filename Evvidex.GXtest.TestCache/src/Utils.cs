/*
 * Pretty-prints a compact JSON string by adding newlines, tab indentation and a space after
 * colons, and writes prefixed messages to the console. FormatJson is a single character scan that
 * keeps only a nesting depth and an inside-string flag, so brackets, commas and colons within
 * string values are copied unchanged.
 */
using System;
using System.Text;

namespace Evvidex.GXtest
{
  class Utils
    {
        const string INDENT_STRING = "\t";
        /// <summary>
        /// Whitespace already in the input is copied as is; for example, {"a":1} becomes an opening
        /// brace, a line with one tab and "a": 1, then a closing brace, and {} becomes a brace, a
        /// line holding one tab, and a brace.
        /// </summary>
        internal static string FormatJson(string str)
        {
            var indent = 0;
            var quoted = false;
            var sb = new StringBuilder();
            for (var i = 0; i < str.Length; i++)
            {
                var ch = str[i];
                switch (ch)
                {
                    case '{':
                    case '[':
                        sb.Append(ch);
                        if (!quoted)
                        {
                            sb.AppendLine();
                            // Depth is raised before Range builds the tab count, so the content
                            // after an opener sits one tab deeper.
                            Extensions.ForEach(System.Linq.Enumerable.Range(0, ++indent), item => sb.Append(INDENT_STRING));
                        }
                        break;
                    case '}':
                    case ']':
                        if (!quoted)
                        {
                            sb.AppendLine();
                            // Depth is lowered first so the closer lines up with its opener; more
                            // closers than openers make the count negative, and Range then throws.
                            Extensions.ForEach(System.Linq.Enumerable.Range(0, --indent), item => sb.Append(INDENT_STRING));
                        }
                        sb.Append(ch);
                        break;
                    case '"':
                        sb.Append(ch);
                        bool escaped = false;
                        // Counts the backslashes directly before the quote: one backslash means
                        // the quote is escaped and quoted stays unchanged, while two mean an
                        // escaped backslash followed by a real quote, which toggles it.
                        var index = i;
                        while (index > 0 && str[--index] == '\\')
                        {
                            escaped = !escaped;
                        }
                        if (!escaped)
                        {
                            quoted = !quoted;
                        }
                        break;
                    case ',':
                        sb.Append(ch);
                        if (!quoted)
                        {
                            sb.AppendLine();
                            Extensions.ForEach(System.Linq.Enumerable.Range(0, indent), item => sb.Append(INDENT_STRING));
                        }
                        break;
                    case ':':
                        sb.Append(ch);
                        if (!quoted)
                        {
                            sb.Append(" ");
                        }
                        break;
                    default:
                        sb.Append(ch);
                        break;
                }
            }
            return sb.ToString();
        }
        internal static void Log(string message)
        {
            Console.WriteLine("Mock: " + message);
        }

    }
}
