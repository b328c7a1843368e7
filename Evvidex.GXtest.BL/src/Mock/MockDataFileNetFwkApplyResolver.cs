/*
 * Makes a resolver apply when the property named by MockDataNetFwkPropertyName is true in the bag,
 * and declares that same property as its only dependency.
 */
using Artech.Common.Properties;
using static Evvidex.GXtest.BL.Package.Properties;

namespace Evvidex.GXtest.BL.Mock
{
    public class MockDataFileNetFwkApplyResolver : IApplyResolver
    {
        public string[] GetDependencies()
		{
            return new string[] { Package.Properties.Mocking.MockDataNetFwkPropertyName };
        }

        public bool IsApplicable(IPropertyBag properties)
        {
            return properties.GetPropertyValue<bool>(Package.Properties.Mocking.MockDataNetFwkPropertyName);
        }
    }
}
