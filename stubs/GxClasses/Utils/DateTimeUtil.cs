// Stand-in for GeneXus.Utils.DateTimeUtil of the GeneXus .NET runtime (date/time helpers of generated code).
using System;
using System.Globalization;

namespace GeneXus.Utils
{
    public static class DateTimeUtil
    {
        static readonly string[] IsoFormats =
        {
            "yyyy-MM-dd", "yyyy-MM-ddTHH:mm", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
            "yyyy-MM-ddTHH:mm:ssK", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", "yyyy-MM-ddK"
        };

        /// <summary>ISO (xs:date / xs:dateTime) text to date, keeping the time the text holds; null, empty or invalid text gives DateTime.MinValue.</summary>
        public static DateTime CToD2(string value)
        {
            return ParseIso(value);
        }

        /// <summary>ISO (xs:dateTime) text to datetime; null, empty or invalid text gives DateTime.MinValue.</summary>
        public static DateTime CToT2(string value)
        {
            return ParseIso(value);
        }

        /// <summary>Datetime to ISO text "yyyy-MM-ddTHH:mm:ss"; the empty date gives "".</summary>
        public static string TToC2(DateTime value)
        {
            return value == DateTime.MinValue ? string.Empty : value.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>Datetime to ISO text with milliseconds "yyyy-MM-ddTHH:mm:ss.fff"; the empty date gives "".</summary>
        public static string TToC3(DateTime value)
        {
            return value == DateTime.MinValue ? string.Empty : value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        public static int Year(DateTime value) => value.Year;

        public static int Month(DateTime value) => value.Month;

        public static int Day(DateTime value) => value.Day;

        public static int Hour(DateTime value) => value.Hour;

        public static int Minute(DateTime value) => value.Minute;

        public static int Second(DateTime value) => value.Second;

        static DateTime ParseIso(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return DateTime.MinValue;
            return DateTime.TryParseExact(value.Trim(), IsoFormats, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime result)
                ? result : DateTime.MinValue;
        }
    }
}
