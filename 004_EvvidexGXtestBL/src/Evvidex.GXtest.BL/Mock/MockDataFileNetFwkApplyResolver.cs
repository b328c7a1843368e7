using Artech.Common.Properties;
using Evvidex.GXtest.BL.Package.Properties;

namespace Evvidex.GXtest.BL.Mock
{
    public class MockDataFileNetFwkApplyResolver : IApplyResolver
    {
        public string[] GetDependencies()
		{
            return new string[] { Mocking.MockDataNetFwkPropertyName };
        }

        public bool IsApplicable(IPropertyBag properties)
        {
            return properties.GetPropertyValue<bool>(Mocking.MockDataNetFwkPropertyName);
        }
    }
}
