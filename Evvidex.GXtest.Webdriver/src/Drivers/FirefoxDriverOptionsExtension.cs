/*
 * Wraps a FirefoxOptions object whose defaults set driver logging to Error, accept insecure
 * certificates and ignore unhandled prompts. The constructor gives the base Options the same
 * instance. SetCapability lowers each key and handles the executable location, log level and
 * command-line arguments. Every other name goes to SetUnknownCapability.
 */
using OpenQA.Selenium;
using OpenQA.Selenium.Firefox;

namespace Evvidex.GXtest.Webdriver.Drivers
{
    internal class FirefoxDriverOptionsExtension : DriverOptionsExtension
    {
        private readonly FirefoxOptions options;
        
        public FirefoxDriverOptionsExtension()
        {

            this.options = new()
            {
                LogLevel = FirefoxDriverLogLevel.Error,
                AcceptInsecureCertificates = true,
                UnhandledPromptBehavior = UnhandledPromptBehavior.Ignore,
            };

            Options = this.options;
        }

        internal override void SetCapability(string capability, string value)
        {
            switch (capability.ToLower())
            {
                case "binarylocation":
                case "browserexecutablelocation":
                    options.BrowserExecutableLocation = value;
                    break;
                case "loglevel":
                    // Enum.Parse here is case-sensitive, so the value must be an exact
                    // FirefoxDriverLogLevel member name such as "Debug".
                    options.LogLevel = (FirefoxDriverLogLevel)System.Enum.Parse(typeof(FirefoxDriverLogLevel), value);
                    break;
                case "browsercommandlinearguments":
                    options.AddArguments(value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    break;
                default:
                    SetUnknownCapability(capability, value);
                    break;
            }
        }
    }
}
