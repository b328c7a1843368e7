// Stand-in for the property resolver interfaces of the GeneXus SDK (Artech.Common.Properties), consulted by PropertyManager.
namespace Artech.Common.Properties
{
    /// <summary>Common base of the resolvers a property definition carries.</summary>
    public interface IPropertyResolver
    {
        string[] GetDependencies();
    }

    /// <summary>Decides whether a property applies to a bag; a property that does not apply reads as its default.</summary>
    public interface IApplyResolver : IPropertyResolver
    {
        bool IsApplicable(IPropertyBag properties);
    }

    /// <summary>Computes the default value of a property that has no stored value.</summary>
    public interface IDefaultResolver : IPropertyResolver
    {
        bool GetDefaultValue(IPropertyBag properties, out object value);
    }
}
