/*
 * Wraps a ChromeOptions object so that capabilities given as name and value strings can be applied
 * to it. It starts from defaults that accept insecure certificates and ignore unhandled prompts.
 * The constructor gives the base Options property the same instance, so setters that go through
 * the base change this object too. Any name SetCapability does not match falls through to the base
 * class, which stores it as an additional option.
 */
using System;
using Evvidex.GXtest.Common.Utils;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;

namespace Evvidex.GXtest.Webdriver.Drivers
{
    internal class ChromeDriverOptionsExtension : DriverOptionsExtension
    {
        private readonly ChromeOptions options;
        
        public ChromeDriverOptionsExtension()
        {
            this.options = new()
            {
                AcceptInsecureCertificates = true,
                UnhandledPromptBehavior = UnhandledPromptBehavior.Ignore,
            };

            // The base property and this field point to one object, so the casts in
            // DriverHelper.GetDriver and its common capability setters all work on these options.
            Options = this.options;
        }

        internal override void SetCapability(string capability, string value)
        {
            // Keys are lowered before matching, so "BinaryLocation" and "binarylocation" go to the
            // same case. "usespeccompliantprotocol" is accepted and does nothing.
            switch(capability.ToLower())
            {
                case "addextension":
                    options.AddExtension(value);
                    break;
                case "addencodedextension":
                    options.AddEncodedExtension(value);
                    break;
                case "binarylocation":
                case "browserexecutablelocation":
                    options.BinaryLocation = value;
                    break;
                case "leavebrowserrunning":
                    // bool.Parse accepts only "true" or "false" in any letter case. Any other
                    // value throws FormatException.
                    options.LeaveBrowserRunning = bool.Parse(value);
                    break;
                case "usespeccompliantprotocol":
                    break;
                case "browsercommandlinearguments":
                    // Splitting on single spaces and dropping empty entries turns "--headless
                    // --incognito" into two arguments. A quoted argument that contains a space is
                    // split as well.
                    options.AddArguments(value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    break;
                default:
                    SetUnknownCapability(capability, value);
                    break;
            }
        }
    }
}
