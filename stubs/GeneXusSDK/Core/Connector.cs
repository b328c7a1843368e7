// Stand-in for the local licensing connector of the GeneXus SDK (Artech.Core): the stand-in has no licence, so it always refuses.
using Artech.Common.Helpers.Protection;

namespace Artech.Core
{
    public static class Connector
    {
        /// <summary>The GXtest licence of this machine: never authorized in the stand-in.</summary>
        public static LicenseInfo GetGXtestLicense()
        {
            return new LicenseInfo("GXtest", false);
        }
    }
}
