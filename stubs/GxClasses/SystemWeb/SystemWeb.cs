// Stand-in for the .NET Framework System.Web names that generated SDTs use and netstandard2.0 lacks (no package serves them).
namespace System.Web { internal static class NamespacePlaceholder { } }
namespace System.Web.Services.Protocols { internal static class NamespacePlaceholder { } }

namespace System.Web.SessionState
{
    /// <summary>Marks a handler that needs session state (a marker interface: it has no members).</summary>
    public interface IRequiresSessionState
    {
    }
}
