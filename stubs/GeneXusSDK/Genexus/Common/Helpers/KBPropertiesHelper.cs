// Stand-in for the KB property helper of the GeneXus SDK (Artech.Genexus.Common.Helpers): hosted and linked KBs, read from the KB's properties.
using Artech.Architecture.Common.Objects;

namespace Artech.Genexus.Common.Helpers
{
    public static class KBPropertiesHelper
    {
        /// <summary>Whether the KB is hosted (KB property HostedKB).</summary>
        public static bool IsHostedKB(KnowledgeBase kb) => kb != null && kb.Properties.GetPropertyValue<bool>(KnowledgeBase.HostedKBProperty);

        /// <summary>Whether the KB is linked to a GeneXus Server (KB property GXserverURL is set).</summary>
        public static bool IsLinkedKB(KnowledgeBase kb) => kb != null && !string.IsNullOrEmpty(kb.Properties.GetPropertyValueString(KnowledgeBase.ServerUrlProperty));
    }
}
