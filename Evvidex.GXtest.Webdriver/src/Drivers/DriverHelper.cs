/*
 * Turns a chosen browser and a dictionary of string capabilities into a running Selenium
 * WebDriver. The constructor picks the matching DriverOptionsExtension. It then sends each
 * capability first to TryToSetCommonCapability and, only if that returns false, to the extension's
 * own SetCapability. GetBrowserFromString maps user-typed aliases to the browser enum. An Unknown
 * result makes the constructor fall back to a remote driver at a fixed local hub URL. GetDriver
 * builds a local driver from the folder that GetDriversFolder resolves, or a RemoteWebDriver from
 * the stored URL. It retries starts that fail for reasons other than session creation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.Common.Utils;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Edge;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.IE;
using OpenQA.Selenium.Remote;

namespace Evvidex.GXtest.Webdriver.Drivers
{
    internal class DriverHelper
    {
        /// <summary>
        /// This can differ from the constructor argument, because Unknown is stored as Remote.
        /// </summary>
        private readonly Enums.Browser browser;
        private readonly string remoteUrl;
        /// <summary>
        /// GetDriver casts Options to the concrete options type. The cast matches because both
        /// switches key on the same stored browser value.
        /// </summary>
        private readonly DriverOptionsExtension driverOptions;
        
        internal DriverHelper(Enums.Browser browser, Dictionary<string, string> caps, string remoteUrl)
        {
            this.browser = browser;
            this.remoteUrl = remoteUrl;

            // The parameter itself is reassigned here, so the switch below never sees Unknown on
            // this path. The remote URL argument is replaced by the default hub address.
            if (browser == Enums.Browser.Unknown)
            {
                browser = Enums.Browser.Remote;
                this.browser = browser;
                this.remoteUrl = "http://localhost:4444/wd/hub";
            }

            switch (browser)
            {
                case Enums.Browser.Chrome:
                    driverOptions = new ChromeDriverOptionsExtension();
                    break;
                case Enums.Browser.ChromeHeadless:
                    driverOptions = new ChromeDriverOptionsExtension();
                    // Headless Chrome is plain Chrome options plus one command-line argument.
                    // GetDriver starts both values with chromedriver.
                    driverOptions.SetCapability("browsercommandlinearguments", "--headless");
                    break;
                case Enums.Browser.Firefox:
                    driverOptions = new FirefoxDriverOptionsExtension();
                    break;
                case Enums.Browser.Edge:
                    driverOptions = new EdgeDriverOptionsExtension();
                    break;
                case Enums.Browser.InternetExplorer:
                    driverOptions = new InternetExplorerDriverOptionsExtension();
                    break;
                case Enums.Browser.Remote:
                    driverOptions = new RemoteOptionsExtension();
                    break;
                case Enums.Browser.Unknown:
                    throw new ArgumentException("Unknown browser");
            } 

            // A null or empty dictionary skips this step and leaves the browser defaults from the
            // extension constructor.
            if (caps?.Count > 0)
            {
                foreach (KeyValuePair<string, string> cap in caps)
                {
                    // The common check runs first, so a key it handles never reaches the
                    // browser-specific switch. For example, "nativeevents" becomes an additional
                    // option even for Internet Explorer, which has its own case for that name.
                    if (!TryToSetCommonCapability(cap.Key, cap.Value))
                    {
                        driverOptions.SetCapability(cap.Key, cap.Value);
                    }
                }
            }

        }

        /// <summary>
        /// The input is trimmed and lowered before matching, so " FF " gives Firefox and "Google
        /// Chrome" gives Chrome. Null, empty or unrecognised text gives Unknown.
        /// </summary>
        internal static Enums.Browser GetBrowserFromString(string? browser)
        {
            if (string.IsNullOrEmpty(browser)) return Enums.Browser.Unknown;

            switch (browser.Trim().ToLower())
            {
                case "chromeheadless":
                    return Enums.Browser.ChromeHeadless;
                case "chrome":
                case "ch":
                case "c":
                case "googlechrome":
                case "google chrome":
                case "gc":
                case "google":
                case "g":
                    return Enums.Browser.Chrome;
                case "firefox":
                case "mozilla firefox":
                case "mozilla":
                case "ff":
                case "f":
                case "mf":
                    return Enums.Browser.Firefox;	   
                case "ie":
                case "internetexplorer":
                case "internet explorer":
                case "explorer":
                    return Enums.Browser.InternetExplorer;
                case "edge":
                case "me":
                case "microsoft edge":
                case "microsoftedge":
                    return Enums.Browser.Edge;
                case "remote":
                case "remoto":
                case "remotewebdriver":
                    return Enums.Browser.Remote;
                    default: return Enums.Browser.Unknown;
            }

        }

        /// <summary>
        /// With no folder given, the driver executables are looked up in a "bin" folder under the
        /// current working directory. The loop allows three attempts, with retries at 0, 1 and 2. A
        /// session-not-created failure is rethrown at once. Any other failure is retried until the
        /// third attempt, whose exception is rethrown.
        /// </summary>
        internal WebDriver GetDriver(string? driversPath)
        {
            string programName = string.Empty;
            if (string.IsNullOrEmpty(driversPath))
            {
                // Only the local branches use this path. The remote branch uses remoteUrl instead.
                driversPath = Path.Combine(Directory.GetCurrentDirectory(), "bin");
            }
            int retries = 0;
            const int MAX_RETRIES = 2;
            while (retries <= MAX_RETRIES)
            {
                try
                {

                    switch (browser)
                    {
                        case Enums.Browser.Chrome:
                        case Enums.Browser.ChromeHeadless:
                            programName = "chromedriver";
                            // programName is set before the constructor call, so the catch block
                            // knows which driver process to kill if this start fails.
                            return new ChromeDriver(GetDriversFolder(driversPath, programName), (ChromeOptions)driverOptions.Options);
                        case Enums.Browser.Firefox:
                            programName = "geckodriver";
                            return new FirefoxDriver(GetDriversFolder(driversPath, programName), (FirefoxOptions)driverOptions.Options);
                        case Enums.Browser.Edge:
                            programName = "msedgedriver";
                            return new EdgeDriver(GetDriversFolder(driversPath, programName), (EdgeOptions)driverOptions.Options);
                        case Enums.Browser.InternetExplorer:
                            programName = "IEDriverServer";
                            return new InternetExplorerDriver(GetDriversFolder(driversPath, programName), (InternetExplorerOptions)driverOptions.Options);
                        case Enums.Browser.Remote:
                            // The remote branch uses the options as they are, with no cast,
                            // because RemoteWebDriver accepts any DriverOptions.
                            return new RemoteWebDriver(new Uri(remoteUrl), driverOptions.Options!);
                    }
                }
                catch (Exception e)
                {
                    // A session-not-created failure is not retried. The leftover driver processes
                    // are killed and the original exception is rethrown with its stack intact.
                    if (e is InvalidOperationException && e.Message.Contains("SessionNotCreated"))
                    {
                        Logger.GetLogger().LogError($"Could not start {browser} browser. Check the following article for compatibility issues: https://wiki.genexus.com/commwiki/servlet/wiki?46393");
                        Evvidex.GXtest.Common.Utils.Utils.KillProcesses(programName);
                        throw;
                    } 
                    else
                    {
                        // Any other failure is rethrown only when retries has reached 2, that is,
                        // on the third attempt. Otherwise it is logged at debug level and the loop
                        // goes round again.
                        if (retries == MAX_RETRIES)
                        {
                            throw;
                        }
                        else
                        {
                            Logger.GetLogger().LogDebug($"Could not start {browser} browser: {e.Message}. Retrying...");
                        }
                        retries++;
                        // Driver processes left by the failed attempt are killed by program name
                        // before the next start.
                        Evvidex.GXtest.Common.Utils.Utils.KillProcesses(programName);
                    }
                }
            }
            return null;
            
        }

        /// <summary>
        /// Returns the given folder when it holds the executable with or without ".exe". Otherwise
        /// it returns the first PATH entry that holds the bare program name. If neither is found,
        /// it returns the given folder unchanged.
        /// </summary>
        private static string GetDriversFolder(string driversPath, string programName)
        {
            // The drivers folder has no driver: use the one on the PATH (e.g. Debian's chromium-driver)
            if (File.Exists(Path.Combine(driversPath, programName)) || File.Exists(Path.Combine(driversPath, programName + ".exe"))) return driversPath;
            // A missing PATH variable is treated as empty, and empty entries produced by the split
            // are skipped.
            foreach (string folder in (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator))
            {
                if (!string.IsNullOrEmpty(folder) && File.Exists(Path.Combine(folder, programName))) return folder;
            }
            return driversPath;
        }

        /// <summary>
        /// Returns true whenever the key is recognised, including the keys that are only logged as
        /// errors ("browsername", "proxy", "timeouts"). Those are consumed without setting
        /// anything. Only unmatched keys return false and go on to the browser-specific handler.
        /// </summary>
        internal bool TryToSetCommonCapability(string capabilityName, string capabilityValue)
        {
            switch (capabilityName.ToLower())
            {
                case "acceptinsecurecertificates":
                case "acceptinsecurecerts":
                    // bool.Parse throws FormatException for any value other than "true" or
                    // "false", and that exception leaves the DriverHelper constructor.
                    driverOptions.Options!.AcceptInsecureCertificates = bool.Parse(capabilityValue);
                    break;
                case "browsername":
                    Logger.GetLogger().LogError("Browser name capability must be set using SetBrowser command");
                    break;
                case "browserversion":
                case "version":
                    driverOptions.Options!.BrowserVersion = capabilityValue;
                    break;
                case "enableprofiling":
                case "webdriver.logging.profiler.enabled":
                case "handlesalerts":
                case "supportsapplicationcache":
                case "applicationcacheenabled":
                case "supportsfindingbycss":
                case "cssselectorsenabled":
                case "supportslocationcontext":
                case "locationcontextenabled":
                case "supportswebstorage":
                case "webstorageenabled":
                case "takesscreenshot":
                case "acceptsslcertificates":
                case "acceptsslcerts":
                case "disableoverlappedelementcheck":
                case "overlappingcheckdisabled":
                case "hasnativeevents":
                case "nativeevents":
                case "isjavascriptenabled":
                case "javascriptenabled":
                case "rotatable":
                case "setwindowrect":
                    // The key is stored with the letter case the caller used, not the lowered form
                    // used for matching.
                    driverOptions.Options!.AddAdditionalOption(capabilityName, bool.Parse(capabilityValue));
                    break;
                case "loggingpreferences":
                case "loggingprefs":
                    // The value must look like "type=level". For example, "browser=Warning" sets
                    // log type "browser" to LogLevel.Warning. A value without "=" makes pref[1]
                    // throw IndexOutOfRangeException, and Enum.Parse here matches member names
                    // case-sensitively.
                    string[] pref = capabilityValue.Split('=');
                    driverOptions.Options!.SetLoggingPreference(pref[0], (LogLevel)Enum.Parse(typeof(LogLevel), pref[1]));
                    break;
                case "pageloadstrategy":
                    // Enum.Parse without an ignore-case flag needs the exact member name, such as
                    // "Eager". A numeric string is also accepted as the underlying value.
                    driverOptions.Options!.PageLoadStrategy = (PageLoadStrategy)Enum.Parse(typeof(PageLoadStrategy), capabilityValue);
                    break;
                case "platformname":
                    driverOptions.Options!.PlatformName = capabilityValue;
                    break;
                case "proxy":
                    Logger.GetLogger().LogError("Setting a proxy is not supported");
                    break;
                case "timeouts":
                    Logger.GetLogger().LogError("Timeouts must be set using SetPageLoadTimeout, SetExplicitTimeout, and SetImplicitTimeout commands");
                    break;
                case "unhandledpromptbehavior":
                case "unhandledpromptbehaviour":
                case "unexpectedalertbehavior":
                case "unexpectedalertbehaviour":
                    // The value must be an exact UnhandledPromptBehavior member name. It replaces
                    // the Ignore default that the browser extensions set in their constructors.
                    driverOptions.Options!.UnhandledPromptBehavior = (UnhandledPromptBehavior)Enum.Parse(typeof(UnhandledPromptBehavior), capabilityValue);
                    break;
                default:
                        return false;
                    
            }
            return true;

        }
    }
}
