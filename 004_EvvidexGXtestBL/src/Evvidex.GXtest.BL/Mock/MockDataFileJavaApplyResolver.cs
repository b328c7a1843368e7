using Artech.Common.Properties;
using Evvidex.GXtest.BL.Package.Properties;

namespace Evvidex.GXtest.BL.Mock
{
    public class MockDataFileJavaApplyResolver : IApplyResolver
    {
        public string[] GetDependencies()
		{
            return new string[] { Mocking.MockDataJavaPropertyName };
        }

        public bool IsApplicable(IPropertyBag properties)
        {
            return properties.GetPropertyValue<bool>(Mocking.MockDataJavaPropertyName);
           
        }
    }
}
