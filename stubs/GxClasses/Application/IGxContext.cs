// Stand-in for GeneXus.Application.IGxContext of the GeneXus .NET runtime (execution context of generated objects).
using GeneXus.Utils;

namespace GeneXus.Application
{
    public interface IGxContext
    {
        short Gx_err { get; set; }

        LocalUtil localUtil { get; }

        void SetDefaultTheme(string theme);

        void SetSubmitInitialConfig(IGxContext context);

        void CloseConnections();

        void StatusMessage(string message);

        string GetPhysicalPath();
    }
}
