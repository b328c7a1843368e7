/*
 * The remote-session handler. It wraps a RemoteOptions as the base Options and sends every
 * capability straight to SetUnknownCapability, so remote keys get no browser-specific mapping.
 */
using OpenQA.Selenium;

namespace Evvidex.GXtest.Webdriver.Drivers
{
    internal class RemoteOptionsExtension : DriverOptionsExtension
    {
        private readonly RemoteOptions options;
        
        public RemoteOptionsExtension()
        {
            this.options = new RemoteOptions();
            Options = this.options;
        }

        internal override void SetCapability(string capability, string value)
        {
            SetUnknownCapability(capability, value);
        }
    }
}
