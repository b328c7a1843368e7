using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Evvidex.GXtest.Common.Utils
{
    public static class JsonHelper
    {
        private const string INDENT_STRING = "\t";

        /// <summary>
        /// Matches a JSON field with a string value, like '"Name": "John"'
        /// </summary>
        public static readonly Regex StringField = new Regex(@"^\s*""?(?<key>[^"":\s]+)""?\s*:\s*""(?<value>.*)""\s*,?\s*$");

        /// <summary>
        /// Matches a JSON field with a value that is not a string, like '"Id": 453'
        /// </summary>
        public static readonly Regex NotStringField = new Regex(@"^\s*""?(?<key>[^"":\s]+)""?\s*:\s*(?<value>[^""\s,][^,]*?)\s*,?\s*$");

        /// <summary>
        /// Indents a JSON string, one field per line
        /// </summary>
        public static string FormatJson(string str)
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
                            sb.Append(string.Concat(Enumerable.Repeat(INDENT_STRING, ++indent)));
                        }
                        break;
                    case '}':
                    case ']':
                        if (!quoted)
                        {
                            sb.AppendLine();
                            sb.Append(string.Concat(Enumerable.Repeat(INDENT_STRING, --indent)));
                        }
                        sb.Append(ch);
                        break;
                    case '"':
                        sb.Append(ch);
                        bool escaped = false;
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
                            sb.Append(string.Concat(Enumerable.Repeat(INDENT_STRING, indent)));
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
    }
}
