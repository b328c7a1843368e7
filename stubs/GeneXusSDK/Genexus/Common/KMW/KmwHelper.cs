// Stand-in for the KMW helper and messages of the GeneXus SDK (Artech.Genexus.Common.KMW, Artech.Genexus.Common.Resources).
namespace Artech.Genexus.Common.KMW
{
    public static class KmwHelper
    {
        /// <summary>The object name of a KMW reference "Kind:Name" (the text itself when it has no kind).</summary>
        public static string GetNameFromObjectReference(string reference)
        {
            if (string.IsNullOrEmpty(reference))
                return string.Empty;
            int colon = reference.IndexOf(':');
            return colon >= 0 ? reference.Substring(colon + 1) : reference;
        }
    }
}

namespace Artech.Genexus.Common.Resources
{
    public static class Messages
    {
        public static string FormatObjectDoesNotExist(string kind, string name) => $"{kind} '{name}' does not exist.";
    }
}
