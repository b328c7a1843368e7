// Stand-in for GeneXus.Utils.BooleanUtil of the GeneXus .NET runtime (text to boolean).
namespace GeneXus.Utils
{
    public static class BooleanUtil
    {
        /// <summary>"true" (any case) or "1" give true; anything else false.</summary>
        public static bool Val(string value)
        {
            string text = (value ?? string.Empty).Trim();
            return text == "1" || string.Equals(text, "true", System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
