/*
 * Provides a license checker that applies the inherited KB-based license rules unchanged and
 * exposes it as one shared instance through Checker.
 */
using Evvidex.GXtest.Common;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Helpers;

namespace Evvidex.GXtest.BL.License
{
    class BasicLayerChecker : LicenseChecker
    {
        public override LicenseCheckResult CheckLicense(OperationContext context)
        {
            return base.CheckLicense(context);
        }

        internal static ILicenseChecker Checker { get; } = new BasicLayerChecker();
    }
}
