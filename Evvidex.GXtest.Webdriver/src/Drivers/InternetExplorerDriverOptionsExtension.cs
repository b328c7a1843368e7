/*
 * Wraps an InternetExplorerOptions object and maps many IE-specific capability names, several of
 * them with an "ie." prefixed alias, onto its typed properties. Unlike the other browser handlers,
 * the defaults do not set AcceptInsecureCertificates. They ignore the zoom level, ignore the
 * protected-mode settings and ignore unhandled prompts. The constructor gives the base Options the
 * same instance. Unmatched names go to SetUnknownCapability.
 */
using OpenQA.Selenium;
using OpenQA.Selenium.IE;

namespace Evvidex.GXtest.Webdriver.Drivers
{
    internal class InternetExplorerDriverOptionsExtension : DriverOptionsExtension
    {
        private readonly InternetExplorerOptions options;
        
        public InternetExplorerDriverOptionsExtension()
        {

            this.options = new()
            {
                IgnoreZoomLevel = true,
                IntroduceInstabilityByIgnoringProtectedModeSettings = true,
                UnhandledPromptBehavior = UnhandledPromptBehavior.Ignore,
            };

            Options = this.options;
        }

        /// <summary>
        /// Keys are lowered before matching. The boolean cases use bool.Parse, which throws
        /// FormatException for values other than "true" or "false", and the enum case uses
        /// case-sensitive member names.
        /// </summary>
        internal override void SetCapability(string capability, string value)
        {
            switch (capability.ToLower())
            {
                case "elementscrollbehavior":
                case "elementscrollbehaviour":
                    // Needs an exact InternetExplorerElementScrollBehavior member name, or its
                    // numeric value.
                    options.ElementScrollBehavior = (InternetExplorerElementScrollBehavior)System.Enum.Parse(typeof(InternetExplorerElementScrollBehavior), value);
                    break;
                case "initialbrowserurl":
                    options.InitialBrowserUrl = value;
                    break;
                case "browsercommandlinearguments":
                    // Unlike the other browsers, the whole string is passed as one value and is
                    // not split on spaces.
                    options.BrowserCommandLineArguments = value;
                    break;
                case "forcecreateprocessapi":
                case "ie.forcecreateprocessapi":
                    options.ForceCreateProcessApi = bool.Parse(value);
                    break;
                case "forceshellwindowsapi":
                case "ie.forceshellwindowsapi":
                    options.ForceShellWindowsApi = bool.Parse(value);
                    break;
                case "requirewindowfocus":
                    options.RequireWindowFocus = bool.Parse(value);
                    break;
                case "introduceinstabilitybyignoringprotectedmodesettings":
                case "ignoreprotectedmodesettings":
                    // Passing "false" turns off the protected-mode default set in the constructor.
                    options.IntroduceInstabilityByIgnoringProtectedModeSettings = bool.Parse(value);
                    break;
                case "ignorezoomlevel":
                case "ignorezoomsetting":
                    // Passing "false" turns off the zoom-level default set in the constructor.
                    options.IgnoreZoomLevel = bool.Parse(value);
                    break;
                case "ensurecleansession":
                case "ie.ensurecleansession":
                    options.EnsureCleanSession = bool.Parse(value);
                    break;
                case "enablepersistenthover":
                    options.EnablePersistentHover = bool.Parse(value);
                    break;
                case "enablenativeevents":
                // When the capability comes through DriverHelper, "nativeevents" is consumed by
                // the common handler first, so only "enablenativeevents" reaches this case from
                // there.
                case "nativeevents":
                    options.EnableNativeEvents = bool.Parse(value);
                    break;
                case "fileuploaddialogtimeout":
                    // TimeSpan.Parse reads "00:00:30" as thirty seconds, but reads a bare "30" as
                    // thirty days.
                    options.FileUploadDialogTimeout = System.TimeSpan.Parse(value);
                    break;
                case "browserattachtimeout":
                    options.BrowserAttachTimeout = System.TimeSpan.Parse(value);
                    break;
                default:
                    SetUnknownCapability(capability, value);
                    break;
            }
        }
    }
}
