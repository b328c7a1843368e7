/*
 * Provides two shared license checkers whose answer ignores the operation context: AlwaysAllow
 * always succeeds and AlwaysFail always reports the local license error.
 */
using Evvidex.GXtest.Common;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Helpers;

namespace Evvidex.GXtest.BL.License
{
    class FixedResultChecker : LicenseChecker
    {
        bool fixedResult;

        protected FixedResultChecker(bool fixedResult)
        {
            this.fixedResult = fixedResult;
        }

        public override LicenseCheckResult CheckLicense(OperationContext context)
        {
            // The KB and team data in context are never read; only the flag set at construction
            // decides the result.
            if (!fixedResult)
            {
                return LicenseCheckResult.LicenseErrorLocal;
            }

            return LicenseCheckResult.Success;
        }
        internal static ILicenseChecker AlwaysAllow { get; } = new FixedResultChecker(true);
        internal static ILicenseChecker AlwaysFail { get; } = new FixedResultChecker(false);
    }
}
