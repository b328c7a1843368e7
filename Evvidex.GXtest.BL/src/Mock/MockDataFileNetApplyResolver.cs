/*
 * Makes a resolver apply when the property named by MockDataNetPropertyName is true in the bag,
 * and declares that same property as its only dependency.
 */
using Artech.Common.Properties;
using static Evvidex.GXtest.BL.Package.Properties;

namespace Evvidex.GXtest.BL.Mock
{
    public class MockDataFileNetApplyResolver : IApplyResolver
    {
        public string[] GetDependencies()
		{
            return new string[] { Package.Properties.Mocking.MockDataNetPropertyName };
        }

        public bool IsApplicable(IPropertyBag properties)
        {
            return properties.GetPropertyValue<bool>(Package.Properties.Mocking.MockDataNetPropertyName);
        }
    }
}
