using Artech.Common.Properties;
using Evvidex.GXtest.BL.Package.Properties;

namespace Evvidex.GXtest.BL.Mock
{
    public class MockDataFileNetApplyResolver : IApplyResolver
    {
        public string[] GetDependencies()
		{
            return new string[] { Mocking.MockDataNetPropertyName };
        }

        public bool IsApplicable(IPropertyBag properties)
        {
            return properties.GetPropertyValue<bool>(Mocking.MockDataNetPropertyName);
        }
    }
}
