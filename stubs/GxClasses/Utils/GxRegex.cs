// Stand-in for GeneXus.Utils.GxRegex of the GeneXus .NET runtime (regular expressions of generated code).
using System.Text.RegularExpressions;

namespace GeneXus.Utils
{
    public static class GxRegex
    {
        /// <summary>Splits <paramref name="value"/> at each match of the regular expression <paramref name="pattern"/>.</summary>
        public static GxSimpleCollection<string> Split(string value, string pattern)
        {
            GxSimpleCollection<string> result = new GxSimpleCollection<string>();
            foreach (string part in Regex.Split(value ?? string.Empty, pattern ?? string.Empty))
                result.Add(part);
            return result;
        }
    }
}
