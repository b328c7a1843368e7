using System;
using Evvidex.GXtest.BL.TestExecution;

namespace Evvidex.GXtest.BL.License
{
    /// <summary>
    /// Provides an API to check licenses in the current context.
    /// </summary>
    public static class LicenseManager
    {
        /// <summary>
        /// Checks the license for a specific GeneXus layer and the current operation context.
        /// </summary>
        /// <param name="context">Defines a execution context in GeneXus.</param>
        /// <param name="layerId"></param>
        /// <returns>The result of the license check.</returns>
        public static LicenseCheckResult CheckLicense(OperationContext context, Guid layerId)
        {
            return GetChecker(layerId).CheckLicense(context);
        }

        public static LicenseCheckResult CheckLicense(ExecutionData data)
        {
            // This overload always checks the basic layer.
            return CheckLicense(data.OperationContext, LicenseLayer.BasicLayerId);
        }

        private static ILicenseChecker GetChecker(Guid layerId)
        {
            if (layerId.Equals(LicenseLayer.BasicLayerId))
            {
                return BasicLayerChecker.Checker;
            }
            if (layerId.Equals(LicenseLayer.PremiumLayerId))
            {
                return PremiumLayerChecker.Checker;
            }
            // Unknown layer ids, including Guid.Empty, get a checker that always fails rather than
            // an exception.
            return FixedResultChecker.AlwaysFail;
        }
    }
}
