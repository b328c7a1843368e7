/*
 * Base class for the GXtest MSBuild tasks, adding a lazily created operation context and a license
 * check that uses it.
 */
using System;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.Utils;
using Artech.MsBuild.Common;

namespace Evvidex.GXtest.Tasks
{
    public abstract class GXtestLicensedTask : GeneXusServerTask
    {
        /// <summary>
        /// Initializes the context with server configuration parameters
        /// </summary>
        private OperationContext context;

        protected OperationContext Context
        {
            get
            {
                // Built from NewData on first access and reused for the rest of the task.
                if (context == null)
                {
                    context = new OperationContext(NewData);
                }

                return context;
            }
        }
        
        protected bool CheckLicense(Guid licenseLayer, out string message)
        {
            // Missing credentials are reported, but the license check still runs, and its result
            // alone decides the return value.
            if (string.IsNullOrEmpty(ServerUserName) || string.IsNullOrEmpty(ServerPassword))
            {
                ConsoleLog.AddErrorMessage(LicenseCheckResult.LicenseErrorEmptyCredentials.Message, true, true);
            }
            //Check license
            var lResult = LicenseManager.CheckLicense(Context, licenseLayer);
            message = lResult.Message;
            return lResult.OK;
        }
    }
}
