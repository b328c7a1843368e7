/*
 * Base for the per-browser capability handlers. Each subclass owns a concrete options object and
 * exposes it through Options. SetUnknownCapability stores names the subclass does not recognise as
 * additional options, as a bool when the value parses as one and as a string otherwise.
 */
using OpenQA.Selenium;

namespace Evvidex.GXtest.Webdriver.Drivers
{
    internal abstract class DriverOptionsExtension
    {
        internal DriverOptions? Options { get; set; }

        internal abstract void SetCapability(string capability, string value);

        internal void SetUnknownCapability(string capability, string value)
        {
            if (bool.TryParse(value, out bool boolValue))
            {
                Options!.AddAdditionalOption(capability, boolValue);
            }
            else
            {
                Options!.AddAdditionalOption(capability, value);
            }
        }
    }
}
