/*
 * Holds the outcome of a license check as a numeric code and a message, with shared preset results
 * for success and for each failure reason.
 */
using Artech.Common.Strings;
using Artech.Architecture.Common.Services;
using Artech.Genexus.Common.Helpers;
using Artech.Genexus.Common.Services.Licensing;
using Evvidex.GXtest.Common;

namespace Evvidex.GXtest.BL.License
{
    public class LicenseCheckResult
    {

        public enum ErrorCode
        {
            NoError = 0,
            LicenseError = 1
        }

        /// <summary>
        /// With no arguments this builds a success result with code 0 and an empty message,
        /// matching Success.
        /// </summary>
        public LicenseCheckResult(int errorCode = 0, string message = "")
        {
            Code = errorCode;
            Message = message;
        }

        public int Code { get; protected set; }
        public string Message { get; protected set; } = string.Empty;

        /// <summary>
        /// Only code 0 counts as success; every preset failure uses code 1 and differs from the
        /// others only in its message, so callers must read Message to tell them apart.
        /// </summary>
        public bool OK => (Code == 0);

        public static LicenseCheckResult Success = new LicenseCheckResult();
        public static LicenseCheckResult LicenseErrorServerWithoutLicense = new LicenseCheckResult(errorCode: 1, message: Messages.ServerHasNoLicense);
        public static LicenseCheckResult LicenseErrorNoServerLinked = new LicenseCheckResult(errorCode: 1, message: Messages.NoServerLinked);
        public static LicenseCheckResult LicenseErrorLocal = new LicenseCheckResult(errorCode: 1, message: Messages.LicenseError);
        public static LicenseCheckResult LicenseErrorEmptyCredentials = new LicenseCheckResult(errorCode: 1, message: Messages.EmptyCredentials);
    }
}
