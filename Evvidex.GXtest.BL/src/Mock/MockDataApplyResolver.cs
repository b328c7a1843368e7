/*
 * Makes a resolver apply only when the object behind the property bag has its unit-test property
 * set, and declares no property dependencies.
 */
using Artech.Common.Properties;
using Evvidex.GXtest.BL.Package;
using Artech.Genexus.Common.Resolvers;

namespace Evvidex.GXtest.BL.Mock
{
    public class MockDataApplyResolver : IApplyResolver
    {
        public string[] GetDependencies()
		{
            return new string[] { };
        }

        public bool IsApplicable(IPropertyBag properties)
        {
            return ResolverHelper.GetObject(properties).GetPropertyValue<bool>(TestObjectsHelper.UnitTestProperty);
        }
    }
}
