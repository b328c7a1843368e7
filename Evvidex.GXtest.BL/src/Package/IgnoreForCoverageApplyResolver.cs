/*
 * Applies only to a writable object from the property bag that passes the minimum testable-object
 * check, and reports no dependencies.
 */
using Evvidex.GXtest.BL.GeneXusWrapper;

using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;
using Artech.Genexus.Common.Resolvers;

namespace Evvidex.GXtest.BL.Package
{
    internal class IgnoreForCoverageApplyResolver : IApplyResolver
    {
        public string[] GetDependencies() => new string[0];

        public bool IsApplicable(IPropertyBag properties)
        {
            KBObject kbObject = ResolverHelper.GetObject(properties);
            // Null or read-only objects are rejected before the testability check is called.
            if (kbObject == null || kbObject.IsReadOnly)
                return false;
            
            return ObjectHandler.IsTestableObjectMinimumCheck(kbObject);
        }
    }
}
