/*
 * Decides the license result from the KB in the operation context, checking in this order: a
 * missing KB fails locally, a hosted KB checks the local license, an unlinked KB fails, and any
 * other KB checks the remote server with the team URL, user and password.
 */
using Evvidex.GXtest.Common;
using Artech.Architecture.Common.Objects;
using Artech.Common.Strings;
using Artech.Genexus.Common.Helpers;

namespace Evvidex.GXtest.BL.License
{
    abstract class LicenseChecker : ILicenseChecker
    {
        public virtual LicenseCheckResult CheckLicense(OperationContext context)
        {
            if (context.KB == null)
            {
                return LicenseCheckResult.LicenseErrorLocal;
            }

            if (KBPropertiesHelper.IsHostedKB(context.KB))
            {
                return LicenseHelper.CheckLocalLicense();
            }

            if (!KBPropertiesHelper.IsLinkedKB(context.KB))
            {
                return LicenseCheckResult.LicenseErrorNoServerLinked;
            }

            return LicenseHelper.CheckRemoteLicense(context.TeamDevData.Url, context.TeamDevData.User, context.TeamDevData.Password);
        }
    }
}
