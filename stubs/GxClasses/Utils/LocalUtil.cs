// Stand-in for the GeneXus runtime's localization helper (context.localUtil): text to date / datetime.
using System;
using System.Globalization;

namespace GeneXus.Utils
{
    public class LocalUtil
    {
        /// <summary>Date order codes for text that is not ISO (yyyy-mm-dd): month-day-year, day-month-year, year-month-day.</summary>
        public const int MDY = 0, DMY = 1, YMD = 2;

        /// <summary>Text to date (time dropped); empty or invalid text gives the empty date (DateTime.MinValue).</summary>
        public DateTime CToD(string value, int dateFormat)
        {
            SplitDateTime(value, out string datePart, out string timePart);
            return ParseDate(datePart, dateFormat);
        }

        /// <summary>Text to datetime ("date[ T]hh:mm[:ss]"); empty or invalid text gives the empty date (DateTime.MinValue).</summary>
        public DateTime CToT(string value, int dateFormat)
        {
            SplitDateTime(value, out string datePart, out string timePart);
            DateTime date = ParseDate(datePart, dateFormat);
            if (date == DateTime.MinValue || timePart.Length == 0)
                return date;
            if (!TimeSpan.TryParse(timePart, CultureInfo.InvariantCulture, out TimeSpan time) || time.TotalDays >= 1 || time.Ticks < 0)
                return DateTime.MinValue;
            return date.Add(time);
        }

        static void SplitDateTime(string value, out string datePart, out string timePart)
        {
            value = (value ?? string.Empty).Trim();
            int sep = value.IndexOfAny(new[] { 'T', ' ' });
            datePart = sep < 0 ? value : value.Substring(0, sep);
            timePart = sep < 0 ? string.Empty : value.Substring(sep + 1).Trim();
        }

        static DateTime ParseDate(string text, int dateFormat)
        {
            string[] parts = text.Split('-', '/', '.');
            if (parts.Length != 3)
                return DateTime.MinValue;
            int[] n = new int[3];
            for (int i = 0; i < 3; i++)
                if (!int.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out n[i]))
                    return DateTime.MinValue;
            int year, month, day;
            if (parts[0].Length == 4 || dateFormat == YMD) { year = n[0]; month = n[1]; day = n[2]; }
            else if (dateFormat == DMY) { day = n[0]; month = n[1]; year = n[2]; }
            else { month = n[0]; day = n[1]; year = n[2]; }
            if (year < 1 || year > 9999 || month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month))
                return DateTime.MinValue;
            return new DateTime(year, month, day);
        }
    }
}
