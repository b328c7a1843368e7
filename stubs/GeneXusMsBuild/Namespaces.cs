// Stand-in for GeneXus SDK namespaces that the MSBuild tasks import but take no type from.
namespace Artech.MsBuild.Common.Tasks { internal static class NamespacePlaceholder { } }
namespace Artech.Common.Helpers.Encoding { internal static class NamespacePlaceholder { } }
