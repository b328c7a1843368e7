// Stand-in for the property bag interface of the GeneXus SDK (Artech.Common.Properties): what resolvers are handed.
namespace Artech.Common.Properties
{
    public interface IPropertyBag
    {
        object GetPropertyValue(string name);
        T GetPropertyValue<T>(string name);
    }
}
