/*
 * Selenium driver options that collect arbitrary capabilities by name and copy them onto the
 * generated capability set.
 */
using System.Collections.Generic;

using OpenQA.Selenium;

namespace Evvidex.GXtest.Webdriver.Dotnet
{
	internal class RemoteOptions : DriverOptions
	{
		private Dictionary<string, object> additionalCapabilities = new Dictionary<string, object>();

		public override void AddAdditionalCapability(string capabilityName, object capabilityValue)
		{
			// Indexer assignment replaces an earlier value under the same name instead of
			// throwing.
			additionalCapabilities[capabilityName] = capabilityValue;
		}

		public override ICapabilities ToCapabilities()
		{
			var caps = GenerateDesiredCapabilities(false);
			foreach (var item in additionalCapabilities)
			{
				caps.SetCapability(item.Key, item.Value);
			}

			return caps;
		}
	}
}
