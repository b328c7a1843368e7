using Castle.Core.Internal;
using OpenQA.Selenium;
using OpenQA.Selenium.Appium;
using OpenQA.Selenium.Appium.Android;
using OpenQA.Selenium.Appium.iOS;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Edge;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.IE;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.Extensions;
using OpenQA.Selenium.Support.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Evvidex.GXtest.Webdriver.Dotnet
{
    /// <summary>
    /// One instance holds a single driver session together with the browser choice, timeouts, frame
    /// flag and window name bindings that every command reads; no member takes a lock, so commands
    /// issued concurrently on one instance would share the driver and these fields unguarded.
    /// </summary>
    public class UITest
    {
        /// <summary>
        /// Null until Start assigns it from GetDriver; Maximize, the timeout setters and Destroy
        /// test for null, while the element, navigation and query commands assume Start has already
        /// run.
        /// </summary>
        private RemoteWebDriver driver;
        /// <summary>
        /// Set by Start and cleared by End or SilentEnd, so a second End call does nothing; the
        /// finalizer does not consult it and calls Destroy whenever a driver exists.
        /// </summary>
        private bool running;
        /// <summary>
        /// Chosen by SetBrowser and read again by Start, GetDriver and several commands: IE always
        /// takes the script path in Type, Firefox inside a frame clicks by script, Chrome rewrites
        /// some link text lookups, and Android and iOS skip window maximizing.
        /// </summary>
        private Utils.Browser browser;
        /// <summary>
        /// Hub address used only when the browser kind is Remote, Android or iOS; SetBrowser fills
        /// it for the mobile kinds and Start fills a localhost default for Remote when it is still
        /// null or empty.
        /// </summary>
        private string remoteUrl;
        /// <summary>
        /// Created fresh by every SetBrowser call, so capabilities added earlier are lost if
        /// SetBrowser, or SetRemoteWebDriver for a desktop kind, runs afterwards. GetDriver casts
        /// it to the concrete options type matching browser, which holds because SetBrowser assigns
        /// both together.
        /// </summary>
        private DriverOptions driverOptions;
        /// <summary>
        /// Filled once by Start together with waitFileScript: when a file named wait.js exists in
        /// the current working directory, its text replaces the built-in readiness script in
        /// GetGeneXusReady for the rest of the session.
        /// </summary>
        private bool waitFileExists;
        /// <summary>
        /// True after switching into a frame by name, index or to the parent, false after returning
        /// to the top document; ClickElement reads it to choose a script click on Firefox.
        /// </summary>
        private bool iframe;
        /// <summary>
        /// Prefix joined to relative URLs in Go by plain concatenation, so it needs its own
        /// trailing slash when paths are given without a leading one.
        /// </summary>
        private string baseUrl = "";
        /// <summary>
        /// Seconds; used only by WaitBy when Explicit is true, which is the case for the public
        /// Wait* commands.
        /// </summary>
        private double explicitWaitTimeout = 10;
        /// <summary>
        /// Seconds; sets the driver implicit wait, the retry window of Action and Function, the
        /// readiness wait in WaitGeneXus, the element wait behind GXGetElementBy and the command
        /// timeout given to the Appium drivers. With the default 10, each of these windows is 10000
        /// ms.
        /// </summary>
        private double implicitWaitTimeout = 10;
        /// <summary>
        /// Seconds; applied to the driver by Start, or immediately by SetPageLoadTimeout when a
        /// driver already exists.
        /// </summary>
        private double pageLoadTimeout = 60.0;
        private string waitFileScript = "";
        /// <summary>
        /// Maps whole-text tokens such as {ENTER} to Selenium key codes; filled once by InitKeysMap
        /// from the constructor and consulted by ApplyKeys.
        /// </summary>
        private Dictionary<string, string> keysMap = new Dictionary<string, string>();
        /// <summary>
        /// Binds synthetic names starting with win_ser_ to real window handles; an entry is added
        /// on the first switch to that name and reused afterwards, and no code removes entries.
        /// </summary>
        private Dictionary<string, string> windows = new Dictionary<string, string>();
        /// <summary>
        /// Receives one Item per reported command; created in the constructor and used by every
        /// reporting path.
        /// </summary>
        private XMLReporter xmlReporter;
        /// <summary>
        /// Fills the key map and creates the reporter from the text of executingEnvPath.gxtest in
        /// the user's application data folder; File.ReadAllText throws when that file is missing,
        /// so construction fails rather than running without a reporter.
        /// </summary>
        public UITest()
        {
            InitKeysMap();
            xmlReporter = new XMLReporter(File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "executingEnvPath.gxtest")));
		}
        /// <summary>
        /// Quits a driver still held when the object is collected; Destroy is told it runs on
        /// dispose so it skips the readiness wait, and any exception is logged here because an
        /// exception escaping a finalizer would end the process.
        /// </summary>
        ~UITest()
        {
            try
            {
                Destroy(/* onDispose */ true);
            }
            catch (Exception ex)
            {
                Utils.LogError("Destroy Exception: " + ex.ToString());
            }
        }
        /// <summary>
        /// Runs one text-returning step and reports it. The readiness wait is skipped when the name
        /// contains "Alert", so no page script runs while a dialog is open. func then runs inside a
        /// WebDriverWait lasting the implicit timeout: a StaleElementReferenceException is caught
        /// and NotFoundException is ignored by WebDriverWait by default, so both make it poll
        /// again, while any other exception leaves at once. Failures, including the wait's own
        /// timeout, are logged by ProcessError, reported and rethrown; success logs and reports OK
        /// with the text as Obtained.
        /// </summary>
        private String Action(String nameAndParams, Func<String> func)
        {
            bool actionOk = false;
            String returnValue = "";
            Item command = new Item(nameAndParams);
            DateTime commandStart = DateTime.Now;
            try
            {
                if (!nameAndParams.Contains("Alert"))
                {
                    WaitGeneXus();
                }
                // Milliseconds are derived from seconds, e.g. an implicit timeout of 2.5 gives
                // (int)2500.0 = 2500 ms.
                new WebDriverWait(driver, TimeSpan.FromMilliseconds((int)(implicitWaitTimeout * 1000))).Until((funcOk) =>
                {
                    try
                    {
                        Utils.LogAction(nameAndParams + " started");
                        returnValue = func();
                        actionOk = true;
                        return true;
                    }
                    catch (StaleElementReferenceException)
                    {
                        actionOk = false;
                        return false;
                    }
                });
            }
            catch (Exception exc)
            {
                // The elapsed time here covers the readiness wait and every retry, not just the
                // final attempt.
                ProcessError(exc, DateTime.Now - commandStart, ref command);
                xmlReporter.ReportCommandResult(command);
                throw exc;
            }
            // Elapsed is truncated to whole milliseconds, e.g. 1234.9 ms is stored as 1234.
            TimeSpan actionTime = (DateTime.Now - commandStart);
            command.Elapsed = (int)actionTime.TotalMilliseconds;
            if (actionOk)
            {
                // The returned text is appended only when non-empty, e.g. GetTitle on a page
                // titled Home logs "GetTitle() => 'Home' took 85ms", while a click logs just its
                // name and time.
                Utils.LogAction($"{nameAndParams}{(string.IsNullOrEmpty(returnValue) ? "" : " => '" + returnValue + "'")} took {command.Elapsed}ms");
                command.Result = ResultType.OK;
            }
            else
            {
                ProcessError($"Action {command.NameAndParams} failed", actionTime, ref command);
            }
            command.Obtained = returnValue;
            xmlReporter.ReportCommandResult(command);
            return returnValue;
        }
        /// <summary>
        /// Same pattern as Action for steps that return a value, with two differences: the
        /// readiness wait always runs, and the lambda swallows every exception, so any failing
        /// attempt is retried until the implicit timeout ends in WebDriverTimeoutException. The
        /// lambda returns true as soon as func returns, so a false or null result ends the wait at
        /// once; only exceptions cause polling. The result is reported through Utils.ResultToString
        /// and returned as an object that callers cast.
        /// </summary>
        private Object Function(string method, Func<Object> func)
        {
            Object functionResult = null;
            Item command = new Item(method);
            DateTime commandStart = DateTime.Now;
            try
            {
                WaitGeneXus();
                new WebDriverWait(driver, TimeSpan.FromMilliseconds((int)(implicitWaitTimeout * 1000))).Until((funcOk) =>
                {
                    try
                    {
                        Utils.LogFunction(method + " started");
                        functionResult = func();
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                });
                TimeSpan actionTime = (DateTime.Now - commandStart);
                command.Elapsed = (int)actionTime.TotalMilliseconds;
                command.Result = ResultType.OK;
                command.Obtained = Utils.ResultToString(functionResult);
                Utils.LogFunction($"{method} => {command.Obtained} took {command.Elapsed}ms");
                xmlReporter.ReportCommandResult(command);
            }
            catch (Exception exc)
            {
                ProcessError(exc, DateTime.Now - commandStart, ref command);
                xmlReporter.ReportCommandResult(command);
                throw exc;
            }
            return functionResult;
        }
        /// <summary>
        /// Maps the name through Utils.GetBrowserFromString and creates the matching options
        /// object, replacing any earlier options and the capabilities added to them. Firefox
        /// options keep driver logging at error level and IE options ignore the browser zoom level.
        /// An unrecognised name throws ArgumentException.
        /// </summary>
        public void SetBrowser(String browserParam)
        {
            browser = Utils.GetBrowserFromString(browserParam);
            switch (browser)
            {
                case Utils.Browser.Chrome:
                    driverOptions = new ChromeOptions();
                    break;
                case Utils.Browser.Firefox:
                    driverOptions = new FirefoxOptions()
                    {
                        LogLevel = FirefoxDriverLogLevel.Error
                    };
                    break;
                case Utils.Browser.Edge:
                    driverOptions = new EdgeOptions();
                    break;
                case Utils.Browser.IE:
                    driverOptions = new InternetExplorerOptions()
                    {
                        IgnoreZoomLevel = true
                    };
                    break;
                case Utils.Browser.Remote:
                    driverOptions = new RemoteOptions() { };
                    break;
                // For Android and iOS the hub address is set at once to a fixed local endpoint;
                // SetRemoteWebDriver keeps the mobile kind because browser is already assigned
                // above, and a later SetRemoteWebDriver call can replace the address.
                case Utils.Browser.Android:
                    driverOptions = new RemoteOptions() { };
                    SetRemoteWebDriver("http://127.0.0.1:4723/wd/hub");
                    break;
                case Utils.Browser.iOS:
                    driverOptions = new RemoteOptions() { };
                    SetRemoteWebDriver("http://127.0.0.1:4723/wd/hub");
                    break;
                case Utils.Browser.Unknown:
                    throw new ArgumentException("Unsupported browser '" + browserParam + "'");
                default:
                    break;
            }
        }
        /// <summary>
        /// For desktop kinds this switches to Remote first, which recreates the options through
        /// SetBrowser, so it must come before AddCapability; for Android and iOS it only replaces
        /// the address. The URL is stored as given and parsed into a Uri by GetDriver at Start.
        /// </summary>
        public void SetRemoteWebDriver(String url)
        {
            if ((browser != Utils.Browser.Android) && (browser != Utils.Browser.iOS))
            {
                SetBrowser("Remote");
            }
            remoteUrl = url;
        }
        public void SetBaseURL(String url)
        {
            baseUrl = url;
            if (!(baseUrl.StartsWith("http://") || baseUrl.StartsWith("https://")))
            {
                Utils.LogWarn("Base URL property does not start with http/s");
            }
        }
        public String GetBaseURL()
        {
            return baseUrl;
        }
        /// <summary>
        /// Requires a prior SetBrowser, since driverOptions is null before it; the capability takes
        /// effect only when Start creates the driver.
        /// </summary>
        public void AddCapability(String capabilityName, String capabilityValue)
        {
            driverOptions.AddAdditionalCapability(capabilityName, capabilityValue);
        }
        /// <summary>
        /// Does nothing before Start and on Android or iOS; unlike most commands it is neither
        /// logged nor reported.
        /// </summary>
        public void Maximize()
        {
            if (driver != null)
            {
                if ((browser != Utils.Browser.Android) && (browser != Utils.Browser.iOS))
                {
                    driver.Manage().Window.Maximize();
                }
            }
        }
        /// <summary>
        /// The int is cast to ScreenshotImageFormat, so callers pass the enum's numeric value; the
        /// step is reported like any other Action and returns an empty string.
        /// </summary>
        public String TakeScreenshot(String filePath, int imageFormat = (int)ScreenshotImageFormat.Png)
        {
            return Action($"TakeScreenshot({filePath},{imageFormat})", () =>
            {
                driver.GetScreenshot().SaveAsFile(filePath, (ScreenshotImageFormat)imageFormat);
                return "";
            });
        }
        /// <summary>
        /// The stored value also sets the window of later Action, Function and readiness waits;
        /// when called before Start, Start applies it to the driver.
        /// </summary>
        public void SetImplicitWaitTimeout(double seconds)
        {
            implicitWaitTimeout = seconds;
            if (driver != null)
            {
                driver.Manage().Timeouts().ImplicitWait = TimeSpan.FromSeconds(implicitWaitTimeout);
            }
        }
        /// <summary>
        /// Takes effect on the next Wait* command; nothing is sent to the driver.
        /// </summary>
        public void SetExplicitWaitTimeout(double seconds)
        {
            explicitWaitTimeout = seconds;
        }
        /// <summary>
        /// Before Start only the value is stored; Start applies it to the new driver.
        /// </summary>
        public void SetPageLoadTimeout(double seconds)
        {
            pageLoadTimeout = seconds;
            if (driver != null)
            {
                driver.Manage().Timeouts().PageLoad = TimeSpan.FromSeconds(seconds);
            }
        }
        public String GetTitle()
        {
            return Action("GetTitle()", () =>
            {
                return driver.Title;
            });
        }
        /// <summary>
        /// Reads the innerText property after GXGetElementBy waits, up to the implicit timeout, for
        /// the page to be ready and the element to be present; the Name, CSS, XPath and LinkText
        /// variants below follow the same steps.
        /// </summary>
        public String GetTextByID(String ID)
        {
            return Action("GetTextByID(" + ID + ")", () =>
            {
                return GXGetElementBy("ID", ID).GetAttribute("innerText");
            });
        }
        public String GetTextByName(String Name)
        {
            return Action("GetTextByName(" + Name + ")", () =>
            {
                return GXGetElementBy("Name", Name).GetAttribute("innerText");
            });
        }
        public String GetTextByCSS(String CSS)
        {
            return Action("GetTextByCSS(" + CSS + ")", () =>
            {
                return GXGetElementBy("CSS", CSS).GetAttribute("innerText");
            });
        }
        public String GetTextByXPath(String XPath)
        {
            return Action("GetTextByXPath(" + XPath + ")", () =>
            {
                return GXGetElementBy("XPath", XPath).GetAttribute("innerText");
            });
        }
        public String GetTextByLinkText(String LinkText)
        {
            return Action("GetTextByLinkText(" + LinkText + ")", () =>
            {
                return GXGetElementBy("LinkText", LinkText).GetAttribute("innerText");
            });
        }
        /// <summary>
        /// Reads the value attribute through WebDriver, which gives the current content of an input
        /// rather than only the markup default; the other GetValueBy variants work the same way.
        /// </summary>
        public String GetValueByID(String ID)
        {
            return Action("GetValueByID(" + ID + ")", () =>
            {
                return GXGetElementBy("ID", ID).GetAttribute("value");
            });
        }
        public String GetValueByName(String Name)
        {
            return Action("GetValueByName(" + Name + ")", () =>
            {
                return GXGetElementBy("Name", Name).GetAttribute("value");
            });
        }
        public String GetValueByCSS(String CSS)
        {
            return Action("GetValueByCSS(" + CSS + ")", () =>
            {
                return GXGetElementBy("CSS", CSS).GetAttribute("value");
            });
        }
        public String GetValueByXPath(String XPath)
        {
            return Action("GetValueByXPath(" + XPath + ")", () =>
            {
                return GXGetElementBy("XPath", XPath).GetAttribute("value");
            });
        }
        /// <summary>
        /// The attribute name is passed straight to GetAttribute and whatever WebDriver returns
        /// becomes the Obtained text of the report.
        /// </summary>
        public String GetAttributeByID(String ID, String Attribute)
        {
            return Action("GetAttributeByID(" + ID + ", " + Attribute + ")", () =>
            {
                return GXGetElementBy("ID", ID).GetAttribute(Attribute);
            });
        }
        public String GetAttributeByName(String Name, String Attribute)
        {
            return Action("GetAttributeByName(" + Name + ", " + Attribute + ")", () =>
            {
                return GXGetElementBy("Name", Name).GetAttribute(Attribute);
            });
        }
        public String GetAttributeByCSS(String CSS, String Attribute)
        {
            return Action("GetAttributeByCSS(" + CSS + ", " + Attribute + ")", () =>
            {
                return GXGetElementBy("CSS", CSS).GetAttribute(Attribute);
            });
        }
        public String GetAttributeByXPath(String XPath, String Attribute)
        {
            return Action("GetAttributeByXPath(" + XPath + ", " + Attribute + ")", () =>
            {
                return GXGetElementBy("XPath", XPath).GetAttribute(Attribute);
            });
        }
        public String GetAttributeByLinkText(String LinkText, String Attribute)
        {
            return Action("GetAttributeByLinkText(" + LinkText + ", " + Attribute, () =>
            {
                return GXGetElementBy("LinkText", LinkText).GetAttribute(Attribute);
            });
        }
        public String GetSource()
        {
            return Action("GetSource()", () =>
            {
                return driver.PageSource;
            });
        }
        /// <summary>
        /// Copies the driver's available log type names into an array and serializes them with
        /// Utils.ConvertStringsCollectionToJSon.
        /// </summary>
        public String GetLogTypesAsJSON()
        {
            return Action("GetLogTypesAsJSON()", () =>
            {
                List<String> logs = new List<String>();
                foreach (var log in driver.Manage().Logs.AvailableLogTypes)
                {
                    logs.Add(log);
                }
                return Utils.ConvertStringsCollectionToJSon(logs.ToArray());
            });
        }
        /// <summary>
        /// Locates the element, then writes the attribute by script through SetAttribute; the Name,
        /// CSS, XPath and LinkText variants below follow the same steps.
        /// </summary>
        public void SetAttributeByID(String ID, String Attribute, String Value)
        {
            Action("SetAttributeByID(" + ID + ", " + Attribute + ", " + Value + ")", () =>
            {
                IWebElement element = GXGetElementBy("ID", ID);
                SetAttribute(element, Attribute, Value);
                return "";
            });
        }
        public void SetAttributeByName(String Name, String Attribute, String Value)
        {
            Action("SetAttributeByName(" + Name + ", " + Attribute + ", " + Value + ")", () =>
            {
                IWebElement element = GXGetElementBy("Name", Name);
                SetAttribute(element, Attribute, Value);
                return "";
            });
        }
        public void SetAttributeByCSS(String CSS, String Attribute, String Value)
        {
            Action("SetAttributeByCSS(" + CSS + ", " + Attribute + ", " + Value + ")", () =>
            {
                IWebElement element = GXGetElementBy("CSS", CSS);
                SetAttribute(element, Attribute, Value);
                return "";
            });
        }
        public void SetAttributeByXPath(String XPath, String Attribute, String Value)
        {
            Action("SetAttributeByXPath(" + XPath + ", " + Attribute + ", " + Value + ")", () =>
            {
                IWebElement element = GXGetElementBy("XPath", XPath);
                SetAttribute(element, Attribute, Value);
                return "";
            });
        }
        public void SetAttributeByLinkText(String LinkText, String Attribute, String Value)
        {
            Action("SetAttributeByLinkText(" + LinkText + ", " + Attribute + ", " + Value, () =>
            {
                IWebElement element = GXGetElementBy("LinkText", LinkText);
                SetAttribute(element, Attribute, Value);
                return "";
            });
        }
        /// <summary>
        /// IWebElement has no attribute setter, so setAttribute runs in the page; element, name and
        /// value are passed as script arguments rather than spliced into the script text, so quotes
        /// in Value need no escaping.
        /// </summary>
        private void SetAttribute(IWebElement elem, String Attribute, String Value)
        {
            driver.ExecuteScript("arguments[0].setAttribute(arguments[1], arguments[2]);", elem, Attribute, Value);
        }
        /// <summary>
        /// Like every alert command here, its name contains "Alert", so Action skips the readiness
        /// wait before reading the dialog.
        /// </summary>
        public String GetAlertText()
        {
            return Action("GetAlertText()", () =>
            {
                return driver.SwitchTo().Alert().Text;
            });
        }
        public String AlertAccept()
        {
            return Action("AlertAccept()", () =>
            {
                driver.SwitchTo().Alert().Accept();
                return "";
            });
        }
        public String AlertDismiss()
        {
            return Action("AlertDismiss()", () =>
            {
                driver.SwitchTo().Alert().Dismiss();
                return "";
            });
        }
        /// <summary>
        /// The text goes through ApplyKeys, so a single token such as {ENTER} is sent as that key.
        /// </summary>
        public String AlertSendKeys(String Text)
        {
            return Action("AlertSendKeys(" + Text + ")", () =>
            {
                driver.SwitchTo().Alert().SendKeys(ApplyKeys(Text));
                return "";
            });
        }
        /// <summary>
        /// The logged and reported name masks the password as ****; only the user name appears.
        /// </summary>
        public String AlertAuth(String userName, String password)
        {
            return Action("AlertAuth(" + userName + ",****)", () =>
            {
                driver.SwitchTo().Alert().SetAuthenticationCredentials(userName, password);
                return "";
            });
        }
        /// <summary>
        /// Handled outside Action, so there is no readiness wait or retry. An empty ID selects the
        /// last handle in driver.WindowHandles, a whole number selects by zero-based position, a
        /// win_ser_ name goes through SwitchByWinSer, and anything else is used as a real handle.
        /// NoSuchWindowException is reported and rethrown with the ID in its message; any other
        /// exception is reported as an error and the test continues.
        /// </summary>
        public void SwitchWindow(String WindowID)
        {
            DateTime commandStart = DateTime.Now;
            Item command = new Item("SwitchWindow", WindowID);
            try
            {
                if (WindowID.Length == 0)
                {
                    // Example: with three open windows the handle at position 2 is chosen.
                    driver.SwitchTo().Window(driver.WindowHandles[driver.WindowHandles.Count - 1]);
                }
                else
                {
                    int windowIdx;
                    // Example: "1" selects the second handle, while "-1" also parses and then
                    // fails the range check in SwitchByIDX.
                    if (Int32.TryParse(WindowID, out windowIdx))
                    {
                        SwitchByIDX(windowIdx);
                    }
                    else if (WindowID.StartsWith("win_ser_"))
                    { // To support Webserver Module in both Java and .Net. It's synthetic handle not a real WebDriver one.
                        SwitchByWinSer(WindowID);
                    }
                    else
                    {
                        driver.SwitchTo().Window(WindowID);
                    }
                }
                Utils.LogAction("SwitchWindow(" + WindowID + ") OK");
                command.Result = ResultType.OK;
                TimeSpan elapsed = (DateTime.Now - commandStart);
                command.Elapsed = (int)elapsed.TotalMilliseconds;
            }
            catch (NoSuchWindowException exc)
            {
                ProcessError(exc, DateTime.Now - commandStart, ref command);
                xmlReporter.ReportCommandResult(command);
                throw new NoSuchWindowException("Invalid Window ID: " + WindowID);
            }
            catch (Exception exc)
            {
                ProcessError(exc, DateTime.Now - commandStart, ref command);
            }
            xmlReporter.ReportCommandResult(command);
        }
        /// <summary>
        /// Accepts 0 to Count - 1; anything else throws NoSuchWindowException, which SwitchWindow
        /// reports and rethrows.
        /// </summary>
        private void SwitchByIDX(int WindowIDX)
        {
            ReadOnlyCollection<String> windowHandles = driver.WindowHandles;
            if ((windowHandles.Count > WindowIDX) && (WindowIDX >= 0))
            {
                driver.SwitchTo().Window(windowHandles[WindowIDX]);
            }
            else
            {
                throw new NoSuchWindowException("Invalid Window ID: " + WindowIDX);
            }
        }
        /// <summary>
        /// "win_ser_local" always means the first handle. Any other win_ser_ name is bound on first
        /// use to the last handle present at that moment, and later switches reuse that binding
        /// even if more windows have opened since.
        /// </summary>
        private void SwitchByWinSer(String WindowName)
        {
            if (WindowName.Equals("win_ser_local"))
            {
                ReadOnlyCollection<String> windowHandles = driver.WindowHandles;
                if (windowHandles.Count > 0)
                {
                    driver.SwitchTo().Window(windowHandles[0]);
                }
                else
                {
                    throw new NoSuchWindowException("Invalid Window ID: " + WindowName);
                }
            }
            else
            {
                if (!windows.ContainsKey(WindowName))
                {
                    windows[WindowName] = driver.WindowHandles[driver.WindowHandles.Count - 1];
                }
                driver.SwitchTo().Window(windows[WindowName]);
            }
        }
        /// <summary>
        /// A non-empty ID first runs SwitchWindow, which reports its own entry, so the report shows
        /// two commands; then the current window is closed. The driver is not moved to another
        /// window afterwards, so a SwitchWindow is needed before the next command. Any failure,
        /// including a NoSuchWindowException from the switch, is reported and not rethrown, and in
        /// that case nothing is closed.
        /// </summary>
        public void CloseWindow(String WindowID)
        {
            DateTime commandStart = DateTime.Now;
            Item command = new Item("CloseWindow", WindowID);
            try
            {
                if (WindowID.Length > 0)
                {
                    SwitchWindow(WindowID);
                }
                driver.Close();
                Utils.LogAction("CloseWindow(" + WindowID + ") OK");
                command.Result = ResultType.OK;
                TimeSpan elapsed = (DateTime.Now - commandStart);
                command.Elapsed = (int)elapsed.TotalMilliseconds;
            }
            catch (Exception exc)
            {
                ProcessError(exc, DateTime.Now - commandStart, ref command);
            }
            xmlReporter.ReportCommandResult(command);
        }
        /// <summary>
        /// Mirrors SwitchWindow: NoSuchFrameException is reported and rethrown unchanged, while
        /// other failures, such as a non-numeric index= value, are reported and swallowed.
        /// </summary>
        public void SwitchFrame(String FrameID)
        {
            DateTime commandStart = DateTime.Now;
            Item command = new Item("SwitchFrame", FrameID);
            try
            {
                SwitchFrameInternal(FrameID);
                Utils.LogAction("SwitchFrame(" + FrameID + ") OK");
                command.Result = ResultType.OK;
                TimeSpan elapsed = (DateTime.Now - commandStart);
                command.Elapsed = (int)elapsed.TotalMilliseconds;
            }
            catch (NoSuchFrameException exc)
            {
                ProcessError(exc, DateTime.Now - commandStart, ref command);
                xmlReporter.ReportCommandResult(command);
                throw;
            }
            catch (Exception exc)
            {
                ProcessError(exc, DateTime.Now - commandStart, ref command);
            }
            xmlReporter.ReportCommandResult(command);
        }
        /// <summary>
        /// One retry after a one-second pause covers a frame that is still loading; a second
        /// NoSuchFrameException propagates to SwitchFrame.
        /// </summary>
        private void SwitchFrameInternal(String frame)
        {
            try
            {
                SwitchFrameImpl(frame);
            }
            catch (NoSuchFrameException)
            {
                Thread.Sleep(1000);
                SwitchFrameImpl(frame);
            }
        }
        /// <summary>
        /// Waits for readiness, then reads the frame spec: empty or "relative=top" returns to the
        /// top document, "index=N" switches by zero-based position, "relative=parent" goes up one
        /// level, and any other text is passed to WebDriver as a frame name or id. Example:
        /// "index=1" splits on '=' to "1" and selects the second frame.
        /// </summary>
        private void SwitchFrameImpl(String frame)
        {
            WaitGeneXus();
            if (frame.Length.Equals(0) || frame.Equals("relative=top"))
            {
                driver.SwitchTo().DefaultContent();
                iframe = false;
            }
            else if (frame.StartsWith("index="))
            {
                driver.SwitchTo().Frame(Int32.Parse(frame.Split("=".ToCharArray())[1]));
                iframe = true;
            }
            else if (frame.Equals("relative=parent"))
            {
                driver.SwitchTo().ParentFrame();
                iframe = true;
            }
            else
            {
                driver.SwitchTo().Frame(frame);
                iframe = true;
            }
        }
        /// <summary>
        /// The wait uses explicitWaitTimeout; Visible true waits for the element to be displayed,
        /// false only for it to exist. A timeout surfaces as WebDriverTimeoutException, which
        /// Action reports and rethrows.
        /// </summary>
        public void WaitByID(String ID, bool Visible)
        {
            Action($"WaitByID({ID},{Visible})", () =>
            {
                WaitBy("ID", ID, Visible);
                return "";
            });
        }
        public void WaitByName(String Name, bool Visible)
        {
            Action($"WaitByName({Name},{Visible})", () =>
            {
                WaitBy("Name", Name, Visible);
                return "";
            });
        }
        public void WaitByCSS(String CSS, bool Visible)
        {
            Action($"WaitByCSS({CSS},{Visible})", () =>
            {
                WaitBy("CSS", CSS, Visible);
                return "";
            });
        }
        public void WaitByXPath(String XPath, bool Visible)
        {
            Action($"WaitByXPath({XPath},{Visible})", () =>
            {
                WaitBy("XPath", XPath, Visible);
                return "";
            });
        }
        public void WaitByLinkText(String LinkText, bool Visible)
        {
            Action($"WaitByLinkText({LinkText},{Visible})", () =>
            {
                WaitBy("LinkText", LinkText, Visible);
                return "";
            });
        }
        /// <summary>
        /// A URL without "://" is treated as relative and appended to baseUrl before logging, so
        /// the report shows the resolved address.
        /// </summary>
        public void Go(String url)
        {
            String goUrl = url;
            if (!(goUrl.IndexOf("://") >= 0)) // Missing protocol so it is taken as relative to the base URL
            {
                goUrl = baseUrl + goUrl;
            }
            Action("Go(" + goUrl + ")", () =>
            {
                driver.Navigate().GoToUrl(goUrl);
                return "";
            });
        }
        public void GoBack()
        {
            Action("GoBack()", () =>
            {
                driver.Navigate().Back();
                return "";
            });
        }
        public void GoForward()
        {
            Action("GoForward()", () =>
            {
                driver.Navigate().Forward();
                return "";
            });
        }
        public void Refresh()
        {
            Action("Refresh()", () =>
            {
                driver.Navigate().Refresh();
                return "";
            });
        }
        /// <summary>
        /// SendKeys appends to whatever the field already holds; the Type* commands replace the
        /// content instead. Text is mapped by ApplyKeys only when it is exactly one key token.
        /// </summary>
        public void KeysByID(String ID, String Text)
        {
            Action("KeysByID(" + ID + "," + Text + ")", () =>
            {
                GXGetElementBy("ID", ID).SendKeys(ApplyKeys(Text));
                return "";
            });
        }
        public void KeysByName(String Name, String Text)
        {
            Action("KeysByName(" + Name + "," + Text + ")", () =>
            {
                GXGetElementBy("Name", Name).SendKeys(ApplyKeys(Text));
                return "";
            });
        }
        public void KeysByCSS(String CSS, String Text)
        {
            Action("KeysByCSS(" + CSS + "," + Text + ")", () =>
            {
                GXGetElementBy("CSS", CSS).SendKeys(ApplyKeys(Text));
                return "";
            });
        }
        public void KeysByXPath(String XPath, String Text)
        {
            Action("KeysByXPath(" + XPath + "," + Text + ")", () =>
            {
                GXGetElementBy("XPath", XPath).SendKeys(ApplyKeys(Text));
                return "";
            });
        }
        /// <summary>
        /// Delegates to TypeBy, which clears the field first and falls back to a script assignment
        /// when the typed value does not stick.
        /// </summary>
        public void TypeByID(String ID, String Text)
        {
            Action("TypeByID(" + ID + "," + Text + ")", () =>
            {
                TypeBy("ID", ID, Text);
                return "";
            });
        }
        public void TypeByName(String Name, String Text)
        {
            Action("TypeByName(" + Name + "," + Text + ")", () =>
            {
                TypeBy("Name", Name, Text);
                return "";
            });
        }
        public void TypeByCSS(String CSS, String Text)
        {
            Action("TypeByCSS(" + CSS + "," + Text + ")", () =>
            {
                TypeBy("CSS", CSS, Text);
                return "";
            });
        }
        public void TypeByXPath(String XPath, String Text)
        {
            Action("TypeByXPath(" + XPath + "," + Text + ")", () =>
            {
                TypeBy("XPath", XPath, Text);
                return "";
            });
        }
        private void TypeBy(String By, String Selector, String Text)
        {
            IWebElement element = GXGetElementBy(By, Selector);
            Type(element, Text);
        }
        /// <summary>
        /// Outside IE it clears the field, sends an empty key sequence, waits for readiness and
        /// types the text; errors there are only logged as a warning. If the resulting value
        /// differs from text, or always on IE, the element is focused and selected, the value is
        /// assigned by script, and a bubbling change event is dispatched so page handlers see the
        /// new value. Example: a field holding "ab" after typing "abc" is set to "abc" by script.
        /// </summary>
        private void Type(IWebElement element, String text)
        {
            try
            {
                if (browser != Utils.Browser.IE)
                {
                    element.Clear();
                    element.SendKeys("");
                    WaitGeneXus();

                    element.SendKeys(ApplyKeys(text));
                }
            }
            catch (Exception e)
            {
                Utils.LogWarn("Type failed. " + e.Message);
            }
            if ((element.GetAttribute("value") != text) || (browser == Utils.Browser.IE))
            {
                if (browser != Utils.Browser.IE)
                {
                    Utils.LogInfo("(Type) Trying to set " + text + " by JavaScript");
                }

                driver.ExecuteScript("arguments[0].focus();", element);
                driver.ExecuteScript("arguments[0].select();", element);

                WaitGeneXus();
                driver.ExecuteScript("arguments[0].value = arguments[1];", element, text);
                driver.ExecuteScript("var event = document.createEvent('HTMLEvents'); event.initEvent('change', true, false); arguments[0].dispatchEvent(event);", element);
            }
        }
        /// <summary>
        /// Only an exact, case-sensitive match of the whole text is replaced: "{ENTER}" becomes the
        /// Enter key, while "a{ENTER}" and "{enter}" are sent as literal characters.
        /// </summary>
        private String ApplyKeys(String Text)
        {
            String textToSend = Text;
            if (keysMap.ContainsKey(Text))
            {
                textToSend = keysMap[Text];
            }
            return textToSend;
        }
        /// <summary>
        /// Several aliases share one key, e.g. {BS}, {BKSP}, {BACKSPACE} and {BACK_SPACE};
        /// Dictionary.Add throws on a repeated token, so any new token must be unique or the
        /// constructor fails.
        /// </summary>
        private void InitKeysMap()
        {
            keysMap.Add("{NULL}", OpenQA.Selenium.Keys.Null);
            keysMap.Add("{CANCEL}", OpenQA.Selenium.Keys.Cancel);
            keysMap.Add("{HELP}", OpenQA.Selenium.Keys.Help);
            keysMap.Add("{BACKSPACE}", OpenQA.Selenium.Keys.Backspace);
            keysMap.Add("{BS}", OpenQA.Selenium.Keys.Backspace);
            keysMap.Add("{BKSP}", OpenQA.Selenium.Keys.Backspace);
            keysMap.Add("{BACK_SPACE}", OpenQA.Selenium.Keys.Backspace);
            keysMap.Add("{TAB}", OpenQA.Selenium.Keys.Tab);
            keysMap.Add("{CLEAR}", OpenQA.Selenium.Keys.Clear);
            keysMap.Add("{RETURN}", OpenQA.Selenium.Keys.Return);
            keysMap.Add("{ENTER}", OpenQA.Selenium.Keys.Enter);
            keysMap.Add("{SHIFT}", OpenQA.Selenium.Keys.Shift);
            keysMap.Add("{CONTROL}", OpenQA.Selenium.Keys.Control);
            keysMap.Add("{ALT}", OpenQA.Selenium.Keys.Alt);
            keysMap.Add("{PAUSE}", OpenQA.Selenium.Keys.Pause);
            keysMap.Add("{ESC}", OpenQA.Selenium.Keys.Escape);
            keysMap.Add("{ESCAPE}", OpenQA.Selenium.Keys.Escape);
            keysMap.Add("{SPACE}", OpenQA.Selenium.Keys.Space);
            keysMap.Add("{PGUP}", OpenQA.Selenium.Keys.PageUp);
            keysMap.Add("{PAGE_UP}", OpenQA.Selenium.Keys.PageUp);
            keysMap.Add("{PGDN}", OpenQA.Selenium.Keys.PageDown);
            keysMap.Add("{PAGE_DOWN}", OpenQA.Selenium.Keys.PageDown);
            keysMap.Add("{END}", OpenQA.Selenium.Keys.End);
            keysMap.Add("{HOME}", OpenQA.Selenium.Keys.Home);
            keysMap.Add("{LEFT}", OpenQA.Selenium.Keys.Left);
            keysMap.Add("{UP}", OpenQA.Selenium.Keys.Up);
            keysMap.Add("{RIGHT}", OpenQA.Selenium.Keys.Right);
            keysMap.Add("{DOWN}", OpenQA.Selenium.Keys.Down);
            keysMap.Add("{INSERT}", OpenQA.Selenium.Keys.Insert);
            keysMap.Add("{INS}", OpenQA.Selenium.Keys.Insert);
            keysMap.Add("{DELETE}", OpenQA.Selenium.Keys.Delete);
            keysMap.Add("{DEL}", OpenQA.Selenium.Keys.Delete);
            keysMap.Add("{SEMICOLON}", OpenQA.Selenium.Keys.Semicolon);
            keysMap.Add("{EQUAL}", OpenQA.Selenium.Keys.Equal);
            keysMap.Add("{EQUALS}", OpenQA.Selenium.Keys.Equal);
            keysMap.Add("{NUMPAD0}", OpenQA.Selenium.Keys.NumberPad0);
            keysMap.Add("{NUMPAD1}", OpenQA.Selenium.Keys.NumberPad1);
            keysMap.Add("{NUMPAD2}", OpenQA.Selenium.Keys.NumberPad2);
            keysMap.Add("{NUMPAD3}", OpenQA.Selenium.Keys.NumberPad3);
            keysMap.Add("{NUMPAD4}", OpenQA.Selenium.Keys.NumberPad4);
            keysMap.Add("{NUMPAD5}", OpenQA.Selenium.Keys.NumberPad5);
            keysMap.Add("{NUMPAD6}", OpenQA.Selenium.Keys.NumberPad6);
            keysMap.Add("{NUMPAD7}", OpenQA.Selenium.Keys.NumberPad7);
            keysMap.Add("{NUMPAD8}", OpenQA.Selenium.Keys.NumberPad8);
            keysMap.Add("{NUMPAD9}", OpenQA.Selenium.Keys.NumberPad9);
            keysMap.Add("{MULTIPLY}", OpenQA.Selenium.Keys.Multiply);
            keysMap.Add("{ADD}", OpenQA.Selenium.Keys.Add);
            keysMap.Add("{SEPARATOR}", OpenQA.Selenium.Keys.Separator);
            keysMap.Add("{SUBTRACT}", OpenQA.Selenium.Keys.Subtract);
            keysMap.Add("{DECIMAL}", OpenQA.Selenium.Keys.Decimal);
            keysMap.Add("{DIVIDE}", OpenQA.Selenium.Keys.Divide);
            keysMap.Add("{F1}", OpenQA.Selenium.Keys.F1);
            keysMap.Add("{F2}", OpenQA.Selenium.Keys.F2);
            keysMap.Add("{F3}", OpenQA.Selenium.Keys.F3);
            keysMap.Add("{F4}", OpenQA.Selenium.Keys.F4);
            keysMap.Add("{F5}", OpenQA.Selenium.Keys.F5);
            keysMap.Add("{F6}", OpenQA.Selenium.Keys.F6);
            keysMap.Add("{F7}", OpenQA.Selenium.Keys.F7);
            keysMap.Add("{F8}", OpenQA.Selenium.Keys.F8);
            keysMap.Add("{F9}", OpenQA.Selenium.Keys.F9);
            keysMap.Add("{F10}", OpenQA.Selenium.Keys.F10);
            keysMap.Add("{F11}", OpenQA.Selenium.Keys.F11);
            keysMap.Add("{F12}", OpenQA.Selenium.Keys.F12);
            keysMap.Add("{META}", OpenQA.Selenium.Keys.Meta);
            keysMap.Add("{COMMAND}", OpenQA.Selenium.Keys.Command);
        }
        /// <summary>
        /// Waits until the element is both displayed and enabled before clicking; the LinkText
        /// variant below waits only for presence.
        /// </summary>
        public void ClickByID(String ID)
        {
            Action("ClickByID(" + ID + ")", () =>
            {
                ClickElement(GXGetElementBy("ID", ID, /* visible */ true, /* enabled */ true));
                return "";
            });
        }
        public void ClickByName(String Name)
        {
            Action("ClickByName(" + Name + ")", () =>
            {
                ClickElement(GXGetElementBy("Name", Name, /* visible */ true, /* enabled */ true));
                return "";
            });
        }
        public void ClickByCSS(String CSS)
        {
            Action("ClickByCSS(" + CSS + ")", () =>
            {
                ClickElement(GXGetElementBy("CSS", CSS, /* visible */ true, /* enabled */ true));
                return "";
            });
        }
        public void ClickByXPath(String XPath)
        {
            Action("ClickByXPath(" + XPath + ")", () =>
            {
                ClickElement(GXGetElementBy("XPath", XPath, /* visible */ true, /* enabled */ true));
                return "";
            });
        }
        public void ClickByLinkText(String LinkText)
        {
            Action("ClickByLinkText(" + LinkText + ")", () =>
            {
                ClickElement(GXGetElementBy("LinkText", LinkText));
                return "";
            });
        }
        /// <summary>
        /// The Firefox-in-frame case clicks by script, which dispatches the click without
        /// WebDriver's interactability checks; every other case uses a native WebDriver click.
        /// </summary>
        private void ClickElement(IWebElement element)
        {
            if (((browser == Utils.Browser.Firefox) && iframe)) //Firefox seems to have a bug when cliking elements in iframes
            {
                driver.ExecuteScript("arguments[0].click();", element);
            }
            else
            {
                element.Click();
            }
        }
        /// <summary>
        /// Double clicks go through an Actions sequence after a presence-only wait; the other
        /// locator variants follow the same steps.
        /// </summary>
        public void DoubleClickByID(String ID)
        {
            Action("DoubleClickByID(" + ID + ")", () =>
            {
                new Actions(driver).DoubleClick(GXGetElementBy("ID", ID)).Perform();
                return "";
            });
        }
        public void DoubleClickByName(String Name)
        {
            Action("DoubleClickByName(" + Name + ")", () =>
            {
                new Actions(driver).DoubleClick(GXGetElementBy("Name", Name)).Perform();
                return "";
            });
        }
        public void DoubleClickByCSS(String CSS)
        {
            Action("DoubleClickByCSS(" + CSS + ")", () =>
            {
                new Actions(driver).DoubleClick(GXGetElementBy("CSS", CSS)).Perform();
                return "";
            });
        }
        public void DoubleClickByXPath(String XPath)
        {
            Action("DoubleClickByXPath(" + XPath + ")", () =>
            {
                new Actions(driver).DoubleClick(GXGetElementBy("XPath", XPath)).Perform();
                return "";
            });
        }
        /// <summary>
        /// Moves the pointer onto the element through Actions after a presence-only wait, which
        /// lets hover handlers on the page fire.
        /// </summary>
        public void MouseMoveByID(String ID)
        {
            Action("MouseMoveByID(" + ID + ")", () =>
            {
                new Actions(driver).MoveToElement(GXGetElementBy("ID", ID)).Perform();
                return "";
            });
        }
        public void MouseMoveByName(String Name)
        {
            Action("MouseMoveByName(" + Name + ")", () =>
            {
                new Actions(driver).MoveToElement(GXGetElementBy("Name", Name)).Perform();
                return "";
            });
        }
        public void MouseMoveByCSS(String CSS)
        {
            Action("MouseMoveByCSS(" + CSS + ")", () =>
            {
                new Actions(driver).MoveToElement(GXGetElementBy("CSS", CSS)).Perform();
                return "";
            });
        }
        public void MouseMoveByXPath(String XPath)
        {
            Action("MouseMoveByXPath(" + XPath + ")", () =>
            {
                new Actions(driver).MoveToElement(GXGetElementBy("XPath", XPath)).Perform();
                return "";
            });
        }
        public void MouseMoveByLinkText(String LinkText)
        {
            Action("MouseMoveByLinkText(" + LinkText + ")", () =>
            {
                new Actions(driver).MoveToElement(GXGetElementBy("LinkText", LinkText)).Perform();
                return "";
            });
        }
        /// <summary>
        /// SelectBy wraps the element in SelectElement, so it must be a select element; the option
        /// is chosen by its visible text.
        /// </summary>
        public void SelectByID(String ID, String Text)
        {
            Action("SelectByID(" + ID + "," + Text + ")", () =>
            {
                SelectBy("ID", ID, Text);
                return "";
            });
        }
        public void SelectByName(String Name, String Text)
        {
            Action("SelectByName(" + Name + "," + Text + ")", () =>
            {
                SelectBy("Name", Name, Text);
                return "";
            });
        }
        public void SelectByCSS(String CSS, String Text)
        {
            Action("SelectByCSS(" + CSS + "," + Text + ")", () =>
            {
                SelectBy("CSS", CSS, Text);
                return "";
            });
        }
        public void SelectByXPath(String XPath, String Text)
        {
            Action("SelectByXPath(" + XPath + "," + Text + ")", () =>
            {
                SelectBy("XPath", XPath, Text);
                return "";
            });
        }
        /// <summary>
        /// partialMatch false requires the whole option text to match, not just part of it.
        /// </summary>
        private void SelectBy(String By, String Selector, String Text)
        {
            SelectElement element = new SelectElement(GXGetElementBy(By, Selector));
            element.SelectByText(Text, false);
        }
        /// <summary>
        /// Used by the form-inspector Select and SelectTable commands, with the same exact-text
        /// matching as SelectBy.
        /// </summary>
        private void Select(IWebElement element, String option)
        {
            SelectElement selectElement = new SelectElement(element);
            selectElement.SelectByText(option,false); //Default false as a gx combo option can have the same value
        }
        /// <summary>
        /// Collects the visible text of every option in document order; IsItemInList searches this
        /// list.
        /// </summary>
        private List<String> GetSelectOptions(IWebElement element)
        {
            List<String> options = new List<String>();
            SelectElement selectElement = new SelectElement(element);
            foreach (IWebElement option in selectElement.Options)
            {
                options.Add(option.Text);
            }
            return options;
        }
        /// <summary>
        /// Submit targets the element's form; the step is reported as an Action with an empty
        /// result.
        /// </summary>
        public void SubmitByID(String ID)
        {
            Action("SubmitByID(" + ID + ")", () =>
            {
                GXGetElementBy("ID", ID).Submit();
                return "";
            });
        }
        public void SubmitByName(String Name)
        {
            Action("SubmitByName(" + Name + ")", () =>
            {
                GXGetElementBy("Name", Name).Submit();
                return "";
            });
        }
        public void SubmitByCSS(String CSS)
        {
            Action("SubmitByCSS(" + CSS + ")", () =>
            {
                GXGetElementBy("CSS", CSS).Submit();
                return "";
            });
        }
        public void SubmitByXPath(String XPath)
        {
            Action("SubmitByXPath(" + XPath + ")", () =>
            {
                GXGetElementBy("XPath", XPath).Submit();
                return "";
            });
        }
        public void SubmitByLinkText(String LinkText)
        {
            Action("SubmitByLinkText(" + LinkText + ")", () =>
            {
                GXGetElementBy("LinkText", LinkText).Submit();
                return "";
            });
        }
        /// <summary>
        /// Replaces the content of a contenteditable element by script through EditContentBy; the
        /// other locator variants follow the same steps.
        /// </summary>
        public void EditContentByID(String ID, String Text)
        {
            Action("EditContentByID(" + ID + "," + Text + ")", () =>
            {
                EditContentBy("ID", ID, Text);
                return "";
            });
        }
        public void EditContentByName(String Name, String Text)
        {
            Action("EditContentByName(" + Name + "," + Text + ")", () =>
            {
                EditContentBy("Name", Name, Text);
                return "";
            });
        }
        public void EditContentByCSS(String CSS, String Text)
        {
            Action("EditContentByCSS(" + CSS + "," + Text + ")", () =>
            {
                EditContentBy("CSS", CSS, Text);
                return "";
            });
        }
        public void EditContentByXPath(String XPath, String Text)
        {
            Action("EditContentByXPath(" + XPath + "," + Text + ")", () =>
            {
                EditContentBy("XPath", XPath, Text);
                return "";
            });
        }
        public void EditContentByLinkText(String LinkText, String Text)
        {
            Action("EditContentByLinkText(" + LinkText + "," + Text + ")", () =>
            {
                EditContentBy("LinkText", LinkText, Text);
                return "";
            });
        }
        /// <summary>
        /// The element must carry a non-empty contenteditable attribute; otherwise
        /// NoSuchElementException is thrown and Action reports it. The text is assigned to
        /// innerHTML, so it is parsed as markup, and no input or change event is raised.
        /// </summary>
        private void EditContentBy(String By, String Selector, String Text)
        {
            IWebElement editableElement = GXGetElementBy(By, Selector);
            if (!String.IsNullOrEmpty(editableElement.GetAttribute("contenteditable")))
            {
                driver.ExecuteScript("arguments[0].innerHTML = arguments[1];", editableElement, Text);
            }
            else
            {
                throw new NoSuchElementException("The element (By." + By + ", " + Selector + ") is not contenteditable element");
            }
        }
        /// <summary>
        /// Stops the test when Value is false.
        /// </summary>
        public void Verify(bool Value)
        {
            Item command = new Item("Verify", Value.ToString().ToLower());
            VerifyInternal(ref command, Value, true);
        }
        public void Verify(bool Value, bool StopExecution)
        {
            Item command = new Item("Verify", Value.ToString().ToLower() + ", " + StopExecution.ToString().ToLower());
            VerifyInternal(ref command, Value, StopExecution);
        }
        /// <summary>
        /// Checks an already computed condition, so Elapsed is near zero. A true value is logged
        /// and reported OK; a false one goes through ProcessError, which marks it ERROR and saves a
        /// screenshot. An exception while reporting is caught and the command is reported again as
        /// failed. Only after reporting does a false value with stopExecution throw, so the failure
        /// is already in the report when the test stops.
        /// </summary>
        private void VerifyInternal(ref Item command, bool value, bool stopExecution)
        {
            DateTime commandStart = DateTime.Now;
            try
            {
                if (value)
                {
                    command.Result = ResultType.OK;
                    command.Elapsed = (int)((DateTime.Now - commandStart).TotalMilliseconds);
                    Utils.LogValidation($"{command.NameAndParams} OK took {command.Elapsed}ms");
                }
                else
                {
                    ProcessError(command.NameAndParams + " failed", (DateTime.Now - commandStart), ref command);
                }
                xmlReporter.ReportCommandResult(command);
            }
            catch (Exception exc)
            {
                ProcessError(command.NameAndParams + " failed: " + exc.Message, (DateTime.Now - commandStart), ref command);
                xmlReporter.ReportCommandResult(command);
            }
            if (!value && stopExecution)
            {
                throw new Exception(command.NameAndParams + " failed. Test execution stopped.");
            }
        }

        /// <summary>
        /// Case-sensitive substring search over the visible text of the body element; lookup errors
        /// are retried by Function until the implicit timeout.
        /// </summary>
        public bool AppearText(String Text)
        {
            return (bool)Function("AppearText(" + Text + ")", () =>
            {
                return driver.FindElementByTagName("body").Text.Contains(Text);
            });
        }
        /// <summary>
        /// Each ByX query below wraps a private helper in Function, so its result is reported with
        /// elapsed time and cast back from object.
        /// </summary>
        public bool IsElementVisibleByID(String ID)
        {
            return (bool)Function("IsElementVisibleByID(" + ID + ")", () =>
            {
                return IsElementVisible("ID", ID);
            });
        }
        public bool IsElementVisibleByName(String Name)
        {
            return (bool)Function("IsElementVisibleByName(" + Name + ")", () =>
            {
                return IsElementVisible("Name", Name);
            });
        }
        public bool IsElementVisibleByCSS(String CSS)
        {
            return (bool)Function("IsElementVisibleByCSS(" + CSS + ")", () =>
            {
                return IsElementVisible("CSS", CSS);
            });
        }
        public bool IsElementVisibleByXPath(String XPath)
        {
            return (bool)Function("IsElementVisibleByXPath(" + XPath + ")", () =>
            {
                return IsElementVisible("XPath", XPath);
            });
        }
        public bool IsElementVisibleByLinkText(String LinkText)
        {
            return (bool)Function("IsElementVisibleByLinkText(" + LinkText + ")", () =>
            {
                return IsElementVisible("LinkText", LinkText);
            });
        }
        /// <summary>
        /// Only stale references read as false; a missing element throws out of here, so Function
        /// polls until its timeout and then fails rather than returning false.
        /// </summary>
        private bool IsElementVisible(String By, String Selector)
        {
            try
            {
                // GetElementBy uses the driver's implicit wait, so a missing element costs up to
                // implicitWaitTimeout per attempt.
                return GetElementBy(By, Selector).Displayed;
            }
            catch (StaleElementReferenceException)
            {
                return false;
            }
        }
        /// <summary>
        /// GetElementByFormInspector turns every lookup failure into NoSuchElementException, which
        /// this catch does not handle, so it reaches Function and is retried.
        /// </summary>
        private bool IsControlVisibleInternal(String ControlName)
        {
            try
            {
                return GetElementByFormInspector(ControlName).Displayed;
            }
            catch (StaleElementReferenceException)
            {
                return false;
            }
        }
        /// <summary>
        /// Polled by WaitBy; WebDriverWait ignores NotFoundException by default, so a missing
        /// element keeps the wait polling instead of ending it.
        /// </summary>
        private bool IsElementVisibleEnabled(String By, String Selector)
        {
            try
            {
                IWebElement element = GetElementBy(By, Selector);
                return (element.Displayed && element.Enabled);
            }
            catch (StaleElementReferenceException)
            {
                return false;
            }
        }
        /// <summary>
        /// As with the visibility queries, a missing element leads to a timeout error rather than
        /// false, because IsElementEnabled catches only stale references.
        /// </summary>
        public bool IsElementEnabledByID(String ID)
        {
            return (bool)Function("IsElementEnabledByID(" + ID + ")", () =>
            {
                return IsElementEnabled("ID", ID);
            });
        }
        public bool IsElementEnabledByName(String Name)
        {
            return (bool)Function("IsElementEnabledByName(" + Name + ")", () =>
            {
                return IsElementEnabled("Name", Name);
            });
        }
        public bool IsElementEnabledByCSS(String CSS)
        {
            return (bool)Function("IsElementEnabledByCSS(" + CSS + ")", () =>
            {
                return IsElementEnabled("CSS", CSS);
            });
        }
        public bool IsElementEnabledByXPath(String XPath)
        {
            return (bool)Function("IsElementEnabledByXPath(" + XPath + ")", () =>
            {
                return IsElementEnabled("XPath", XPath);
            });
        }
        public bool IsElementEnabledByLinkText(String LinkText)
        {
            return (bool)Function("IsElementEnabledByLinkText(" + LinkText + ")", () =>
            {
                return IsElementEnabled("LinkText", LinkText);
            });
        }
        private bool IsElementEnabled(String By, String Selector)
        {
            try
            {
                return GetElementBy(By, Selector).Enabled;
            }
            catch (StaleElementReferenceException)
            {
                return false;
            }
        }
        private bool IsControlEnabledInternal(String ControlName)
        {
            try
            {
                return GetElementByFormInspector(ControlName).Enabled;
            }
            catch (StaleElementReferenceException)
            {
                return false;
            }
        }
        public bool IsElementFocusedByID(String ID)
        {
            return (bool)Function("IsElementFocusedByID(" + ID + ")", () =>
            {
                return IsElementFocused("ID", ID);
            });
        }
        public bool IsElementFocusedByName(String Name)
        {
            return (bool)Function("IsElementFocusedByName(" + Name + ")", () =>
            {
                return IsElementFocused("Name", Name);
            });
        }
        public bool IsElementFocusedByCSS(String CSS)
        {
            return (bool)Function("IsElementFocusedByCSS(" + CSS + ")", () =>
            {
                return IsElementFocused("CSS", CSS);
            });
        }
        public bool IsElementFocusedByXPath(String XPath)
        {
            return (bool)Function("IsElementFocusedByXPath(" + XPath + ")", () =>
            {
                return IsElementFocused("XPath", XPath);
            });
        }
        public bool IsElementFocusedByLinkText(String LinkText)
        {
            return (bool)Function("IsElementFocusedByLinkText(" + LinkText + ")", () =>
            {
                return IsElementFocused("LinkText", LinkText);
            });
        }
        /// <summary>
        /// Unlike the visible and enabled helpers, this catches every exception, so a missing
        /// element reads as not focused.
        /// </summary>
        private bool IsElementFocused(String By, String Selector)
        {
            try
            {
                IWebElement element = GetElementBy(By, Selector);
                return IsWebElementFocused(element);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Only stale references count as not focused; form-inspector lookup failures propagate to
        /// Function and are retried.
        /// </summary>
        private bool IsControlFocusedInternal(String ControlName)
        {
            try
            {
                IWebElement element = GetElementByFormInspector(ControlName);
                return IsWebElementFocused(element);
            }
            catch (StaleElementReferenceException)
            {
                return false;
            }
        }
        /// <summary>
        /// Compares the driver's active element with the located one; a null active element gives
        /// false.
        /// </summary>
        private bool IsWebElementFocused(IWebElement element)
        {
            IWebElement activeElement = driver.SwitchTo().ActiveElement();
            return activeElement == null ? false : activeElement.Equals(element);
        }
        /// <summary>
        /// IsElementPresent turns any failure into false, so these queries return false rather than
        /// failing, once the driver's implicit wait has passed.
        /// </summary>
        public bool IsElementPresentByID(String ID)
        {
            return (bool)Function("IsElementPresentByID(" + ID + ")", () =>
            {
                return IsElementPresent("ID", ID);
            });
        }
        public bool IsElementPresentByName(String Name)
        {
            return (bool)Function("IsElementPresentByName(" + Name + ")", () =>
            {
                return IsElementPresent("Name", Name);
            });
        }
        public bool IsElementPresentByCSS(String CSS)
        {
            return (bool)Function("IsElementPresentByCSS(" + CSS + ")", () =>
            {
                return IsElementPresent("CSS", CSS);
            });
        }
        public bool IsElementPresentByXPath(String XPath)
        {
            return (bool)Function("IsElementPresentByXPath(" + XPath + ")", () =>
            {
                return IsElementPresent("XPath", XPath);
            });
        }
        public bool IsElementPresentByLinkText(String LinkText)
        {
            return (bool)Function("IsElementPresentByLinkText(" + LinkText + ")", () =>
            {
                return IsElementPresent("LinkText", LinkText);
            });
        }
        /// <summary>
        /// Used both by the public presence queries and by WaitBy's presence polling; an unknown By
        /// kind gives false because GetElementBy returns null.
        /// </summary>
        private bool IsElementPresent(String By, String Selector)
        {
            try
            {
                return GetElementBy(By, Selector) != null;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Any form-inspector failure, including an empty id from the script result, counts as
        /// absent.
        /// </summary>
        private bool IsControlPresentInternal(String ControlName)
        {
            try
            {
                return GetElementByFormInspector(ControlName) != null;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Must follow SetBrowser. A Remote session without an address gets a localhost default.
        /// The browser kind is reported before the driver exists, then the driver is created, the
        /// stored timeouts are applied, and wait.js is looked up in the current working directory
        /// so GetGeneXusReady can use its content instead of the built-in script.
        /// </summary>
        public void Start()
        {
            running = true;
            Utils.LogInfo("This test will run in " + browser.ToString() + " browser.");
            if (browser == Utils.Browser.Remote && String.IsNullOrEmpty(remoteUrl))
            {
                SetRemoteWebDriver("http://localhost:4444/wd/hub");
            }
            xmlReporter.ReportBrowser(browser.ToString());
            Utils.LogInfo(GetBrowserInfo());
            driver = GetDriver();
            // Reapplies the stored timeouts now that a driver exists; setter calls made before
            // Start only stored them.
            SetImplicitWaitTimeout(implicitWaitTimeout);
            Utils.LogInfo("Implicit timeout: " + implicitWaitTimeout + " seconds.");
            SetPageLoadTimeout(pageLoadTimeout);
            Utils.LogInfo("Page load timeout: " + pageLoadTimeout + " seconds.");
            waitFileExists = File.Exists("wait.js");
            if (waitFileExists)
            {
                waitFileScript = File.ReadAllText("wait.js");
            }
        }
        /// <summary>
        /// Desktop drivers start locally; if construction fails, leftover driver processes of that
        /// kind are killed through Utils.KillDriverProcesses and the exception is rethrown. Remote
        /// uses the stored address with the options as given, and Android and iOS convert the
        /// options to DesiredCapabilities and pass implicitWaitTimeout as the command timeout. Any
        /// other kind yields null.
        /// </summary>
        private RemoteWebDriver GetDriver()
        {
            switch (browser)
            {
                case Utils.Browser.Chrome:
                    try
                    {
                        return new ChromeDriver((ChromeOptions)driverOptions);
                    }
                    catch (Exception e)
                    {
                        Utils.KillDriverProcesses("chromedriver");
                        throw e;
                    }
                case Utils.Browser.Firefox:
                    try
                    {
                        return new FirefoxDriver((FirefoxOptions)driverOptions);
                    }
                    catch (Exception e)
                    {
                        Utils.KillDriverProcesses("geckodriver");
                        throw e;
                    }
                case Utils.Browser.Edge:
                    try
                    {
                        return new EdgeDriver((EdgeOptions)driverOptions);
                    }
                    catch (Exception e)
                    {
                        Utils.KillDriverProcesses("MicrosoftWebDriver");
                        throw e;
                    }
                case Utils.Browser.IE:
                    try
                    {
                        return new InternetExplorerDriver((InternetExplorerOptions)driverOptions);
                    }
                    catch (Exception e)
                    {
                        Utils.KillDriverProcesses("IEDriverServer");
                        throw e;
                    }
                case Utils.Browser.Remote:
                    return new RemoteWebDriver(new Uri(remoteUrl), driverOptions);
                case Utils.Browser.Android:
                    return new AndroidDriver<AppiumWebElement>(new Uri(remoteUrl), (DesiredCapabilities)driverOptions.ToCapabilities(), TimeSpan.FromSeconds(implicitWaitTimeout));
                case Utils.Browser.iOS:
                    return new IOSDriver<AppiumWebElement>(new Uri(remoteUrl), (DesiredCapabilities)driverOptions.ToCapabilities(), TimeSpan.FromSeconds(implicitWaitTimeout));
                default:
                    return null;
            }
        }
        /// <summary>
        /// The script runs in the current window or frame; its return value is discarded and the
        /// step reports an empty result.
        /// </summary>
        public String ScriptEval(String Script)
        {
            return Action("ScriptEval(" + Script + ")", () =>
            {
                driver.ExecuteScript(Script);
                return "";
            });
        }
        /// <summary>
        /// Blocks the calling thread for Seconds * 1000 ms (e.g. 1.5 gives 1500 ms) without
        /// touching the driver, then reports the pause as OK.
        /// </summary>
        public void PauseFor(double Seconds)
        {
            Utils.LogAction("Execution paused for " + Seconds + " seconds.");
            Task.Delay((int)(Seconds * 1000)).Wait();
            Item command = new Item("PauseFor", String.Format("{0}", Seconds))
            {
                Result = ResultType.OK,
                Elapsed = (int)Seconds * 1000
            };
            xmlReporter.ReportCommandResult(command);
            Utils.LogInfo("Execution resumed.");
        }
        /// <summary>
        /// Destroy runs the readiness wait before quitting; if it throws, running stays true and
        /// the exception reaches the caller.
        /// </summary>
        public void End()
        {
            if (running)
            {
                Destroy(false);
                running = false;
            }
        }

        /// <summary>
        /// Same as End but swallows any error and always clears running, so it suits a session that
        /// may already be broken.
        /// </summary>
        public void SilentEnd()
        {
            if (running)
            {
                try
                {
                    Destroy(false);
                }
                catch
                {
                }
                running = false;
            }
        }        
        /// <summary>
        /// onDispose skips the readiness wait, which needs a responsive page; the finalizer passes
        /// true, End and SilentEnd pass false.
        /// </summary>
        private void Destroy(bool onDispose = false)
        {
            if (driver != null)
            {
                if (!onDispose)
                {
                    WaitGeneXus();
                }
                driver.Quit();
            }
        }
        public String SaveLogFile()
        {
            return "";
        }
        /// <summary>
        /// Returns without waiting for the element when WaitGeneXus reports false, that is when
        /// readiness timed out or failed. Explicit picks explicitWaitTimeout, otherwise
        /// implicitWaitTimeout. Visible without Enabled waits for display, Visible with Enabled
        /// waits for display and enabled, and every other combination, including Enabled alone,
        /// waits only for presence. A timeout throws WebDriverTimeoutException.
        /// </summary>
        private void WaitBy(String By, String Selector, bool Visible = false, bool Enabled = false, bool Explicit = true)
        {
            if (WaitGeneXus())
            {
                WebDriverWait wait;
                if (Explicit)
                {
                    wait = new WebDriverWait(driver, TimeSpan.FromMilliseconds((int)(explicitWaitTimeout * 1000)));
                }
                else
                {
                    wait = new WebDriverWait(driver, TimeSpan.FromMilliseconds((int)(implicitWaitTimeout * 1000)));
                }
                if (Visible && !Enabled)
                {
                    wait.Until(visible => { return IsElementVisible(By, Selector); });
                }
                else if (Visible && Enabled)
                {
                    wait.Until(visible => { return IsElementVisibleEnabled(By, Selector); });
                }
                else
                {
                    wait.Until(presence => { return IsElementPresent(By, Selector); });
                }
            }
        }
        /// <summary>
        /// First gives the page up to 200 ms to turn not ready, ignoring that wait's timeout, then
        /// waits up to the implicit timeout for it to be ready. Example: on an idle page the first
        /// wait expires after 200 ms and the second succeeds on its first check, so each call costs
        /// about 200 ms. Returns true once ready and false if the second wait times out or anything
        /// else throws.
        /// </summary>
        private bool WaitGeneXus()
        {
            try
            {
                WebDriverWait waitWhileNot = new WebDriverWait(driver, TimeSpan.FromMilliseconds((int)(implicitWaitTimeout * 1000)));
                try
                {
                    //Necessary when button click starts async execution 
                    new WebDriverWait(driver, TimeSpan.FromMilliseconds(200)).Until(notReady => { return !GetGeneXusReady(); });
                }
                catch
                {
                }
                return waitWhileNot.Until(ready => { return GetGeneXusReady(); });
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// The built-in script requires document.readyState to be complete; if a gx object exists
        /// it uses gx.isReadyUI when defined, otherwise it requires the user-ready flag, no
        /// processing, validation or SPA navigation (or gx.isInputEnabled when present), and an
        /// enabled form unless a popup is open. A wait.js script must return a boolean, since any
        /// script error or non-boolean result counts as not ready.
        /// </summary>
        private bool GetGeneXusReady()
        {
            try //Avoid exception when validating readiness after unloading page
            {
                String script = "return (typeof document !== 'undefined' && typeof document.readyState !== 'undefined' && document.readyState == 'complete') && ((typeof gx === 'undefined') ? true : (typeof gx.isReadyUI === 'undefined') ? ((typeof gx.evt === 'undefined' || typeof gx.evt.userReady === 'undefined') ? true : gx.evt.userReady) && ((typeof gx.isInputEnabled === 'undefined') ? (((typeof gx.evt.processing === 'undefined') ? true : !gx.evt.processing) && ((typeof gx.csv === 'undefined' || typeof gx.csv.validating === 'undefined') ? true : !gx.csv.validating) && ((typeof gx.spa === 'undefined' || typeof gx.spa.isNavigating === 'undefined') ? true : !gx.spa.isNavigating())) : gx.isInputEnabled()) && ((typeof gx.ajax === 'undefined' || typeof gx.ajax.isFormEnabled === 'undefined') ? true : (gx.ajax.isFormEnabled() || (typeof gx.popup === 'undefined' || typeof gx.popup.getPopup() === 'undefined' ? false : (gx.popup.ispopup() && gx.popup.getPopup().state=='opened')))) : gx.isReadyUI());";
                if (waitFileExists)
                {
                    script = waitFileScript;
                }
                return (Boolean)driver.ExecuteScript(script);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// The wait uses the implicit timeout and throws WebDriverTimeoutException when the element
        /// never appears; when readiness fails the wait is skipped and GetElementBy's own lookup
        /// decides.
        /// </summary>
        private IWebElement GXGetElementBy(String By, String Selector, bool Visible = false, bool Enabled = false)
        {
            WaitBy(By, Selector, Visible, Enabled, /* explicit */ false);
            return GetElementBy(By, Selector);
        }
        /// <summary>
        /// Switches on the exact, case-sensitive kind name; an unknown kind returns null. On
        /// Chrome, link text containing a space after its first character is searched by an XPath
        /// on the exact text of an a element instead, e.g. "Sign in" becomes //a[text()="Sign in"].
        /// </summary>
        private IWebElement GetElementBy(String By, String Selector)
        {
            switch (By)
            {
                case "ID":
                    return driver.FindElementById(Selector);
                case "Name":
                    return driver.FindElementByName(Selector);
                case "CSS":
                    return driver.FindElementByCssSelector(Selector);
                case "XPath":
                    return driver.FindElementByXPath(Selector);
                case "LinkText":
                    if ((browser == Utils.Browser.Chrome) && Selector.IndexOf(" ") > 0) // WebDriver bug in Chrome ???
                    { // http://stackoverflow.com/questions/37423874/find-element-by-link-text-in-chromedriver-using-python
                        return driver.FindElementByXPath("//a[text()=\"" + Selector + "\"]");
                    }
                    else
                    {
                        return driver.FindElementByLinkText(Selector);
                    }
            }
            return null;
        }
        /// <summary>
        /// Fills the command's elapsed time, ERROR result and exception message chain, logs the
        /// last message, then saves a PNG screenshot beside the executing assembly, named after the
        /// command and the current time with hh as the 12-hour hour. Fields set before a failure
        /// stay set: if the screenshot cannot be taken, the command is still ERROR without a
        /// Screenshot path, and that failure is only logged.
        /// </summary>
        private void ProcessError(Exception exc, TimeSpan time, ref Item command)
        {
            try
            {
                command.Elapsed = (int)time.TotalMilliseconds;
                Utils.LogCommandFailed($"{command.NameAndParams} took {command.Elapsed}ms. ERROR '{ExceptionsHelper.GetLastExceptionMessage(exc)}'");
                command.Result = ResultType.ERROR;
                command.Info = ExceptionsHelper.GetExceptionMessagesChain(exc);
                String filename = $"gxtestScreenshot_Error_{command.Name}_{DateTime.Now:yyyyMMdd_hhmmss}.png";
                String filepath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), filename);
                driver.GetScreenshot().SaveAsFile(filepath);
                command.Screenshot = filepath;
                Utils.LogInfo("Screenshot saved at '" + command.Screenshot + "'");
            }
            catch (Exception exc2)
            {
                Utils.LogError("Error processing command error: " + exc2.Message);
            }
        }
        /// <summary>
        /// Wraps a plain message in an Exception so string failures get the same logging and
        /// screenshot as thrown ones.
        /// </summary>
        private void ProcessError(String error, TimeSpan time, ref Item command)
        {
            Exception exc = new Exception(error);
            ProcessError(exc, time, ref command);
        }
        /// <summary>
        /// Desktop kinds use fixed display names; Remote, Android and iOS ask the driver's
        /// capabilities. Any failure, for example with no driver yet, gives an empty string.
        /// </summary>
        private String GetBrowserInfo()
        {
            try
            {
                String browserName = String.Empty;
                switch (browser)
                {
                    case Utils.Browser.Chrome:
                        browserName = "Google Chrome";
                        break;
                    case Utils.Browser.Firefox:
                        browserName = "Mozilla Firefox";
                        break;
                    case Utils.Browser.IE:
                        browserName = "Internet Explorer";
                        break;
                    case Utils.Browser.Edge:
                        browserName = "Microsoft Edge";
                        break;
                    case Utils.Browser.Android:
                    case Utils.Browser.iOS:
                    case Utils.Browser.Remote:
                        browserName = driver.Capabilities.BrowserName;
                        break;
                    default:
                        return String.Empty;
                }
                return browserName + " version: " + GetBrowserVersionFromCapabilities();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Tries the Version capability first and falls back to browserVersion; any exception here
        /// is absorbed by GetBrowserInfo.
        /// </summary>
        private String GetBrowserVersionFromCapabilities()
        {
            if (driver.Capabilities == null)
            {
                return String.Empty;
            }

            // Firefox version can be found in Version
            if (!String.IsNullOrEmpty(driver.Capabilities.Version))
            {
                return driver.Capabilities.Version;
            }

            // Chrome version can be found in browserVersion
            return driver.Capabilities.GetCapability("browserVersion").ToString();
        }
        //FormInspector functions
        public void Click(String ControlName)
        {
            // Locates the control through the form-inspector script and clicks it natively,
            // without the visible and enabled wait or the Firefox frame workaround that the
            // ClickBy* commands use.
            Action("Click(" + ControlName + ")", () =>
            {
                GetElementByFormInspector(ControlName).Click();
                return "";
            });
        }
        /// <summary>
        /// Row is passed to the script as text; a negative row is sent as an empty string by
        /// GetRowParamString.
        /// </summary>
        public void ClickTableCell(String TableName, String ColumnName, int Row)
        {
            Action($"ClickTableCell({TableName},{ColumnName},{Row})", () =>
            {
                GetElementByFormInspector(TableName, ColumnName, Row).Click();
                return "";
            });
        }
        /// <summary>
        /// An empty column name makes the lookup use the table name itself with the given row.
        /// </summary>
        public void ClickTableRow(String TableName, int Row)
        {
            Action($"ClickTableRow({TableName},{Row})", () =>
            {
                GetElementByFormInspector(TableName, "", Row).Click();
                return "";
            });
        }
        public void ClickTableColumn(String TableName, String ColumnName)
        {
            Action("ClickTableColumn(" + TableName + "," + ColumnName + ")", () =>
            {
                GetElementByFormInspector(TableName, ColumnName, -1 /* to avoid row 0  if is empty  */).Click();
                return "";
            });
        }
        /// <summary>
        /// Same clearing and script fallback as the TypeBy* commands, through the Type(IWebElement,
        /// String) overload.
        /// </summary>
        public void Type(String ControlName, String Text)
        {
            Action("Type(" + ControlName + "," + Text + ")", () =>
            {
                Type(GetElementByFormInspector(ControlName), Text);
                return "";
            });
        }
        public void TypeTable(String TableName, String ColumnName, int Row, String Text)
        {
            Action($"TypeTable({TableName},{ColumnName},{Row},{Text})", () =>
            {
                Type(GetElementByFormInspector(TableName, ColumnName, Row), Text);
                return "";
            });
        }
        public void Select(String ControlName, String Value)
        {
            Action("Select(" + ControlName + "," + Value + ")", () =>
            {
                Select(GetElementByFormInspector(ControlName), Value);
                return "";
            });
        }
        public void SelectTable(String TableName, String ColumnName, int Row, String Value)
        {
            Action($"SelectTable({TableName},{ColumnName},{Row},{Value})", () =>
            {
                Select(GetElementByFormInspector(TableName, ColumnName, Row), Value);
                return "";
            });
        }
        /// <summary>
        /// Clicks only when the control is not already selected, so repeated calls leave it
        /// checked; no command here unchecks.
        /// </summary>
        public void Check(String ControlName)
        {
            Action("Check(" + ControlName + ")", () =>
            {
                CheckElement(GetElementByFormInspector(ControlName));
                return "";
            });
        }
        public void CheckTable(String TableName, String ColumnName, int Row)
        {
            Action($"CheckTable({TableName},{ColumnName},{Row})", () =>
            {
                CheckElement(GetElementByFormInspector(TableName, ColumnName, Row));
                return "";
            });
        }
        /// <summary>
        /// Function retries the whole lookup until the implicit timeout, so a missing control fails
        /// only after that window; text is the visible text and value the value attribute.
        /// </summary>
        public String GetControlText(String ControlName)
        {
            return (String)Function("GetControlText(" + ControlName + ")", () =>
            {
                return GetElementText(GetElementByFormInspector(ControlName));
            });
        }
        public String GetControlValue(String ControlName)
        {
            return (String)Function("GetControlValue(" + ControlName + ")", () =>
            {
                return GetElementValue(GetElementByFormInspector(ControlName));
            });
        }
        public String GetControlTextTable(String TableName, String ColumnName, int Row)
        {
            return (String)Function($"GetControlTextTable({TableName},{ColumnName},{Row})", () =>
            {
                return GetElementText(GetElementByFormInspector(TableName, ColumnName, Row));
            });
        }
        public String GetControlValueTable(String TableName, String ColumnName, int Row)
        {
            return (String)Function($"GetControlValueTable({TableName},{ColumnName},{Row})", () =>
            {
                return GetElementValue(GetElementByFormInspector(TableName, ColumnName, Row));
            });
        }
        public bool IsControlFocused(String ControlName)
        {
            return (bool)Function("IsControlFocused(" + ControlName + ")", () =>
            {
                return IsControlFocusedInternal(ControlName); //Expensive FormInspector function call
            });
        }
        public bool IsControlVisible(String ControlName)
        {
            return (bool)Function("IsControlVisible(" + ControlName + ")", () =>
            {
                return IsControlVisibleInternal(ControlName); //Expensive FormInspector function call
            });
        }
        public bool IsControlEnabled(String ControlName)
        {
            return (bool)Function("IsControlEnabled(" + ControlName + ")", () =>
            {
                return IsControlEnabledInternal(ControlName); //Expensive FormInspector function call
            });
        }
        public bool IsControlPresent(String ControlName)
        {
            return (bool)Function("IsControlPresent(" + ControlName + ")", () =>
            {
                return IsControlPresentInternal(ControlName); //Expensive FormInspector function call
            });
        }
        /// <summary>
        /// Exact, case-sensitive comparison against the visible option texts.
        /// </summary>
        public bool IsItemInList(String ControlName, String Item)
        {
            return (bool)Function("IsItemInList(" + ControlName + "," + Item + ")", () =>
            {
                List<String> options = GetSelectOptions(GetElementByFormInspector(ControlName));
                return options.Contains(Item);
            });
        }
        public int GetTableRowsCount(String TableName)
        {
            return (int)Function("GetTableRowsCount(" + TableName + ")", () =>
            {
                return GetTableRowsCountInternal(TableName);
            });
        }
        /// <summary>
        /// Rows are the tr children of the table's tbody found by XPath on its id; header rows
        /// outside tbody are not counted.
        /// </summary>
        private int GetTableRowsCountInternal(String tableName)
        {
            ReadOnlyCollection<IWebElement> rows;
            String tableID = GetElementByFormInspector(tableName).GetAttribute("id");
            rows = driver.FindElementsByXPath("//table[@id='" + tableID + "']/tbody/tr");
            return rows.Count;
        }
        public bool IsTableOrderedBy(String TableName, String ColumnName, bool Ascendant)
        {
            return (bool)Function($"IsTableOrderedBy({TableName},{ColumnName},{Ascendant})", () =>
            {
                return isTableOrderedBy(TableName, ColumnName, Ascendant);
            });
        }
        /// <summary>
        /// Finds the header th with exactly the given text, converts its zero-based index to
        /// XPath's one-based position, and collects that cell's text from each body row. The values
        /// are sorted with the default string comparer, reversed for descending, then compared in
        /// order with the column. Comparison is textual: a column of "1", "10", "9" counts as
        /// ascending. An empty column counts as ordered.
        /// </summary>
        private bool isTableOrderedBy(String TableName, String ColumnName, bool Ascendant)
        {
            IWebElement tableFound = GetElementByFormInspector(TableName);
            //Table headers elements
            ReadOnlyCollection<IWebElement> tableHeaderElems = tableFound.FindElements(By.TagName("th"));
            //Table header element with desired name
            IWebElement columnToVerify = tableHeaderElems.FirstOrDefault(h => h.Text == ColumnName);
            if (columnToVerify == null)
            {
                throw new Exception("Table " + TableName + " has no column with name '" + ColumnName + "'");
            }
            int columnIndex = tableHeaderElems.IndexOf(columnToVerify) + 1;
            //Cells of the column
            ReadOnlyCollection<IWebElement> columnCells = tableFound.FindElements(By.XPath(string.Format("./tbody/tr/td[{0}]", columnIndex)));
            List<String> columnValues = new List<string>();
            columnCells.ForEach(cell =>
            {
                columnValues.Add(cell.Text);
            });

            //Assert that table is orderd by given column
            List<String> orderedValues = new List<string>(columnValues);
            orderedValues.Sort();
            if (!Ascendant)
            {
                orderedValues.Reverse();
            }
            //Comparing SequenceEqual on two lists, first must be ordered for true. Example (a,b,c)==(c,b,a) false
            return orderedValues.SequenceEqual(columnValues);
        }
        private void CheckElement(IWebElement webElement)
        {
            if (!webElement.Selected)
            {
                webElement.Click();
            }
        }
        /// <summary>
        /// Returns an empty string for a null element rather than throwing; GetElementValue below
        /// does the same for the value attribute.
        /// </summary>
        private String GetElementText(IWebElement element)
        {
            if (element != null)
            {
                return element.Text;
            }
            return "";
        }
        private String GetElementValue(IWebElement element)
        {
            if (element != null)
            {
                return element.GetAttribute("value");
            }
            return "";
        }
        private IWebElement GetColumnHeader(IWebElement table, String columnName)
        {
            return table.FindElements(By.TagName("th")).First(h => h.Text == columnName); //TableHeader element with desired name
        }
        /// <summary>
        /// On IE a String.prototype.endsWith polyfill is installed first. The mapper script file is
        /// read and executed on every lookup, then gx.forminspector is called with the control name
        /// and the first returned entry with an id is found by that id. Any failure becomes
        /// NoSuchElementException carrying the inner stack trace but not the inner message.
        /// </summary>
        private IWebElement GetElementByFormInspector(String controlName)
        {
            try
            {
                if (browser == Utils.Browser.IE)
                {
                    DefineEndsWith();
                }
                LoadJSFormInspectorFunction();
                String script = GetScriptToFindElement(controlName);
                object elementsFound = driver.ExecuteScript(script);
                String idControl = ExtractControlIDFrom(elementsFound);
                return driver.FindElementById(idControl);
            }
            catch (Exception e)
            {
                throw new NoSuchElementException("Control '" + controlName + "' not found in page.\n" + e.StackTrace);
            }
        }
        /// <summary>
        /// Same steps for table cells and rows; an empty column name makes the table itself the
        /// lookup target.
        /// </summary>
        private IWebElement GetElementByFormInspector(String TableName, String Column, int row)
        {
            try
            {
                if (browser == Utils.Browser.IE)
                {
                    DefineEndsWith();
                }
                LoadJSFormInspectorFunction();
                String script = GetScriptToFindElement(string.IsNullOrEmpty(Column) ? TableName : Column, row);
                object elementsFound = driver.ExecuteScript(script);
                String idControl = ExtractControlIDFrom(elementsFound);
                return driver.FindElementById(idControl);
            }
            catch (Exception e)
            {
                throw new NoSuchElementException($"Control '{Column}' at row {row} in table '{TableName}' not found.\n{e.StackTrace}");
            }
        }
        private String GetScriptToFindElement(String tableName, int row, String webComponent)
        {
            return "return gx.forminspector(\"" + tableName + "\", \"" + GetRowParamString(row) + "\", \"" + webComponent + "\")"+ ";";
        }
        /// <summary>
        /// Example: ("Grid1", 3) yields the script text return gx.forminspector("Grid1", "3"); the
        /// names are placed inside double quotes as given.
        /// </summary>
        private String GetScriptToFindElement(String tableName, int row)
        {
            return "return gx.forminspector(\"" + tableName + "\", \"" + GetRowParamString(row) + "\")" + ";";
        }
        /// <summary>
        /// Negative rows mean no row, e.g. ClickTableColumn passes -1 and the script receives an
        /// empty row string.
        /// </summary>
        private String GetRowParamString(int row)
        {
            if(row < 0)
            {
                return String.Empty;
            }
            return row.ToString();
        }
        private String GetScriptToFindElement(String controlName)
        {
            return "return gx.forminspector(\"" + controlName + "\")"+";";
        }

        /// <summary>
        /// Expects the list returned by the script, with each entry a dictionary; with several
        /// matches a warning is logged and the first entry with an id key wins. No id gives an
        /// empty string, which makes the later FindElementById fail.
        /// </summary>
        private String ExtractControlIDFrom(object elementsFound)
        {
            ReadOnlyCollection<object> elements = (ReadOnlyCollection<object>)elementsFound;
            if (elements != null && elements.Count > 1)
            {
                Utils.LogWarn($"{elements.Count} elements matched selection criteria. Using first result.");
            }
            foreach (Dictionary<String, object> elem in elements)
            {
                if (elem.ContainsKey("id"))
                {
                    return (String)elem["id"];
                }
            }
            return "";
        }
        /// <summary>
        /// The path is relative to the current working directory, not the assembly folder, and the
        /// file is read again on every call.
        /// </summary>
        private void LoadJSFormInspectorFunction()
        {
            String code = File.ReadAllText(@"bin\controlElementMapper.js");
            driver.ExecuteScript(code);
        }
        /// <summary>
        /// Adds String.prototype.endsWith only where the page's script engine lacks it; called
        /// before the form-inspector script when the browser is IE.
        /// </summary>
        private void DefineEndsWith()
        {
            driver.ExecuteScript("if (!String.prototype.endsWith) {\r\n" +
                                            "                                            String.prototype.endsWith = function(search, this_len) {\r\n" +
                                            "                                                if (this_len === undefined || this_len > this.length) {\r\n" +
                                            "                                                    this_len = this.length;\r\n" +
                                            "                                                }\r\n" +
                                            "                                                return this.substring(this_len - search.length, this_len) === search;\r\n" +
                                            "                                            };\r\n" +
                                            "                                        }");
        }
    }
}
