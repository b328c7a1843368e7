// Stand-in for GeneXus.Utils.IGxExternalObject of the GeneXus .NET runtime (an external object's wrapped instance).
namespace GeneXus.Utils
{
    public interface IGxExternalObject
    {
        object ExternalInstance { get; set; }
    }
}
