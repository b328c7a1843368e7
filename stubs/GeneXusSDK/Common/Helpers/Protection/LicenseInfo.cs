// Stand-in for the licence information of the GeneXus SDK (Artech.Common.Helpers.Protection).
namespace Artech.Common.Helpers.Protection
{
    public class LicenseInfo
    {
        public LicenseInfo(string product, bool isAuthorized)
        {
            Product = product;
            IsAuthorized = isAuthorized;
        }

        public string Product { get; }
        public bool IsAuthorized { get; }
    }
}
