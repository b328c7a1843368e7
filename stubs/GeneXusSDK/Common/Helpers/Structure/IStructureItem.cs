// Stand-in for the structure item interface of the GeneXus SDK (Artech.Common.Helpers.Structure).
namespace Artech.Common.Helpers.Structure
{
    public interface IStructureItem
    {
        string Name { get; }
    }
}
