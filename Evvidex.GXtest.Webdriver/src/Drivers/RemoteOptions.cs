/*
 * A minimal DriverOptions used for remote sessions. ToCapabilities generates the base desired
 * capabilities and then writes each entry of its private additionalCapabilities dictionary into
 * them before returning.
 */
using System;
using System.Collections.Generic;
using OpenQA.Selenium;

namespace Evvidex.GXtest.Webdriver.Drivers
{
    internal class RemoteOptions : DriverOptions
    {
        Dictionary<string, object?> additionalCapabilities = new();

        public override ICapabilities ToCapabilities()
        {
            IWritableCapabilities desiredCapabilities = this.GenerateDesiredCapabilities(false);

            foreach (KeyValuePair<string, object?> pair in this.additionalCapabilities)
            { 
                desiredCapabilities.SetCapability(pair.Key, pair.Value);
            }

            return desiredCapabilities;
        }
    }
}
