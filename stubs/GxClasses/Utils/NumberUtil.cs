// Stand-in for GeneXus.Utils.NumberUtil of the GeneXus .NET runtime (text to number).
using System.Globalization;

namespace GeneXus.Utils
{
    public static class NumberUtil
    {
        /// <summary>Text to number, <paramref name="decimalSeparator"/> being the decimal point of the text; invalid text gives 0.</summary>
        public static decimal Val(string value, string decimalSeparator)
        {
            string text = (value ?? string.Empty).Trim();
            if (!string.IsNullOrEmpty(decimalSeparator) && decimalSeparator != ".")
                text = text.Replace(decimalSeparator, ".");
            return decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal result) ? result : 0;
        }
    }
}
