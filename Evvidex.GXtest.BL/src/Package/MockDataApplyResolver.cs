/*
 * Resolver with no dependencies that applies when the object taken from the property bag has its
 * unit-test boolean property set to true.
 */
using Artech.Common.Properties;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Properties;
using Artech.Genexus.Common.Resolvers;

namespace Evvidex.GXtest.BL.Package
{
    public class MockDataApplyResolver : IApplyResolver
    {
        public string[] GetDependencies()
        {
            return new string[] { };
        }

        public bool IsApplicable(IPropertyBag properties)
        {
            return ResolverHelper.GetObject(properties).GetPropertyValue<bool>(TestObjectsHelper.UnitTestPropertyName);
        }
    }
}
