// Stand-in for GeneXus.Utils.StringUtil of the GeneXus .NET runtime (string helpers of generated code).
using System;
using System.Globalization;

namespace GeneXus.Utils
{
    public static class StringUtil
    {
        /// <summary>Replaces %1 ... %9 in <paramref name="format"/> with the parameters.</summary>
        public static string Format(string format, string p1, string p2, string p3, string p4, string p5, string p6, string p7, string p8, string p9)
        {
            string[] parms = { p1, p2, p3, p4, p5, p6, p7, p8, p9 };
            if (format == null)
                return string.Empty;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                if (c == '%' && i + 1 < format.Length && format[i + 1] >= '1' && format[i + 1] <= '9')
                {
                    sb.Append(parms[format[i + 1] - '1']);
                    i++;
                }
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        public static string BoolToStr(bool value)
        {
            return value ? "true" : "false";
        }

        /// <summary>Number as text with <paramref name="decimals"/> decimals ('.' separator), right-aligned in <paramref name="length"/> characters.</summary>
        public static string Str(decimal value, int length, int decimals)
        {
            decimals = Math.Max(0, decimals);
            string text = Math.Round(value, decimals, MidpointRounding.AwayFromZero).ToString("F" + decimals, CultureInfo.InvariantCulture);
            return text.PadLeft(length);
        }

        public static string LTrimStr(decimal value, int length, int decimals)
        {
            return LTrim(Str(value, length, decimals));
        }

        public static string Trim(string value)
        {
            return (value ?? string.Empty).Trim();
        }

        public static string LTrim(string value)
        {
            return (value ?? string.Empty).TrimStart();
        }

        public static string RTrim(string value)
        {
            return (value ?? string.Empty).TrimEnd();
        }

        public static int Len(string value)
        {
            return value == null ? 0 : value.Length;
        }

        /// <summary>1-based substring; positions and lengths out of range are clipped (a length &lt;= 0 gives "").</summary>
        public static string Substring(string value, int start, int length)
        {
            value = value ?? string.Empty;
            if (start < 1)
            {
                length += start - 1;
                start = 1;
            }
            if (length <= 0 || start > value.Length)
                return string.Empty;
            return value.Substring(start - 1, Math.Min(length, value.Length - start + 1));
        }

        /// <summary>Ordinal comparison: &lt;0, 0 or &gt;0; null compares as "".</summary>
        public static int StrCmp(string a, string b)
        {
            return string.CompareOrdinal(a ?? string.Empty, b ?? string.Empty);
        }

        /// <summary>Line break (callers split text on its characters, which covers "\r\n" and "\n").</summary>
        public static string NewLine()
        {
            return "\r\n";
        }
    }
}
