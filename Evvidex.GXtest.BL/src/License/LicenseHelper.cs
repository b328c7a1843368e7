/*
 * Turns the local GXtest license check and the team development server check into
 * LicenseCheckResult values. The local check needs an authorized license. The remote check needs a
 * server URL and an available team dev client before the server is asked whether it allows GXtest.
 * Exceptions are logged and reported as LicenseErrorLocal.
 */
using System;
using Artech.Architecture.BL.Framework.Services;
using Artech.Common.Helpers.Protection;
using Artech.Common.Exceptions;
using Evvidex.GXtest.BL.Utils;

namespace Evvidex.GXtest.BL.License
{
    internal static class LicenseHelper
    {
        internal static LicenseCheckResult CheckLocalLicense()
        {
            if (!HasLocalLicense())
            {
                return LicenseCheckResult.LicenseErrorLocal;
            }
            return LicenseCheckResult.Success;
        }

        internal static LicenseCheckResult CheckRemoteLicense(string serverURL, string user, string password)
        {
            LicenseCheckResult result;
            // On failure, result holds the specific reason that HasRemoteLicense set.
            if (!HasRemoteLicense(serverURL, user, password, out result))
            {
                return result;
            }
            return LicenseCheckResult.Success;
        }

        private static bool HasLocalLicense()
        {
            try
            {
                LicenseInfo licenseInfo = Artech.Core.Connector.GetGXtestLicense();
                return (licenseInfo != null && licenseInfo.IsAuthorized);
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.Message);
                ExceptionManager.LogException(e);
                return false;
            }
        }

        private static bool HasRemoteLicense(string serverURL, string user, string password, out LicenseCheckResult checkResult)
        {
            try
            {
                // A missing URL or an unavailable client is reported as no linked server, and the
                // server is never contacted.
                if (string.IsNullOrEmpty(serverURL) || !BLServices.IsTeamDevClientAvailable)
                {
                    checkResult = LicenseCheckResult.LicenseErrorNoServerLinked;
                    return false;
                }

                // This is set in advance, so a false answer from the server reads as a server
                // without a license.
                checkResult = LicenseCheckResult.LicenseErrorServerWithoutLicense;
                return BLServices.TeamDevClient.GetServerAllowsGXtest(serverURL, user, password);
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.Message);
                ExceptionManager.LogException(e);
                // Errors during the remote check are reported as a local license error.
                checkResult = LicenseCheckResult.LicenseErrorLocal;
                return false;
            }
        }
    }
}
