/*
 * Provides a DriverOptions subclass for remote sessions. It stores arbitrary capabilities by name
 * and merges them into the base capability set when the capabilities object is built.
 */
using System.Collections.Generic;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.IE;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.Extensions;
using Microsoft.Win32;
using OpenQA.Selenium.Support.UI;
using System.Drawing.Imaging;
using OpenQA.Selenium.Interactions;

// ReSharper disable once CheckNamespace
// para no cambiar este "using" tenemos que hacer esto:
namespace Evvidex.GXtest.Webdriver
{
    class RemoteOptions : DriverOptions
    {
        private Dictionary<string, object> additionalCapabilities = new Dictionary<string, object>();
        public override void AddAdditionalCapability(string capabilityName, object capabilityValue)
        {
            // Indexer assignment means a repeated name replaces the earlier value instead of
            // throwing, so the last call for a name wins.
            this.additionalCapabilities[capabilityName] = capabilityValue;
        }

        public override ICapabilities ToCapabilities()
        {
            DesiredCapabilities capabilities = this.GenerateDesiredCapabilities(false);
            
            // Extra capabilities are applied after the base ones, so a stored name that matches a
            // base capability overrides it.
            foreach (KeyValuePair<string, object> pair in this.additionalCapabilities)
            {
                capabilities.SetCapability(pair.Key, pair.Value);
            }

            return capabilities;
        }
    }    
}
