/*
 * Provides one shared PremiumLayerChecker as Checker; checking comes from LicenseChecker.
 */
namespace Evvidex.GXtest.BL.License
{
    internal class PremiumLayerChecker : LicenseChecker
    {
        internal static ILicenseChecker Checker { get; } = new PremiumLayerChecker();
    }
}
