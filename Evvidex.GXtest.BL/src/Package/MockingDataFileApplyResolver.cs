/*
 * Resolver that depends on the mock data property and applies exactly when that boolean property
 * is true in the given bag.
 */
using Evvidex.GXtest.Common.Misc;
using Artech.Common.Properties;

namespace Evvidex.GXtest.BL.Package
{
    public class MockingDataFileApplyResolver : Artech.Common.Properties.IApplyResolver
    {
        public string[] GetDependencies()
        {
            return new string[] { Constants.MockDataPropName };
        }
        public bool IsApplicable(IPropertyBag properties)
        {
            return properties.GetPropertyValue<bool>(Constants.MockDataPropName);
        }
    }
}
