/*
 * Produces sample values for generated test data: numeric strings that fit a given length and
 * number of decimals, random dates and date-times formatted through GenUtils, and filler text of
 * an exact length. All randomness comes from one shared static Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Genexus.Common;

namespace Evvidex.GXtest.BL.TestGen
{
    public class Values
    {
        private static Random random = new Random();
        /// <summary>
        /// Returns valuesCount distinct strings. It starts with the boundary values 0, the largest
        /// value and, when signed, the most negative value, then adds random ones; for example,
        /// length 5 with decimals 2 and signed gives 0, 99.99 and -9.99, because the sign takes one
        /// digit position.
        /// </summary>
        public static List<string> Numeric(int length, int decimals, bool signed, int valuesCount)
        {
            if (valuesCount <= 0)
                return new List<string>();
            List<string> values = new List<string>();
            values.Add("0");
            values.Add(MaxValue(length, decimals));
            if (signed) values.Add(MinValue(length, decimals, signed));
            if (values.Count > valuesCount)
            {
                // When fewer values are requested than there are boundaries, the list is cut, so
                // valuesCount 2 keeps 0 and the maximum.
                values.RemoveRange(valuesCount, values.Count - valuesCount);
                return values;
            }
            while (values.Count < valuesCount)
            {
                // With decimals, one position goes to the decimal point, so length 5 with decimals
                // 2 allows 2 integer digits.
                string value = RandomNumber(decimals > 0 ? length - decimals - 1 : length, decimals, signed);
                // A duplicate is discarded and another value is drawn, until the count is reached.
                if (!values.Contains(value))
                    values.Add(value);
            }
            return values;
        }

        private static string RandomNumber(int maxIntegerPartLength, int maxDecimalPartLength, bool signed)
        {
            string sign = string.Empty;
            // A negative sign is chosen half the time and uses up one integer digit position.
            if (signed && random.Next(2) == 0)
            {
                sign = "-";
                maxIntegerPartLength--;
            }
            // Digit counts are random from zero up to the maximum; zero integer digits yield 0,
            // and a point is added only when at least one decimal digit follows.
            int integerPartLength = random.Next(maxIntegerPartLength + 1);
            var integerPart = new System.Text.StringBuilder(integerPartLength == 0 ? "0" : string.Empty); // Until 0 the value is not assigned correclty
            
            for (int i = 0; i < integerPartLength; i++)
            {
                integerPart.Append(random.Next(10).ToString());
            }

            if (maxDecimalPartLength > 0)
            {
               
                var decimalPartLength = random.Next(maxDecimalPartLength + 1);

                integerPart = new System.Text.StringBuilder(decimalPartLength == 0 ? integerPart.ToString() : integerPart.Append(".").ToString());

                for (int i = 0; i < decimalPartLength; i++)
                {
                    integerPart.Append(random.Next(10).ToString());
                }
            }
            // Strips leading zeros and trailing decimal zeros: 007.50 becomes 7.5, and 00.30
            // becomes 0.3.
            if (integerPart.ToString().StartsWith("0") && !integerPart.ToString().StartsWith("0.") || integerPart.ToString().Contains(".") && integerPart.ToString().EndsWith("0"))
            {
                string normalized = integerPart.ToString();
                if (normalized.Contains(".")) normalized = normalized.TrimEnd('0').TrimEnd('.');
                normalized = normalized.TrimStart('0');
                if (normalized.Length == 0 || normalized.StartsWith(".")) normalized = "0" + normalized;
                integerPart = new System.Text.StringBuilder(normalized);
            }

            // A result of zero drops the sign, so -0 is never returned.
            return string.Format("{0}{1}", (integerPart.ToString().Equals("0") ? string.Empty : sign), integerPart);
        }

        private static string MinValue(int length, int decimals, bool signed)
        {
            if (signed)
                return "-" + MaxValue(length - 1, decimals);
            return "-" + MaxValue(length, decimals);
        }

        private static string MaxValue(int length, int decimals)
        {

            // All nines across the allowed digits, so length 5 with decimals 2 gives 99.99; with
            // no room left for integer digits, the integer part is 0.
            int integerLength = length - decimals - (decimals > 0 ? 1 : 0);
            string integerPart = (length > 0 && integerLength > 0) ? new string('9', integerLength) : "0";
            if (decimals > 0)
            {
                return integerPart + '.' + new string('9', decimals);
            }

            return integerPart;
        }

        public static DateTime RandomDateTime()
        {
            DateTime start = new DateTime(1990, 1, 1);
            // The end lies up to 999 days after today, so results can fall in the future; the time
            // of day is random down to the second.
            DateTime end = DateTime.Today.AddDays(random.Next(1000));
            int range = (end - start).Days;
            DateTime result = start.AddDays(random.Next(range));
            result = result.AddHours(random.Next(0, 24));
            result = result.AddMinutes(random.Next(0, 60));
            result = result.AddSeconds(random.Next(0, 60));
            return result;
        }

        public static DateTime RandomDate()
        {
            DateTime start = new DateTime(1950, 1, 1);
            // Date only, ranging from 1950 up to 9,999 days past today.
            DateTime end = DateTime.Today.AddDays(random.Next(10000));
            int range = (end - start).Days;
            DateTime result = start.AddDays(random.Next(range));
            
            return result;
        }        

        internal static List<string> DateTimesList()
        {
            List<string> dateTimesList = new List<string>();
            // Two random values and the current time, all formatted with their time part.
            dateTimesList.Add(GenUtils.GetStringFromDateTime(RandomDateTime(), true));
            dateTimesList.Add(GenUtils.GetStringFromDateTime(RandomDateTime(), true));
            dateTimesList.Add(GenUtils.GetStringFromDateTime(DateTime.Now, true));
            return dateTimesList;
        }

        internal static List<string> DateTimesList(Variable var)
        {
            // For a DATE variable the time part is left out.
            bool dateOnly = var.Type == Artech.Genexus.Common.eDBType.DATE;
            List<string> dateTimesList = new List<string>();
            dateTimesList.Add(GenUtils.GetStringFromDateTimeVar(RandomDateTime(), !dateOnly, var));
            dateTimesList.Add(GenUtils.GetStringFromDateTimeVar(DateTime.Now, !dateOnly, var));
            return dateTimesList;
        }

        internal static List<string> DatesList()
        {
            List<string> dateslist = new List<string>();
            dateslist.Add(GenUtils.GetStringFromDateTime(RandomDate(), false));
            dateslist.Add(GenUtils.GetStringFromDateTime(RandomDate(), false));
            dateslist.Add(GenUtils.GetStringFromDateTime(DateTime.Now, false));
            return dateslist;
        }

        public static string GeneratePhrase(int number)
        {
            if (number <= 0)
                return string.Empty;

            // Repeats this 57-character sentence until the result has exactly number characters:
            // 120 gives two full copies plus the first 6 characters.
            string phrase = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. ";
            int phraseLen = phrase.Length;
            if (phraseLen >= number)
                return phrase.Substring(0, number);
            int i = number / phraseLen;
            int r = number % phraseLen;
            return string.Concat(Enumerable.Repeat(phrase, i)) + phrase.Substring(0, r);
        }        
    }
}
