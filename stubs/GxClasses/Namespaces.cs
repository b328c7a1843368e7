// Stand-in for GeneXus .NET runtime namespaces that generated code imports but whose types it does not use.
namespace GeneXus.Resources { internal static class NamespacePlaceholder { } }
namespace GeneXus.Data { internal static class NamespacePlaceholder { } }
namespace GeneXus.Data.ADO { internal static class NamespacePlaceholder { } }
namespace GeneXus.Data.NTier.ADO { internal static class NamespacePlaceholder { } }
namespace GeneXus.Search { internal static class NamespacePlaceholder { } }
namespace GeneXus.Web.Security { internal static class NamespacePlaceholder { } }
namespace GeneXus.Xml { internal static class NamespacePlaceholder { } }
namespace GeneXus.Storage { internal static class NamespacePlaceholder { } }
namespace GxClasses.Exceptions { internal static class NamespacePlaceholder { } }
namespace GxSDTParser { internal static class NamespacePlaceholder { } }
