/*
 * Declares the contract for checking a license against an operation context.
 */
namespace Evvidex.GXtest.BL.License
{
    internal interface ILicenseChecker
    {
        LicenseCheckResult CheckLicense(OperationContext context);
    }
}
