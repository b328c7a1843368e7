/*
 * Drives a Selenium browser session through a flat command API. Most public commands build a step
 * label and run their body through Action, which returns nothing, or Function, which returns a
 * value. Both retry up to maxRetries extra times and may wait on a page-readiness script. Both
 * then pass the step to ProcessAndReportCommand, which can save a screenshot and the HTML source
 * before logging the step and writing it to the XML reporter. Setters store configuration that
 * Start reads to build the driver and ElementFinder, and SetXmlReporterFilePath has to run before
 * Start. Shared window, frame and iframe state steers switching and the click fallbacks.
 */
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Webdriver.Drivers;
using Evvidex.GXtest.Webdriver.Inspector;
using OpenQA.Selenium;
using OpenQA.Selenium.DevTools;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Support.UI;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.PageSegmenter;
using UglyToad.PdfPig.DocumentLayoutAnalysis.ReadingOrderDetector;
using UglyToad.PdfPig.DocumentLayoutAnalysis.WordExtractor;

namespace Evvidex.GXtest.Webdriver
{
    /// <summary>
    /// One instance holds at most one browser session. Start creates it from the stored settings,
    /// and End or SilentEnd quits it through Destroy. A later Start opens a new session with the
    /// same settings, except additionalCapabilities, which Destroy empties.
    /// </summary>
    public class Webdriver
    {
        /// <summary>
        /// Null until Start. Action and Function hand it to WebDriverWait, and the readiness check
        /// runs scripts through it, so commands issued before Start end up failing.
        /// </summary>
        private WebDriver driver;
        /// <summary>
        /// Set only through AddCapability with the name Constants.WebDriversPath, and passed to
        /// DriverHelper.GetDriver by Start.
        /// </summary>
        private string driversDirectory = string.Empty;
        /// <summary>
        /// Created by Start around the driver. Window and frame switches pass the driver back to it
        /// with UpdateDriver after changing context.
        /// </summary>
        private ElementFinder elementFinder;
        private Browser browser;
        private string baseUrl = string.Empty;
        /// <summary>
        /// Set by SetRemoteWebDriver, which also sets browser to RemoteWebDriver. Start passes it
        /// to DriverHelper together with the browser.
        /// </summary>
        private string remoteUrl;
        /// <summary>
        /// Stop-on-failure default for Verify(bool); the other overloads take the flag as an
        /// argument.
        /// </summary>
        private bool verifyStopsExecution;
        /// <summary>
        /// Used by TakeScreenshot(path, format) and by the evidence screenshots in
        /// ProcessAndReportCommand.
        /// </summary>
        private bool fullPageScreenshot;
        /// <summary>
        /// Seconds that ElementFinder is given as its explicit wait, both at Start and on
        /// SetExplicitWaitTimeout.
        /// </summary>
        private double explicitWaitTimeout = 10;
        /// <summary>
        /// Seconds used in two places: as the driver's implicit wait, and as the time bound of each
        /// attempt in Action and Function.
        /// </summary>
        private double implicitWaitTimeout = 2;
        /// <summary>
        /// Seconds used as the driver's page load timeout and as the upper bound WaitGeneXus waits
        /// for the ready state.
        /// </summary>
        private double pageLoadTimeout = 60;
        /// <summary>
        /// Extra attempts after the first one: 0 gives one attempt, 2 gives three.
        /// </summary>
        private uint maxRetries = 0;
        /// <summary>
        /// Set by Start and cleared by End or SilentEnd. While true, SetBrowser and AddCapability
        /// refuse changes; while false, Action and Function only log a warning and go on.
        /// </summary>
        private bool running;
        /// <summary>
        /// Passed with the command type and result to Utils.EvidenceMustBeSaved to decide whether a
        /// step gets a screenshot.
        /// </summary>
        private CommandsSaveMode screenshotMode = CommandsSaveMode.Errors;
        /// <summary>
        /// Same decision as screenshotMode, but for saving the page's HTML source.
        /// </summary>
        private CommandsSaveMode htmlMode = CommandsSaveMode.Errors;
        /// <summary>
        /// Seconds slept between a failed attempt and the next one.
        /// </summary>
        private double onRetryDelay = 2;
        /// <summary>
        /// Created by SetXmlReporterFilePath. Start and every reported step write to it.
        /// </summary>
        private XMLReporter xmlReporter;
        /// <summary>
        /// True when the last frame switch landed inside a frame. Together with Browser.Firefox it
        /// makes ClickElement use a script click and SwitchFrameImpl treat relative=parent
        /// specially.
        /// </summary>
        private bool iframe;
        /// <summary>
        /// Maps brace tokens such as {ENTER} to Selenium key strings; filled once by the
        /// constructor.
        /// </summary>
        private Dictionary<string, string> keysMap = new Dictionary<string, string>();
        /// <summary>
        /// Maps window aliases to driver handles. The first handle seen is named "win_ser_local",
        /// and later ones "win_ser_" plus the map size at insertion time. UpdateWindows keeps the
        /// map in step with the driver.
        /// </summary>
        private Dictionary<string, string> windows = new Dictionary<string, string>();
        /// <summary>
        /// Frame ids are pushed when a switch lands inside a frame. One entry is popped when a
        /// switch lands at the top document.
        /// </summary>
        private Stack<string> frames = new Stack<string>();
        /// <summary>
        /// Directory that GetFullFilePath tries when a file name doesn't exist as given.
        /// </summary>
        private string uploadFileBasePath = string.Empty;
        /// <summary>
        /// Text of the readiness script, loaded once by ReadWaitGXFunction and run by
        /// GetGeneXusReady.
        /// </summary>
        private string waitGXJS = string.Empty;
        /// <summary>
        /// Extra settings handed to DriverHelper at Start, keyed by capability name. Entries are
        /// added with Dictionary.Add, so a repeated name throws ArgumentException until Destroy
        /// resets the map.
        /// </summary>
        private Dictionary<string, string> additionalCapabilities = new Dictionary<string, string>();
        /// <summary>
        /// Time the current step started. ProcessAndReportCommand turns it into the step's Elapsed
        /// milliseconds.
        /// </summary>
        private DateTime start;

        public Webdriver()
        {
            // The key map has to exist before any command maps text, so the constructor fills it.
            InitKeysMap();
        }

        /// <summary>
        /// Runs Destroy without the readiness wait. Any exception is logged here, because an
        /// exception escaping a finalizer would terminate the process.
        /// </summary>
        ~Webdriver()
        {
            try
            {
                Destroy(true);
            }catch(Exception e)
            {
                Logger.GetLogger().LogError("Destroy Exception: " + e.ToString());
            }
        }

        /// <summary>
        /// Recovers the image path from the step's NameAndParams text, so the reported step points
        /// at the file the command wrote. TakeScreenshot keeps what lies between '(' and the first
        /// ',': "TakeScreenshot(out/a.png,0)" yields out/a.png. The selector-based forms keep what
        /// follows the last ','. The control-name form tells two arguments from three by counting
        /// them. Each result is made absolute with Path.GetFullPath.
        /// </summary>
        private string GetImagePathFromParams(GenericStep command) 
        {
            string imgPath = string.Empty;
            switch (command.Name)
            {
                case "TakeScreenshot":
                    imgPath = Path.GetFullPath(command.NameAndParams.Split('(')[1].Split(',')[0]);
                    break;
                case "TakeScreenshotById":
                case "TakeScreenshotByName":
                case "TakeScreenshotByLinkText":
                case "TakeScreenshotByCSS":
                case "TakeScreenshotByXPath":
                    // LastIndexOf keeps commas inside the selector from shifting the cut, but the
                    // path itself must hold none: "TakeScreenshotById(a,b,out.png)" yields
                    // out.png.
                    imgPath = Path.GetFullPath(command.NameAndParams.Substring(command.NameAndParams.LastIndexOf(',') + 1).TrimEnd(')'));
                    break;
                case "TakeScreenshotByControlName":
                    // With two arguments (control, path) the path is the second item; with three
                    // (control, row, path) it is the third.
                    // "TakeScreenshotByControlName(grid,2,x.png)" gives x.png.
                    if (command.NameAndParams.TrimEnd(')').Split('(')[1].Split(',').Count() == 2)
                    {
                        imgPath = Path.GetFullPath(command.NameAndParams.Split('(')[1].Split(',')[1].TrimEnd(')'));
                    }
                    else
                    {
                        imgPath = Path.GetFullPath(command.NameAndParams.TrimEnd(')').Split('(')[1].Split(',')[2]);
                    }
                    break;
            }
            return imgPath;
        }


        /// <summary>
        /// Runs one command with retries and reporting. Each attempt runs the body inside a
        /// WebDriverWait bounded by implicitWaitTimeout. That wait calls the body again while it
        /// throws NotFoundException-derived errors such as NoSuchElementException, and lets other
        /// errors out at once. A failed attempt sleeps onRetryDelay and tries again. The last
        /// failure records the error, reports the step and throws a new exception that carries only
        /// the step label. Success ends the loop, and the step is reported once.
        /// </summary>
        private void Action(string actionNameAndParams, System.Action action, bool waitGeneXus = true)
        {
            if (!running)
            {
                Logger.GetLogger().LogWarn("Start command missing.");
            }
            GenericStep command = new GenericStep(actionNameAndParams);
            // start is taken before the first attempt, so Elapsed covers every retry and delay.
            start = DateTime.Now;
            Logger.GetLogger().LogCommand(actionNameAndParams + " started");

            uint attempt;
            // The loop has two exits: a passed step, or attempt passing maxRetries. With
            // maxRetries 2 the attempts are 0, 1 and 2, and only a failure at 2 reaches the
            // reporting throw below.
            for (attempt = 0; command.Result != ResultType.Passed && attempt <= maxRetries; attempt++)
            {
                try
                {
                    // Try action
                    new WebDriverWait(driver, TimeSpan.FromMilliseconds((int)(implicitWaitTimeout * 1000))).Until(
                    actionOk =>
                    {
                        action();
                        // The readiness wait and window refresh run inside the attempt. A
                        // readiness timeout therefore fails the attempt and counts as a retry like
                        // any other error.
                        PostActionProcessing(waitGeneXus);

                        command.Result = ResultType.Passed;
                        // If command is a screenshot, save path
                        if (command.Name.StartsWith("TakeScreenshot"))
                        {
                            command.Screenshot = GetImagePathFromParams(command);
                        }
                        return true;
                    });
                }
                catch (Exception e)
                {
                    // Only the last attempt reports. ProcessError fills Result and Info first, so
                    // the report carries the error before the throw ends the command.
                    if(attempt == maxRetries)
                    {
                        Logger.GetLogger().LogError(e.Message);
                        ProcessError(e, ref command);
                        // The failed step is reported before the throw, so the report holds the
                        // full error even though the caller only sees the generic message.
                        ProcessAndReportCommand(command, CommandType.Action);
                        throw new Exception("Command " + command.NameAndParams + " failed");
                    }

                    // The cast binds before the multiplication, so the delay is whole seconds:
                    // onRetryDelay 2.5 sleeps 2000 ms.
                    Task.Delay((Int32)onRetryDelay * 1000).Wait();
                }
            }
            ProcessAndReportCommand(command, CommandType.Action);
        }

        /// <summary>
        /// Runs only for commands that ask for it. It waits for readiness, then refreshes the
        /// window alias map so that a window opened by the action gets an alias.
        /// </summary>
        private void PostActionProcessing(bool waitGeneXus) {
            if (waitGeneXus) {
                WaitGeneXus();
                UpdateWindows();
            }
        }

        /// <summary>
        /// Uses the same retry and reporting scheme as Action, for commands that return a value.
        /// Here the readiness wait runs once, before the attempts and outside the timing, and no
        /// window refresh follows. The body's result is kept in functionResult, turned into the
        /// step's Obtained text by Utils.ResultToString, and returned to the caller.
        /// </summary>
        private object Function(string functionNameAndParams, Func<object> func, bool waitGeneXus = true)
        {
            if (!running)
            {
                Logger.GetLogger().LogWarn("Start command missing.");
            }
            object functionResult = null;
            GenericStep command = new GenericStep(functionNameAndParams);
            // Waiting before the first attempt makes the value come from a settled page. A
            // readiness timeout here escapes without any step being reported.
            if (waitGeneXus) {
                WaitGeneXus();
            }
            start = DateTime.Now;
            Logger.GetLogger().LogCommand(functionNameAndParams + " started");
            uint attempt;
            for (attempt = 0; command.Result != ResultType.Passed && attempt <= maxRetries; attempt++)
            {
                try
                {
                    // Try action
                    new WebDriverWait(driver, TimeSpan.FromMilliseconds((int)(implicitWaitTimeout * 1000))).Until(
                    funcOk =>
                    {
                        // Assigned only when the body returns. On the last failure the method
                        // throws before using the value.
                        functionResult = func();
                        command.Result = ResultType.Passed;
                        return true;
                    });
                }
                catch (Exception e)
                {
                    if (attempt == maxRetries)
                    {
                        Logger.GetLogger().LogError(e.Message);
                        ProcessError(e, ref command);
                        ProcessAndReportCommand(command, CommandType.Function);
                        throw new Exception("Command " + command.NameAndParams + " failed");
                    }

                    // Same whole-second truncation as in Action.
                    Task.Delay((Int32)onRetryDelay * 1000).Wait();
                }
            }
            command.Obtained = Utils.ResultToString(functionResult);
            // CompareImage returns an ImageUtils.ReturnVals. Its ImgRoute becomes the step's
            // screenshot, which also stops ProcessAndReportCommand from taking an evidence
            // screenshot.
            if (command.Name.Equals("CompareImage"))
            {
                command.Screenshot = ((ImageUtils.ReturnVals)functionResult).ImgRoute;
            }
            ProcessAndReportCommand(command, CommandType.Function);
            return functionResult;
        }

        /// <param name="arguments">Browser start arguments</param>
        public void SetArguments(string arguments)

        {
            Logger.GetLogger().LogDebug("Browser start arguments: '" + arguments + "'");
            // Null or empty arguments are only logged. Otherwise they are stored under
            // browserCommandLineArguments, which Start hands to DriverHelper. A second call before
            // Destroy resets the map throws, since the key already exists.
            if (!string.IsNullOrEmpty(arguments))
            {
                additionalCapabilities.Add("browserCommandLineArguments", arguments);
                Logger.GetLogger().LogInfo("Browser start arguments set: '" + arguments + "'");
            }
        }


        /// <summary>
        /// Builds the session from the stored settings in a fixed order: the driver, then
        /// ElementFinder with the explicit wait, then browser details for the report, then the
        /// implicit and page load timeouts. xmlReporter must already exist, because browser details
        /// are reported here.
        /// </summary>
        public void Start()
        {
            running = true;
            Logger.GetLogger().LogInfo($"This test will run in {browser} browser.");
            // driversDirectory is only read here, so AddCapability for the drivers path must come
            // before Start.
            driver = new DriverHelper(browser, additionalCapabilities, remoteUrl).GetDriver(driversDirectory);
            elementFinder = new ElementFinder(driver, browser);
            elementFinder.SetExplicitWaitTimeout(explicitWaitTimeout);
            xmlReporter.ReportBrowserAndVersion($"{browser}", GetBrowserVersionFromCapabilities());
            Logger.GetLogger().LogDebug((driver.Capabilities).ToString());
            Logger.GetLogger().LogInfo(GetBrowserInfo());
            // Timeouts set before Start were only stored. These calls apply them now that driver
            // and elementFinder exist.
            SetImplicitWaitTimeout(implicitWaitTimeout);
            Logger.GetLogger().LogInfo($"Implicit timeout: {implicitWaitTimeout} seconds.");
            SetPageLoadTimeout(pageLoadTimeout);
            Logger.GetLogger().LogInfo($"Page load timeout: {pageLoadTimeout} seconds.");
            // Clearing the alias map means the first handle UpdateWindows sees in this session is
            // named "win_ser_local" again.
            windows.Clear();
        }

        /// <summary>
        /// Runs the script as given. A null result becomes the empty string and any other result
        /// its ToString text, so numbers and booleans arrive as text.
        /// </summary>
        public string ScriptEval(string script)
        {
            return (string)Function("ScriptEval(" + script + ")", () => {
                object functionResult = driver.ExecuteScript(script);
                if(functionResult == null)
                    return string.Empty;

                return functionResult.ToString();
            });
        }

        public void PauseFor(double seconds)
        {
            // No readiness wait surrounds the pause. The condition returns true once the delay
            // ends, so the WebDriverWait bound doesn't cut it short: PauseFor(1.5) sleeps 1500 ms
            // even with a 1 s implicit wait.
            Action($"PauseFor({seconds})", () =>
            {
                Task.Delay((Int32)(seconds * 1000)).Wait();
            }, false);
        }

        /// <summary>
        /// Does nothing unless a session is running. Destroy waits for readiness before quitting,
        /// and running is cleared only after Destroy returns.
        /// </summary>
        public void End()
        {
            if (running)
            {
                Destroy();
                running = false;
            }
        }


        /// <summary>
        /// Same as End, but skips the readiness wait and swallows any error from quitting, so it
        /// can close a broken session. running is cleared either way.
        /// </summary>
        public void SilentEnd()
        {
            if (running)
            {
                try
                {
                    Destroy(true);
                }
                catch
                {
                    // Noting to do
                }
                running = false;
            }
        }

        /// <summary>
        /// onDispose skips the readiness wait, which needs a working page. The capability map is
        /// emptied even when no driver exists, so the next Start begins with only the capabilities
        /// and arguments added after this call.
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
            additionalCapabilities = new Dictionary<string, string>();
        }

        /// <summary>
        /// Must be called before Start, because Start and ProcessAndReportCommand write to the
        /// reporter created here.
        /// </summary>
        public void SetXmlReporterFilePath(string path)
        {
            xmlReporter = new XMLReporter(path);
            Logger.GetLogger().LogDebug("Reporter file path: " + path);
        }

        /// <summary>
        /// Enum.TryParse writes straight into the field. A recognized name replaces the mode. An
        /// unrecognized one leaves the enum's default value in the field, since TryParse sets its
        /// out argument to default on failure.
        /// </summary>
        public void SetScreenshotMode(string mode)
        {
            Logger.GetLogger().LogDebug("Set screenshot mode: " + mode);
            if (!Enum.TryParse(mode, out screenshotMode))
            {
                Logger.GetLogger().LogError("Could not recognize " + mode + " as a valid mode. Check the spelling.");

            }
            Logger.GetLogger().LogInfo($"Current screenshot mode: {screenshotMode}");
        }

        /// <summary>
        /// The logger's level changes only when the name parses. A bad name is reported as an
        /// error, and the level stays as it was.
        /// </summary>
        public void SetLogLevel(string level)
        {
            Logger.GetLogger().LogDebug("Set log level: " + level);
            if (!Enum.TryParse(level, out Logger.LogLevel logLevel))
            {
                Logger.GetLogger().LogError("Could not recognize " + level + " as a valid log level. Check the spelling.");
            }
            else
            {
                Logger.GetLogger().SetLevel(logLevel);
            }
            Logger.GetLogger().LogInfo($"Current log level: {logLevel}");
        }

        /// <summary>
        /// Parses the same way as SetScreenshotMode: an unrecognized name leaves htmlMode at the
        /// enum's default value.
        /// </summary>
        public void SetHtmlMode(string mode)
        {
            Logger.GetLogger().LogDebug("Set HTML mode: " + mode);
            if (!Enum.TryParse(mode, out htmlMode))
            {
                Logger.GetLogger().LogError("Could not recognize " + mode + " as a valid mode. Check the spelling.");
            }
            Logger.GetLogger().LogInfo($"Current HTML mode: {htmlMode}");
        }

        /// <summary>
        /// Refused while running, since the current driver was built for the current browser. An
        /// unknown name leaves browser set to Unknown and then throws ArgumentException.
        /// </summary>
        public void SetBrowser(string browserParam)
        {
            Logger.GetLogger().LogDebug("Set browser: " + browserParam);
            if (running)
            {
                Logger.GetLogger().LogWarn("A test is already running. Browser not set.");
                return;
            }
            browser = DriverHelper.GetBrowserFromString(browserParam);
            Logger.GetLogger().LogDebug($"Current browser: {browser}");
            if (browser == Browser.Unknown)
                throw new ArgumentException($"Unknown browser '{browserParam}'");

            Logger.GetLogger().LogInfo($"Current browser: {browser}");
        }
        /// <summary>
        /// Returns the enum name, such as RemoteWebDriver after SetRemoteWebDriver.
        /// </summary>
        public string GetBrowser()
        {
            return browser.ToString();
        }

        public void SetVerifyStopsExecution(bool value)
        {
            verifyStopsExecution = value;
            Logger.GetLogger().LogInfo("Verify stops execution: " + value);
        }

        /// <summary>
        /// Overwrites browser with RemoteWebDriver and stores the endpoint. A later SetBrowser call
        /// replaces the browser but keeps remoteUrl. Unlike SetBrowser, this call is not blocked
        /// while running; both values are read at the next Start.
        /// </summary>
        public void SetRemoteWebDriver(string url)
        {
            browser = Browser.RemoteWebDriver;
            remoteUrl = url;
            Logger.GetLogger().LogInfo("Remote web driver set: " + remoteUrl);
        }

        /// <summary>
        /// A URL without an http or https scheme is still accepted; only a warning is logged. Go
        /// prefixes the value to relative URLs exactly as stored, with no separator added.
        /// </summary>
        public void SetBaseURL(string url)
        {
            baseUrl = url;
            if (!baseUrl.StartsWith("http://") && !baseUrl.StartsWith("https://"))
            {
                Logger.GetLogger().LogWarn("Base URL property does not start with http/s");
            }
            Logger.GetLogger().LogInfo("Base URL set: " + baseUrl);
        }

        public string GetBaseURL()
        {
            return baseUrl;
        }

        public void SetFullPageScreenshot(bool value)
        {
            fullPageScreenshot = value;
            Logger.GetLogger().LogInfo("Full page screenshot mode: " + value);
        }

        /// <summary>
        /// Refused while running, because capabilities are read only by Start. The drivers-path
        /// name is consumed here into driversDirectory instead of the map. Any other name is added
        /// to the map, and a name already present throws ArgumentException.
        /// </summary>
        public void AddCapability(string capabilityName, string capabilityValue)
        {
            if (running)
            {
                Logger.GetLogger().LogWarn("Test already running. Capability ignored: " + capabilityName + " = " + capabilityValue);
                return;
            }

            if (Constants.WebDriversPath.Equals(capabilityName))
            {
                driversDirectory = capabilityValue;
                return;
            }

            additionalCapabilities.Add(capabilityName, capabilityValue);
            Logger.GetLogger().LogInfo("Capability added: " + capabilityName + " = " + capabilityValue);
        }

        public void Maximize()
        {
            // No readiness wait, since resizing doesn't load a page.
            Action("Maximize()", () =>
            {
                driver.Manage().Window.Maximize();
                Logger.GetLogger().LogInfo("Browser maximized");
            }, false);
        }

        public void SetWindowSize(int width, int height)
        {
            Action($"SetWindowSize({width},{height})", () =>
            {
                // The error is caught inside the body, so it never reaches Action. A failed resize
                // is logged, not retried, and the step is still reported as passed.
                try
                {
                    driver.Manage().Window.Size = new Size(width, height);
                    Logger.GetLogger().LogInfo($"Browser size set to {width}x{height}");
                }
                catch (Exception e)
                {
                    Logger.GetLogger().LogError("Set window size failed: " + e.Message);
                }
            }, false);
        }

        /// <summary>
        /// Pulls text from a local PDF without touching the browser, so readiness is not awaited.
        /// </summary>
        public string GetTextFromPDF(string pdfPath)
        {
            return (string)Function("GetTextFromPDF(" + pdfPath + ")", () => {
                StringBuilder result = new StringBuilder();
                // A missing file throws inside the body, so Function retries it like any failed
                // attempt before failing the step.
                if (!File.Exists(pdfPath))
                {
                    throw new Exception(ExceptionsHelper.GetFileNotFoundMsg(pdfPath));
                }
                // The document is disposed by the using block once all pages are read.
                using (var document = PdfDocument.Open(pdfPath))
                {
                    foreach (var page in document.GetPages())
                    {
                        // Processing runs per page. NearestNeighbourWordExtractor groups letters
                        // into words, DocstrumBoundingBoxes groups words into blocks, and
                        // RenderingReadingOrderDetector orders the blocks. Each block's text is
                        // appended with no separator between blocks or pages.
                        var words = page.GetWords(NearestNeighbourWordExtractor.Instance);
                        var textBlocks = DocstrumBoundingBoxes.Instance.GetBlocks(words);

                        var orderedTextBlocks = RenderingReadingOrderDetector.Instance.Get(textBlocks);
                        var orderedText = orderedTextBlocks.Select(x => x.Text);

                        foreach (var t in orderedText)
                        {
                            result.Append(t);
                        }
                    }
                }
                return result.ToString();
            }, false);
        }

        /// <summary>
        /// Element screenshot commands skip the readiness wait. The step label keeps the path as
        /// its last argument, which is where GetImagePathFromParams reads it back.
        /// </summary>
        public void TakeScreenshotById(string id, string imagePath)
        {
            Action($"TakeScreenshotById({id},{imagePath})", () =>
            {
                TakeElementScreenshot(SearchOptions.SearchBy.Id, id, imagePath);
            }, false);
        }

        public void TakeScreenshotByCSS(string css, string imagePath)
        {
            Action($"TakeScreenshotByCSS({css},{imagePath})", () =>
            {
                TakeElementScreenshot(SearchOptions.SearchBy.CSS, css, imagePath);
            }, false);
        }

        public void TakeScreenshotByName(string name, string imagePath)
        {
            Action($"TakeScreenshotByName({name},{imagePath})", () =>
            {
                TakeElementScreenshot(SearchOptions.SearchBy.Name, name, imagePath);
            }, false);
        }

        public void TakeScreenshotByLinkText(string linkText, string imagePath)
        {
            Action($"TakeScreenshotByLinkText({linkText},{imagePath})", () =>
            {
                TakeElementScreenshot(SearchOptions.SearchBy.LinkText, linkText, imagePath);
            }, false);
        }

        public void TakeScreenshotByXPath(string xpath, string imagePath)
        {
            Action($"TakeScreenshotByXPath({xpath},{imagePath})", () =>
            {
                TakeElementScreenshot(SearchOptions.SearchBy.XPath, xpath, imagePath);
            }, false);
        }

        public void TakeScreenshotByControlName(string controlName, string imagePath)
        {
            Action($"TakeScreenshotByControlName({controlName},{imagePath})", () =>
            {
                TakeElementScreenshot(SearchOptions.SearchBy.Control, controlName, imagePath);
            }, false);
        }

        /// <summary>
        /// The row form builds a three-argument label, which GetImagePathFromParams tells apart
        /// from the two-argument one by counting arguments.
        /// </summary>
        public void TakeScreenshotByControlName(string controlName, int row, string imagePath)
        {
            Action($"TakeScreenshotByControlName({controlName},{row},{imagePath})", () =>
            {
                TakeElementScreenshot(SearchOptions.SearchBy.Control, controlName, imagePath, row);
            }, false);
        }

        /// <summary>
        /// Checks the target path with ImageUtils.CheckImagePath before finding the element, then
        /// saves the element's own screenshot. Any save error becomes one generic exception, which
        /// Action retries. Row 0 is passed when the caller gives no row.
        /// </summary>
        private void TakeElementScreenshot(SearchOptions.SearchBy by, string selector, string path, int row = 0)
        {
            ImageUtils.CheckImagePath(path);
            // GetScreenshot is called on the concrete WebElement type, so the result of Find has
            // to be one.
            Screenshot screenshot = ((WebElement)elementFinder.Find(by, selector, row)).GetScreenshot();
            try
            {
                // The image format follows the file extension, through ImageUtils.GetFormat.
                ScreenshotImageFormat imageFormat = ImageUtils.GetFormat(Path.GetExtension(path));

                screenshot.SaveAsFile(path, imageFormat);
            }
            catch {
                throw new Exception ("Error saving image, check path and permissions");
            }

            Logger.GetLogger().LogDebug("Screenshot saved");
        }

        public void TakeScreenshot(string filePath, int imageFormat)
        {
            DoActionTakeScreenshot(filePath, imageFormat, fullPageScreenshot, $"TakeScreenshot({filePath},{imageFormat})");
        }

        public void TakeScreenshot(string filePath, int imageFormat, bool fullPage)
        {
            DoActionTakeScreenshot(filePath, imageFormat, fullPage, $"TakeScreenshot({filePath},{imageFormat},{fullPage})");
        }

        private void DoActionTakeScreenshot(string filePath, int imageFormat, bool fullPage, string command) {
            Action(command, () =>
            {
                PrivateTakeScreenshot(filePath, imageFormat, fullPage);
            }, false);
        }

        /// <summary>
        /// Captures in one of three ways. A full page on a FirefoxDriver uses its native full-page
        /// screenshot. A full page on any other driver is stitched by GetEntireScreenshot and saved
        /// through System.Drawing, with the format converted by ImageUtils.TransformToImageFormat.
        /// Otherwise only the viewport is saved. On the Selenium paths, imgFormat is cast straight
        /// to ScreenshotImageFormat.
        /// </summary>
        private void PrivateTakeScreenshot(string filePath, int imgFormat, bool full)
        {
            ImageUtils.CheckImagePath(filePath);

            if (full)
            {
                if (driver is FirefoxDriver firefox)
                {
                    // The native full-page capture bypasses the stitching below.
                    firefox.GetFullPageScreenshot().SaveAsFile(filePath, (ScreenshotImageFormat)imgFormat);
                }
                else
                {
                    using (Image bitmap = GetEntireScreenshot())
                    {
                        bitmap.Save(filePath, ImageUtils.TransformToImageFormat(imgFormat));
                    }
                }
            }
            else
            {
                // Captures only the visible viewport.
                driver.GetScreenshot().SaveAsFile(filePath, (ScreenshotImageFormat)imgFormat);
            }
            Logger.GetLogger().LogInfo("Screenshot saved successfully to '" + filePath + "'");
        }

        /// <summary>
        /// Finds the document height by repeatedly scrolling half a page and waiting for readiness,
        /// so content loaded on scroll is counted. It stops when a measurement matches the one
        /// taken before the scroll, or reaches ten times the first height. Example: the page starts
        /// at 1000 and grows once to 1500. The first pass scrolls 500 and measures 1500. The second
        /// pass measures 1500 before and after its scroll, so 1500 is returned.
        /// </summary>
        private int GetWebsiteHeight()
        {
            // Each measurement takes the largest of five body and document metrics, which covers
            // pages where only some of them show the full height. JavaScript integers come back as
            // long, hence the double cast.
            int height = (int)(long)((IJavaScriptExecutor)driver).ExecuteScript
            (
                "return Math.max( document.body.scrollHeight, document.body.offsetHeight, document.documentElement.clientHeight, document.documentElement.scrollHeight, document.documentElement.offsetHeight)"
            );
            int newHeight = 0;
            // The cap is fixed from the first measurement: the loop ends once the measured height
            // reaches ten times the starting height.
            int maxHeight = 10 * height;
            while (newHeight != height && newHeight < maxHeight)
            {
                height = (int)((long)((IJavaScriptExecutor)driver).ExecuteScript(
                "return Math.max( document.body.scrollHeight, document.body.offsetHeight, document.documentElement.clientHeight, document.documentElement.scrollHeight, document.documentElement.offsetHeight)"));
                ((IJavaScriptExecutor)driver).ExecuteScript($"window.scrollBy(0, {height / 2})");

                WaitGeneXus();
                newHeight = (int)((long)((IJavaScriptExecutor)driver).ExecuteScript("return Math.max( document.body.scrollHeight, document.body.offsetHeight, document.documentElement.clientHeight, document.documentElement.scrollHeight, document.documentElement.offsetHeight)"));
            }
            return newHeight;
        }

        /// <summary>
        /// Measures width as the largest of five metrics, taken once with no scrolling.
        /// </summary>
        private int GetWebsiteWidth()
        {
            return (int)(long)((IJavaScriptExecutor)driver).ExecuteScript
            (
                "return Math.max( document.body.scrollWidth, document.body.offsetWidth, document.documentElement.clientWidth, document.documentElement.scrollWidth, document.documentElement.offsetWidth)"
            );
        }

        /// <summary>
        /// Falls back to 1 when the ratio can't be read or converted, which leaves widths unscaled.
        /// </summary>
        private double GetScalingFactor()
        {
            try
            {
                return Convert.ToDouble(((IJavaScriptExecutor)driver).ExecuteScript("return window.devicePixelRatio"));
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// Builds a full-page image by scrolling the page tile by tile and copying each viewport
        /// capture into one bitmap. Widths are multiplied by devicePixelRatio; heights from
        /// GetWebsiteHeight and window.innerHeight are used as they are. Any error is logged and
        /// null is returned.
        /// </summary>
        private Image GetEntireScreenshot()
        {
            Image result;
            try
            {
                double scaling = GetScalingFactor();
                int width = (int)(GetWebsiteWidth() * scaling);
                int height = GetWebsiteHeight();
                int viewportHeight = (int)((long)((IJavaScriptExecutor)driver).ExecuteScript("return window.innerHeight"));
                // The viewport width comes from body.clientWidth, scaled like the page width,
                // while the viewport height is window.innerHeight, unscaled.
                int viewportWidth = (int)((int)((long)((IJavaScriptExecutor)driver).ExecuteScript("return document.body.clientWidth")) * scaling);
                ((IJavaScriptExecutor)driver).ExecuteScript("window.scrollTo(0, 0)");
                // The page is first scrolled to its origin, which gives the relative scrolls below
                // a known start. A page that fits inside the viewport then needs only one capture.
                if (width <= viewportWidth && height <= viewportHeight)
                {
                    result = ImageUtils.ScreenshotToImage(driver.GetScreenshot());
                }
                else
                {
                    // Tiles run in rows of viewportHeight and columns of viewportWidth, with the
                    // last row and column cut to what remains. Width 1200, a 1000 by 1000 viewport
                    // and height 2500 give six tiles. Columns start at x 0 and 1000, with widths
                    // 1000 and 200. Rows start at y 0, 1000 and 2000, with heights 1000, 1000 and
                    // 500.
                    List<Rectangle> tiles = new List<Rectangle>();
                    for (int i = 0; i < height; i += viewportHeight)
                    {
                        int tileHeight = viewportHeight;
                        if (i + viewportHeight > height)
                        {
                            tileHeight = height - i;
                        }
                        for (int j = 0; j < width; j += viewportWidth)
                        {
                            int tileWidth = viewportWidth;
                            if (j + viewportWidth > width)
                            {
                                tileWidth = width - j;
                            }
                            tiles.Add(new Rectangle(j, i, tileWidth, tileHeight));
                        }
                    }
                    // The bitmap has the page's full size. A Graphics object is created and
                    // disposed for each tile.
                    Bitmap bitmap = new Bitmap(width, height);
                    Rectangle previousTile = Rectangle.Empty;
                    foreach (Rectangle tile in tiles)
                    {
                        // Scrolls by the change in each tile's right and bottom edges rather than
                        // its origin, because at the page end the browser stops with the
                        // viewport's far edge on the page edge. Moving from the 200-wide tile at x
                        // 1000 to the next row's first tile scrolls (-200, 1000).
                        if (previousTile != Rectangle.Empty)
                        {
                            int scrollX = tile.Right - previousTile.Right;
                            int scrollY = tile.Bottom - previousTile.Bottom;
                            ((IJavaScriptExecutor)driver).ExecuteScript(string.Format("window.scrollBy({0}, {1})", scrollX, scrollY));
                        }
                        // Each tile takes a fresh viewport capture after its scroll.
                        Image image = ImageUtils.ScreenshotToImage(driver.GetScreenshot());
                        // destinationRectangle is passed to DrawImage as the source rectangle, and
                        // the tile as the target on the page bitmap. The source is the
                        // bottom-right part of the capture, sized like the tile, since a trimmed
                        // tile lies against the viewport's far edges. For the 500-high last row it
                        // copies capture rows 500 to 999.
                        Rectangle destinationRectangle = new Rectangle(viewportWidth - tile.Width, viewportHeight - tile.Height, tile.Width, tile.Height);
                        using (Graphics graphics = Graphics.FromImage(bitmap))
                        {
                            graphics.DrawImage(image, tile, destinationRectangle, GraphicsUnit.Pixel);
                        }
                        previousTile = tile;
                    }
                    result = bitmap;
                }
            }
            catch (Exception ex)
            {
                Logger.GetLogger().LogError(ex.Message);
                Logger.GetLogger().LogError(ex.StackTrace);
                result = null;
            }
            return result;
        }

        /// <param name="originalImagePath">Original image path</param>
        /// <param name="newImagePath">New image path</param>
        public int CompareImage(string originalImagePath, string newImagePath)
        {
            // Reports the similarity value from ImageUtils.CompareImages, while Function stores
            // the returned ImgRoute as the step's screenshot. No readiness wait, since no page is
            // involved.
            return ((ImageUtils.ReturnVals)Function($"CompareImage({originalImagePath} , {newImagePath})", () =>
            {
                return ImageUtils.CompareImages(originalImagePath, newImagePath);
            }, false)).Similarity;
        }

        /// <summary>
        /// The value is stored on every call, so a call made before Start is applied by Start. The
        /// same value also bounds each attempt of Action and Function.
        /// </summary>
        public void SetImplicitWaitTimeout(double seconds)
        {
            implicitWaitTimeout = seconds;
            if (driver != null)
            {
                driver.Manage().Timeouts().ImplicitWait = TimeSpan.FromSeconds(implicitWaitTimeout);
                Logger.GetLogger().LogInfo($"Implicit wait timeout set to {implicitWaitTimeout} seconds");
                elementFinder.SetImplicitWaitTimeout(seconds);
            }
        }

        /// <summary>
        /// elementFinder exists only after Start; values set earlier reach it through Start.
        /// </summary>
        public void SetExplicitWaitTimeout(double seconds)
        {
            explicitWaitTimeout = seconds;
            Logger.GetLogger().LogInfo($"Explicit wait timeout set to {explicitWaitTimeout} seconds");
            if (elementFinder != null)
            {
                elementFinder.SetExplicitWaitTimeout(seconds);
            }
        }

        /// <summary>
        /// The value also bounds the ready wait in WaitGeneXus, which reads the field on every
        /// call.
        /// </summary>
        public void SetPageLoadTimeout(double seconds)
        {
            pageLoadTimeout = seconds;
            if (driver != null)
            {
                driver.Manage().Timeouts().PageLoad = TimeSpan.FromSeconds(seconds);
                Logger.GetLogger().LogInfo($"Page load timeout set to {pageLoadTimeout} seconds");
            }
        }

        /// <summary>
        /// A missing directory only draws a warning here. GetFullFilePath throws for it later, when
        /// a file name has to be resolved against it.
        /// </summary>
        public void SetFileUploadBasePath(string basePath)
        {
            uploadFileBasePath = basePath;
            if (!string.IsNullOrEmpty(basePath) && !Directory.Exists(basePath))
            {
                Logger.GetLogger().LogWarn("Directory '" + basePath + "' set as base path was not found.");
            }
            Logger.GetLogger().LogInfo("File upload base path set to '" + uploadFileBasePath + "'");
        }

        /// <param name="id">Id of web element to upload file</param>
        /// <param name="fileName">File name to be uploaded</param>
        public void FileUploadByID(string id, string fileName)
        {
            // The path is resolved before Action, so a DirectoryNotFoundException from
            // GetFullFilePath escapes without retry or a reported step. Row -1 is passed to Find,
            // as in the other upload commands.
            string filePath = GetFullFilePath(fileName);
            Action($"FileUploadByID({id}, {fileName})", () =>
            {
                elementFinder.Find(SearchOptions.SearchBy.Id, id, -1).SendKeys(filePath);
            });
        }

        /// <param name="name">Name of web element to upload file</param>
        /// <param name="fileName">File name to be uploaded</param>
        public void FileUploadByName(string name, string fileName)
        {
            string filePath = GetFullFilePath(fileName);
            Action($"FileUploadByName({name}, {fileName})", () =>
            {
                elementFinder.Find(SearchOptions.SearchBy.Name, name, -1).SendKeys(filePath);
            });
        }

        /// <param name="css">CSS of web element to upload file</param>
        /// <param name="fileName">File name to be uploaded</param>
        public void FileUploadByCSS(string css, string fileName)
        {
            string filePath = GetFullFilePath(fileName);
            Action($"FileUploadByCSS({css}, {fileName})", () =>
            {
                elementFinder.Find(SearchOptions.SearchBy.CSS, css, -1).SendKeys(filePath);
            });
        }

        /// <param name="xpath">XPath of web element to upload file</param>
        /// <param name="fileName">File name to be uploaded</param>
        public void FileUploadByXPath(string xpath, string fileName)
        {
            string filePath = GetFullFilePath(fileName);
            Action($"FileUploadByXPath({xpath}, {fileName})", () =>
            {
                elementFinder.Find(SearchOptions.SearchBy.XPath, xpath, -1).SendKeys(filePath);
            });
        }

        private string GetFullFilePath(string fileName)
        {
            string filePath = fileName;
            if (!File.Exists(fileName))
            {
                if (!string.IsNullOrEmpty(uploadFileBasePath) && !Directory.Exists(uploadFileBasePath))
                {
                    throw new DirectoryNotFoundException("Directory '" + uploadFileBasePath + "' set as base path was not found.");
                }
                filePath = Path.Combine(uploadFileBasePath, fileName);

            }
            if (!File.Exists(filePath))
            {
                Logger.GetLogger().LogWarn(ExceptionsHelper.GetFileNotFoundMsg(filePath));
            }

            return filePath;
        }

        public string GetTitle()
        {
            // Readiness is awaited before reading, as in every Function call that doesn't pass
            // false.
            return (string)Function("GetTitle()", () =>
            {
                return driver.Title;
            });
        }

        /// <param name="id">Id to find web element</param>
        public string GetTextByID(string id)
        {
            // The text commands read the innerText property through GetAttribute, which gives the
            // rendered text rather than the markup.
            return (string)Function("GetTextByID(" + id + ")", () =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.Id, id).GetAttribute("innerText");
            });
        }

        /// <param name="name">Name to find web element</param>
        public string GetTextByName(string name)
        {
            return (string)Function("GetTextByName(" + name + ")", () =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.Name, name).GetAttribute("innerText");
            });
        }

        /// <param name="css">CSS to find web element</param>
        public string GetTextByCSS(string css)
        {
            return (string)Function("GetTextByCSS(" + css + ")", () =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.CSS, css).GetAttribute("innerText");
            });
        }

        /// <param name="xpath">XPath to find web element</param>
        public string GetTextByXPath(string xpath)
        {
            return (string)Function("GetTextByXPath(" + xpath + ")", () =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.XPath, xpath).GetAttribute("innerText");
            });
        }

        /// <param name="linkText">Link text to find web element</param>
        public string GetTextByLinkText(string linkText)
        {
            return (string)Function("GetTextByLinkText(" + linkText + ")", () =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.LinkText, linkText).GetAttribute("innerText");
            });
        }

        /// <param name="id">Id to find web element</param>
        public string GetValueByID(string id)
        {
            return (string)Function("GetValueByID(" + id + ")", () =>
            {
                // The value commands read "value" through GetAttribute, which returns the field's
                // current value.
                return elementFinder.Find(SearchOptions.SearchBy.Id, id).GetAttribute("value");
            });
        }

        /// <param name="name">Name to find web element</param>
        public string GetValueByName(string name)
        {
            return (string)Function("GetValueByName(" + name + ")", () =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.Name, name).GetAttribute("value");
            });
        }

        /// <param name="css">CSS to find web element</param>
        public string GetValueByCSS(string css)
        {
            return (string)Function("GetValueByCSS(" + css + ")", () =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.CSS, css).GetAttribute("value");
            });
        }

        /// <param name="xpath">XPath to find web element</param>
        public string GetValueByXPath(string xpath)
        {
            return (string)Function("GetValueByXPath(" + xpath + ")", () =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.XPath, xpath).GetAttribute("value");
            });
        }


        /// <param name="id">Id to find web element</param>
        /// <param name="attribute">Attribute name that will be get</param>
        public string GetAttributeByID(string id, string attribute)
        {
            return (string)Function($"GetAttributeByID({id}, {attribute})", () =>
            {
                // The attribute name is passed unchanged to GetAttribute, which returns null when
                // the element has neither such an attribute nor such a property. Function then
                // turns the result into the step's Obtained text.
                return elementFinder.Find(SearchOptions.SearchBy.Id, id).GetAttribute(attribute);
            });
        }

        /// <param name="name">Name to find web element</param>
        /// <param name="attribute">Attribute name that will be get</param>
        public string GetAttributeByName(string name, string attribute)
        {
            return (string)Function($"GetAttributeByName({name}, {attribute})", () =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.Name, name).GetAttribute(attribute);
            });
        }

        /// <param name="css">CSS to find web element</param>
        /// <param name="attribute">Attribute name that will be get</param>
        public string GetAttributeByCSS(string css, string attribute)
        {
            return (string)Function($"GetAttributeByCSS({css}, {attribute})", () =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.CSS, css).GetAttribute(attribute);
            });
        }

        /// <param name="xpath">XPath to find web element</param>
        /// <param name="attribute">Attribute name that will be get</param>
        public string GetAttributeByXPath(string xpath, string attribute)
        {
            return(string)Function($"GetAttributeByXPath({xpath}, {attribute})",() =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.XPath, xpath).GetAttribute(attribute);
            });   
        }

        /// <param name="linkText">Link text to find web element</param>
        /// <param name="attribute">Attribute name that will be get</param>
        public string GetAttributeByLinkText(string linkText, string attribute)
        {
            return (string)Function("GetAttributeByLinkText(" + linkText + ", " + attribute + ")", () =>
            {
                return elementFinder.Find(SearchOptions.SearchBy.LinkText, linkText).GetAttribute(attribute);
            });
        }

        public string GetSource()
        {
            // PageSource is the DOM as the driver serializes it at this moment, read after
            // readiness is awaited.
            return (string)Function("GetSource()", () =>
            {
                return driver.PageSource;
            });
        }

        /// <param name="id">Id of web element</param>
        /// <param name="attribute">Attribute name that will be set</param>
        /// <param name="value">Value that will be set to attribute</param>
        public void SetAttributeByID(string id, string attribute, string value)
        {
            // The attribute is set by script, since WebDriver has no call that sets attributes.
            // Readiness is awaited after the change, as for other actions.
            Action($"SetAttributeByID({id}, {attribute}, {value})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Id, id);
                SetAttribute(element, attribute, value);
            });
        }

        /// <param name="name">Name of web element</param>
        /// <param name="attribute">Attribute name that will be set</param>
        /// <param name="value">Value that will be set to attribute</param>
        public void SetAttributeByName(string name, string attribute, string value)
        {
            Action($"SetAttributeByName({name}, {attribute}, {value})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Name, name);
                SetAttribute(element, attribute, value);
            });
        }

        /// <param name="css">CSS of web element</param>
        /// <param name="attribute">Attribute name that will be set</param>
        /// <param name="value">Value that will be set to attribute</param>
        public void SetAttributeByCSS(string css, string attribute, string value)
        {
            Action($"SetAttributeByCSS({css}, {attribute}, {value})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.CSS, css);
                SetAttribute(element, attribute, value);
            });
        }

        /// <param name="xpath">XPath of web element</param>
        /// <param name="attribute">Attribute name that will be set</param>
        /// <param name="value">Value that will be set to attribute</param>
        public void SetAttributeByXPath(string xpath, string attribute, string value)
        {
            Action($"SetAttributeByXPath({xpath}, {attribute}, {value})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.XPath, xpath);
                SetAttribute(element, attribute, value);
            });
        }

        /// <param name="linkText">Link text of web element</param>
        /// <param name="attribute">Attribute name that will be set</param>
        /// <param name="value">Value that will be set to attribute</param>
        public void SetAttributeByLinkText(string linkText, string attribute, string value)
        {
            Action($"SetAttributeByLinkText({linkText}, {attribute}, {value})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.LinkText, linkText);
                SetAttribute(element, attribute, value);
            });
        }

        /// <summary>
        /// The element goes in as arguments[0], so the script acts on the same node that Find
        /// returned.
        /// </summary>
        private void SetAttribute(IWebElement elem, string attribute, string value)
        {
            driver.ExecuteScript("arguments[0].setAttribute(arguments[1], arguments[2]);", elem, attribute, value);
        }

        public string GetAlertText()
        {
            // No readiness wait before reading the alert. Scripts can't run while an alert is
            // open, and GetGeneXusReady would count that state as ready anyway.
            return (string)Function("GetAlertText()", () =>
            {
                return driver.SwitchTo().Alert().Text;
            }, false);
        }

        public void AlertAccept()
        {
            // The readiness wait after accepting lets any page activity that follows the alert
            // settle before the next step.
            Action("AlertAccept()", () =>
            {
                driver.SwitchTo().Alert().Accept();
            });
        }

        public void AlertDismiss()
        {
            // As with AlertAccept, readiness is awaited after dismissing.
            Action("AlertDismiss()", () =>
            {
                driver.SwitchTo().Alert().Dismiss();
            });
        }

        public void AlertSendKeys(string text)
        {
            Action("AlertSendKeys(" + text + ")", () =>
            {
                // The whole text is mapped as one token, so "{ENTER}" sends the Enter key while
                // "abc{ENTER}" is typed literally.
                driver.SwitchTo().Alert().SendKeys(ApplyKeys(text));
            }, false);
        }

        public void AlertAuth(string userName, string password)
        {
            // The password is masked in the step label, so logs and the report show only the user
            // name.
            Action("AlertAuth(" + userName + ",****)", () =>
            {
                // The handler matches every URI and supplies these credentials. Network monitoring
                // has to start for the handler to answer challenges, and Wait blocks until
                // monitoring has started. Nothing is navigated here; the credentials serve later
                // requests.
                driver.Manage().Network.AddAuthenticationHandler(new NetworkAuthenticationHandler() { UriMatcher = uri => true, Credentials = new PasswordCredentials(userName, password) });
                driver.Manage().Network.StartMonitoring().Wait();
            }, false);
        }

        /// <param name="windowID">Id of the window to switch to. Leave it blank to be the last one</param>
        public void SwitchWindow(string windowID)
        {
            // No readiness wait, since switching doesn't load a page. SwitchWindowInternal
            // refreshes the alias map itself.
            Action("SwitchWindow(" + windowID + ")", () =>
            {
                SwitchWindowInternal(windowID);
            }, false);
        }

        /// <summary>
        /// Resolves the id in a fixed order. An empty id means the last handle; a number is an
        /// index into WindowHandles. Otherwise the id is tried as a raw handle, then as an alias
        /// from the map, then as a win_ser_ name the map lacks. An id matching none of these
        /// switches nothing and raises no error. "2" selects the third handle, even if some handle
        /// happens to be "2".
        /// </summary>
        private void SwitchWindowInternal(string windowID)
        {
            // Refreshing first lets an alias for a window opened just before resolve.
            UpdateWindows();
            if (windowID.Length == 0)
            {
                driver.SwitchTo().Window(driver.WindowHandles[driver.WindowHandles.Count - 1]);
            }
            else
            {
                if (int.TryParse(windowID, out int windowIdx))
                {
                    SwitchByIDX(windowIdx);
                }
                else if (driver.WindowHandles.Contains(windowID))
                {
                    driver.SwitchTo().Window(windowID);
                }
                else if (windows.ContainsKey(windowID))
                {
                    driver.SwitchTo().Window(windows[windowID]);
                }
                else if (windowID.StartsWith("win_ser_"))
                {
                    SwitchByWinSer(windowID);
                }
            }
            // ElementFinder receives the driver after every switch, so its searches run in the new
            // window.
            elementFinder.UpdateDriver(driver);
        }

        /// <summary>
        /// Out-of-range indexes throw NoSuchWindowException, which Action retries and then reports.
        /// </summary>
        private void SwitchByIDX(int windowIDX)
        {
            // The local name hides the windows field: this reads the driver's handles, not the
            // alias map.
            ReadOnlyCollection<string> windows = driver.WindowHandles;
            if (windowIDX < windows.Count && windowIDX >= 0)
            {
                driver.SwitchTo().Window(windows[windowIDX]);
            }
            else
            {
                throw new NoSuchWindowException($"Invalid Window ID: {windowIDX}");
            }
        }

        /// <summary>
        /// Reached only for win_ser_ names missing from the alias map. win_ser_local then means the
        /// first handle; any other such name throws.
        /// </summary>
        private void SwitchByWinSer(string windowName)
        {
            if (windowName.Equals("win_ser_local"))
            {
                ReadOnlyCollection<string> handles = driver.WindowHandles;
                if (handles.Count > 0)
                {
                    driver.SwitchTo().Window(handles[0]);
                }
                else
                {
                    throw new NoSuchWindowException("Invalid Window ID: " + windowName);
                }
            }
            else
            {
                throw new NoSuchWindowException("Invalid Window ID: " + windowName);
            }
        }

        /// <summary>
        /// Brings the alias map one step closer to WindowHandles per call. When there are fewer
        /// handles than aliases, it removes the first alias whose handle is gone. When there are
        /// more, it adds the first unknown handle: as win_ser_local if the map is empty, else as
        /// win_ser_ plus the current count. With {win_ser_local: A} and handles A and B, it adds
        /// win_ser_1 for B. Errors are swallowed, so a missing window doesn't fail the caller.
        /// </summary>
        private void UpdateWindows()
        {
            try
            {
                ReadOnlyCollection<string> handles = driver.WindowHandles;
                int currentCount = windows.Count;
                if (currentCount != handles.Count)
                {
                    if (currentCount > handles.Count)
                    {
                        foreach (KeyValuePair<string, string> item in windows)
                        {
                            if (!handles.Contains(item.Value))
                            {
                                windows.Remove(item.Key);
                                // Leaving the loop right after Remove is required: changing a
                                // Dictionary while enumerating it throws on the next step of the
                                // loop.
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (string handle in handles)
                        {
                            if (!windows.ContainsValue(handle))
                            {
                                if (windows.Count == 0)
                                {
                                    windows.Add("win_ser_local", handle);
                                    // The break also limits each call to a single new alias.
                                    break;
                                }
                                else
                                {
                                    windows.Add($"win_ser_{windows.Count}", handle);
                                    break;
                                }
                            }
                        }
                    }
                    LogOpenedWindows();
                }
            }
            catch
            {
                // Noting to do
            }
        }

        /// <summary>
        /// Debug output only. It prints both the driver's handles and the alias map, so mismatches
        /// between them show up in the log.
        /// </summary>
        private void LogOpenedWindows()
        {
            foreach (string handle in driver.WindowHandles)
            {
                Logger.GetLogger().LogDebug("Driver window -> " + handle);
            }
            foreach (KeyValuePair<string, string> item in windows)
            {
                Logger.GetLogger().LogDebug("GXtest window -> " + item.Key + ", " + item.Value);
            }
        }

        /// <param name="windowID">Id of the window to close. Leave it blank to close current one</param>
        public void CloseWindow(string windowID)
        {
            // With an id, the window is switched to and then closed; with an empty id, the current
            // window closes. Afterwards the driver has no current window until the next switch.
            // Readiness checks treat the resulting NoSuchWindowException as ready.
            Action("CloseWindow(" + windowID + ")", () =>
            {
                if (windowID.Length > 0)
                {
                    SwitchWindowInternal(windowID);
                }
                driver.Close();
            }, false);
        }

        /// <param name="frameID">Id of the frame to switch to. Leave it blank to switch to default one</param>
        public void SwitchFrame(string frameID)
        {
            Action("SwitchFrame(" + frameID + ")", () =>
            {
                SwitchFrameInternal(frameID);
            }, false);
        }

        /// <summary>
        /// Makes one extra attempt one second later on NoSuchFrameException. This happens inside
        /// the attempt that Action already retries.
        /// </summary>
        private void SwitchFrameInternal(string frame)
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
        /// Accepts four forms. Empty or relative=top selects the top document. index=N selects the
        /// Nth frame, counted from 0. relative=parent selects the parent. Anything else is taken as
        /// a frame name or id. "index=1" switches to the second frame of the current document.
        /// </summary>
        private void SwitchFrameImpl(string frame)
        {
            if (frame.Length.Equals(0) || frame.Equals("relative=top")) {
                driver.SwitchTo().DefaultContent();
            } else if (frame.StartsWith("index=")) {
                // int.Parse throws FormatException for a non-numeric index, which fails the
                // attempt.
                driver.SwitchTo().Frame(int.Parse(frame.Split('=')[1]));
            } else if (frame.Equals("relative=parent")) {
                // With Browser.Firefox, a parent switch from a single-level frame goes straight to
                // the top document instead of calling ParentFrame.
                if (browser == Browser.Firefox && iframe && frames.Count == 1) {
                    driver.SwitchTo().DefaultContent();
                } else {
                    driver.SwitchTo().ParentFrame();
                }
            } else {
                driver.SwitchTo().Frame(frame);
            }

            // Asks the page where the switch landed. The answer is null at the top document;
            // otherwise it is the frame element's id, an empty string for a frame without one. The
            // answer drives iframe and the frame stack.
            string id = (string)driver.ExecuteScript("if (self.frameElement == undefined) return null; else return self.frameElement.id;");
            if (id != null) {
                iframe = true;
                frames.Push(id);
                Logger.GetLogger().LogDebug("Got inside frame " + id);
            } else {
                iframe = false;
                // Popping needs a non-empty stack. Only one id is popped, even when a switch
                // leaves several levels at once.
                if (frames.Count > 0) {
                    Logger.GetLogger().LogDebug("Got outside frame " + frames.Pop() + ". Back to default content.");
                }
            }
            // Same driver handoff to ElementFinder as after window switches.
            elementFinder.UpdateDriver(driver);
        }

        /// <param name="id">Id of web element to wait</param>
        /// <param name="visible">If ´true´, it waits until the element is visiblbe</param>
        public void WaitByID(string id, bool visible)
        {
            Action($"WaitByID({id},{visible})", () =>
            {
                // WaitByID builds its options with the constructor. Visible carries the caller's
                // flag to ElementFinder.WaitBy.
                SearchOptions options = new SearchOptions(SearchOptions.SearchBy.Id, id);
                options.Visible = visible;
                elementFinder.WaitBy(options);
            });
        }

        /// <param name="name">Name to find web element</param>
        /// <param name="visible">If ´true´, it waits until the element is visiblbe</param>
        public void WaitByName(string name, bool visible)
        {
            // The remaining Wait commands build their options through
            // SearchOptions.CreateSearchOptions.
            Action($"WaitByName({name},{visible})", () =>
            {
                SearchOptions options = SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.Name, name);
                options.Visible = visible;
                elementFinder.WaitBy(options);
            });
        }

        /// <param name="css">CSS to find web element</param>
        /// <param name="visible">If ´true´, it waits until the element is visiblbe</param>
        public void WaitByCSS(string css, bool visible)
        {
            Action($"WaitByCSS({css},{visible})", () =>
            {
                SearchOptions options = SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.CSS, css);
                options.Visible = visible;
                elementFinder.WaitBy(options);
            });
        }

        /// <param name="xpath">XPath to find web element</param>
        /// <param name="visible">If ´true´, it waits until the element is visiblbe</param>
        public void WaitByXPath(string xpath, bool visible)
        {
            Action($"WaitByXPath({xpath},{visible})", () =>
            {
                SearchOptions options = SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.XPath, xpath);
                options.Visible = visible;
                elementFinder.WaitBy(options);
            });
        }

        /// <param name="linkText">Link text to find web element</param>
        /// <param name="visible">If ´true´, it waits until the element is visiblbe</param>
        public void WaitByLinkText(string linkText, bool visible)
        {
            Action($"WaitByLinkText({linkText},{visible})", () =>
            {
                SearchOptions options = SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.LinkText, linkText);
                options.Visible = visible;
                elementFinder.WaitBy(options);
            });
        }

        /// <param name="url">Url to navigate</param>
        public void Go(string url)
        {
            // A URL without "://" is treated as relative and appended to baseUrl with no
            // separator: a base ending in "/app/" plus "home" gives ".../app/home". The step label
            // shows the combined URL.
            string goUrl = url;
            if (goUrl.IndexOf("://") < 0)
            {
                goUrl = baseUrl + goUrl;
            }
            Action("Go(" + goUrl + ")", () =>
            {
                driver.Navigate().GoToUrl(goUrl);
            });
        }

        public void GoBack()
        {
            // Back, Forward and Refresh await readiness afterwards, like Go.
            Action("GoBack()", () =>
            {
                driver.Navigate().Back();
            });
        }

        public void GoForward()
        {
            Action("GoForward()", () =>
            {
                driver.Navigate().Forward();
            });
        }

        public void Refresh()
        {
            Action("Refresh()", () =>
            {
                driver.Navigate().Refresh();
            });
        }

        /// <param name="id">Id to find web element</param>
        /// <param name="text">Text to be sent</param>
        public void KeysByID(string id, string text)
        {
            Action($"KeysByID({id},{text})", () =>
            {
                // Row -1 is passed to Find for the keys commands. The whole text is mapped through
                // ApplyKeys, so only a text that is exactly one token becomes a special key. Keys
                // are sent without clearing the field first.
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Id, id, -1);
                element.SendKeys(ApplyKeys(text));
            });
        }

        /// <param name="name">Name to find web element</param>
        /// <param name="text">Text to be sent</param>
        public void KeysByName(string name, string text)
        {
            Action($"KeysByName({name},{text})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Name, name, -1);
                element.SendKeys(ApplyKeys(text));
            });
        }

        /// <param name="css">CSS to find web element</param>
        /// <param name="text">Text to be sent</param>
        public void KeysByCSS(string css, string text)
        {
            Action($"KeysByCSS({css},{text})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.CSS, css, -1);
                element.SendKeys(ApplyKeys(text));
            });
        }

        /// <param name="xpath">Xpath to find web element</param>
        /// <param name="text">Text to be sent</param>
        public void KeysByXPath(string xpath, string text)
        {
            Action($"KeysByXPath({xpath},{text})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.XPath, xpath, -1);
                element.SendKeys(ApplyKeys(text));
            });
        }

        /// <param name="id">Id to find web element</param>
        /// <param name="text">Text to be sent</param>
        public void TypeByID(string id, string text)
        {
            // The Type commands go through TypeBy, which clears the field before typing.
            Action($"TypeByID({id},{text})", () =>
            {
                TypeBy(SearchOptions.SearchBy.Id, id, text);
            });
        }

        /// <param name="name">Name to find web element</param>
        /// <param name="text">Text to be sent</param>
        public void TypeByName(string name, string text)
        {
            Action($"TypeByName({name},{text})", () =>
            {
                TypeBy(SearchOptions.SearchBy.Name, name, text);
            });
        }

        /// <param name="css">CSS to find web element</param>
        /// <param name="text">Text to be sent</param>
        public void TypeByCSS(string css, string text)
        {
            Action($"TypeByCSS({css},{text})", () =>
            {
                TypeBy(SearchOptions.SearchBy.CSS, css, text);
            });
        }

        /// <param name="xpath">Xpath to find web element</param>
        /// <param name="text">Text to be typed</param>
        public void TypeByXPath(string xpath, string text)
        {
            Action($"TypeByXPath({xpath},{text})", () =>
            {
                TypeBy(SearchOptions.SearchBy.XPath, xpath, text);
            });
        }

        /// <summary>
        /// Except under Browser.InternetExplorer, it clears the field, sends an empty string and
        /// waits for readiness. It then sends the mapped text, or for empty text fires an input
        /// event. The script path below sets the value when WebDriver typing failed, was skipped,
        /// or left a value different from the text. Typing 5 into a field that reformats it to 5.00
        /// takes the script path and sets 5.
        /// </summary>
        private void TypeBy(SearchOptions.SearchBy by, string selector, string text, int row = -1)
        {
            bool managedByWebDriver = false;
            bool normalTypeOk = false;
            IWebElement element = null;
            try
            {
                element = elementFinder.Find(by, selector, row);
                if (browser != Browser.InternetExplorer)
                {
                    managedByWebDriver = true;
                    element.Clear();
                    element.SendKeys(string.Empty);
                    WaitGeneXus();
                    if (!string.IsNullOrEmpty(text))
                    {
                        element.SendKeys(ApplyKeys(text));
                    }
                    else
                    {
                        // Empty text sends no keys, so an input event is dispatched by script in
                        // their place.
                        driver.ExecuteScript("var event = document.createEvent('HTMLEvents'); event.initEvent('input', true, true); arguments[0].dispatchEvent(event);", element);
                    }
                    normalTypeOk = true;
                }
            }
            catch (StaleElementReferenceException)
            {
                // A stale element is looked up again and handed to the script path, since
                // normalTypeOk stays false.
                element = elementFinder.Find(by, selector, row);
            }
            catch (Exception e)
            {
                // Other errors are logged as warnings and also fall through to the script path.
                Logger.GetLogger().LogWarn("Type failed. " + e.Message);
            }

            // The value check is skipped when the text is a key token, because the key's effect is
            // not the token text. text ?? string.Empty keeps the lookup from receiving null.
            if (!normalTypeOk || (!keysMap.ContainsKey(text ?? string.Empty) && element.GetAttribute("value") != text))
            {
                if (managedByWebDriver)
                {
                    Logger.GetLogger().LogDebug("(Type) Trying to set '" + text + "' by JavaScript");
                }
                // Focuses and selects the field first, then sets the value and fires input and
                // change events, so listeners on the field see the new value.
                driver.ExecuteScript("arguments[0].focus();", element);
                driver.ExecuteScript("arguments[0].select();", element);
                WaitGeneXus();
                driver.ExecuteScript("arguments[0].value = arguments[1];", element, text);
                driver.ExecuteScript("var event = document.createEvent('HTMLEvents'); event.initEvent('input', true, true); arguments[0].dispatchEvent(event);", element);
                driver.ExecuteScript("var event = document.createEvent('HTMLEvents'); event.initEvent('change', true, true); arguments[0].dispatchEvent(event);", element);
            }
        }
        /// <summary>
        /// Maps a text only when it matches a token exactly, case included. Any other text, even
        /// one that contains a token, is returned unchanged. The text must not be null, since
        /// Dictionary lookups reject a null key.
        /// </summary>
        private string ApplyKeys(string text)
        {
            string str = text;
            if (keysMap.ContainsKey(text))
            {
                str = keysMap[text];
            }
            return str;
        }

        /// <summary>
        /// Several tokens share a key, such as {BS}, {BKSP}, {BACKSPACE} and {BACK_SPACE}. Each
        /// token must be unique: Add throws on a repeat, and that would fail the constructor.
        /// </summary>
        private void InitKeysMap()
        {
            keysMap.Add("{NULL}", Keys.Null);
            keysMap.Add("{CANCEL}", Keys.Cancel);
            keysMap.Add("{HELP}", Keys.Help);
            keysMap.Add("{BACKSPACE}", Keys.Backspace);
            keysMap.Add("{BS}", Keys.Backspace);
            keysMap.Add("{BKSP}", Keys.Backspace);
            keysMap.Add("{BACK_SPACE}", Keys.Backspace);
            keysMap.Add("{TAB}", Keys.Tab);
            keysMap.Add("{CLEAR}", Keys.Clear);
            keysMap.Add("{RETURN}", Keys.Return);
            keysMap.Add("{ENTER}", Keys.Enter);
            keysMap.Add("{SHIFT}", Keys.Shift);
            keysMap.Add("{LEFTSHIFT}", Keys.LeftShift);
            keysMap.Add("{CONTROL}", Keys.Control);
            keysMap.Add("{LEFTCONTROL}", Keys.LeftControl);
            keysMap.Add("{ALT}", Keys.Alt);
            keysMap.Add("{LEFTALT}", Keys.LeftAlt);
            keysMap.Add("{PAUSE}", Keys.Pause);
            keysMap.Add("{ESC}", Keys.Escape);
            keysMap.Add("{ESCAPE}", Keys.Escape);
            keysMap.Add("{SPACE}", Keys.Space);
            keysMap.Add("{PGUP}", Keys.PageUp);
            keysMap.Add("{PAGE_UP}", Keys.PageUp);
            keysMap.Add("{PGDN}", Keys.PageDown);
            keysMap.Add("{PAGE_DOWN}", Keys.PageDown);
            keysMap.Add("{END}", Keys.End);
            keysMap.Add("{HOME}", Keys.Home);
            keysMap.Add("{LEFT}", Keys.Left);
            keysMap.Add("{UP}", Keys.Up);
            keysMap.Add("{RIGHT}", Keys.Right);
            keysMap.Add("{DOWN}", Keys.Down);
            keysMap.Add("{INSERT}", Keys.Insert);
            keysMap.Add("{INS}", Keys.Insert);
            keysMap.Add("{DELETE}", Keys.Delete);
            keysMap.Add("{DEL}", Keys.Delete);
            keysMap.Add("{SEMICOLON}", Keys.Semicolon);
            keysMap.Add("{EQUAL}", Keys.Equal);
            keysMap.Add("{EQUALS}", Keys.Equal);
            keysMap.Add("{NUMPAD0}", Keys.NumberPad0);
            keysMap.Add("{NUMPAD1}", Keys.NumberPad1);
            keysMap.Add("{NUMPAD2}", Keys.NumberPad2);
            keysMap.Add("{NUMPAD3}", Keys.NumberPad3);
            keysMap.Add("{NUMPAD4}", Keys.NumberPad4);
            keysMap.Add("{NUMPAD5}", Keys.NumberPad5);
            keysMap.Add("{NUMPAD6}", Keys.NumberPad6);
            keysMap.Add("{NUMPAD7}", Keys.NumberPad7);
            keysMap.Add("{NUMPAD8}", Keys.NumberPad8);
            keysMap.Add("{NUMPAD9}", Keys.NumberPad9);
            keysMap.Add("{MULTIPLY}", Keys.Multiply);
            keysMap.Add("{ADD}", Keys.Add);
            keysMap.Add("{SEPARATOR}", Keys.Separator);
            keysMap.Add("{SUBTRACT}", Keys.Subtract);
            keysMap.Add("{DECIMAL}", Keys.Decimal);
            keysMap.Add("{DIVIDE}", Keys.Divide);
            keysMap.Add("{F1}", Keys.F1);
            keysMap.Add("{F2}", Keys.F2);
            keysMap.Add("{F3}", Keys.F3);
            keysMap.Add("{F4}", Keys.F4);
            keysMap.Add("{F5}", Keys.F5);
            keysMap.Add("{F6}", Keys.F6);
            keysMap.Add("{F7}", Keys.F7);
            keysMap.Add("{F8}", Keys.F8);
            keysMap.Add("{F9}", Keys.F9);
            keysMap.Add("{F10}", Keys.F10);
            keysMap.Add("{F11}", Keys.F11);
            keysMap.Add("{F12}", Keys.F12);
            keysMap.Add("{META}", Keys.Meta);
            keysMap.Add("{COMMAND}", Keys.Command);
        }

        /// <param name="id">Id of web element to click</param>
        public void ClickByID(string id)
        {
            // The click commands go through ClickElement to get its script fallback.
            Action($"ClickByID({id})", () =>
            {
                ClickElement(elementFinder.Find(SearchOptions.SearchBy.Id, id));
            });
        }

        /// <param name="name">Name of web element to click</param>
        public void ClickByName(string name)
        {
            Action($"ClickByName({name})", () =>
            {
                ClickElement(elementFinder.Find(SearchOptions.SearchBy.Name, name));
            });
        }

        /// <param name="css">CSS to find web element</param>
        public void ClickByCSS(string css)
        {
            Action($"ClickByCSS({css})", () =>
            {
                ClickElement(elementFinder.Find(SearchOptions.SearchBy.CSS, css));
            });
        }

        /// <param name="xpath">Xpath of web element to click</param>
        public void ClickByXPath(string xpath)
        {
            Action($"ClickByXPath({xpath})", () =>
            {
                ClickElement(elementFinder.Find(SearchOptions.SearchBy.XPath, xpath));
            });
        }

        /// <param name="linkText">Link text of web element to click</param>
        public void ClickByLinkText(string linkText)
        {
            Action($"ClickByLinkText({linkText})", () =>
            {
                ClickElement(elementFinder.Find(SearchOptions.SearchBy.LinkText, linkText));
            });
        }

        /// <summary>
        /// A null element is logged and ignored, so the step still passes. With Browser.Firefox
        /// inside a frame, the click is done by script right away. Otherwise a native click is
        /// tried, and any WebDriverException falls back to a script click.
        /// </summary>
        private void ClickElement(IWebElement element)
        {
            if (element == null)
            {
                Logger.GetLogger().LogError("Element to click is null");
                return;
            }

            if (browser == Browser.Firefox && iframe)
            {
                driver.ExecuteScript("arguments[0].click();", element);
                return;
            }

            try
            {
                element.Click();
            }
            // Si no es posible dar click sobre ese elemento
            catch (WebDriverException)
            {
                driver.ExecuteScript("arguments[0].click();", element);
            }
        }

        /// <param name="id">Id of web element to double click</param>
        public void DoubleClickByID(string id)
        {
            Action($"DoubleClickByID({id})", () =>
            {
                // Double clicks and hovers use the Actions API with no fallback, so their errors
                // go to Action's retry loop.
                Actions actions = new Actions(driver);
                actions.DoubleClick(elementFinder.Find(SearchOptions.SearchBy.Id, id)).Perform();
            });
        }

        /// <param name="name">Name of web element to double click</param>
        public void DoubleClickByName(string name)
        {
            Action($"DoubleClickByName({name})", () =>
            {
                Actions actions = new Actions(driver);
                actions.DoubleClick(elementFinder.Find(SearchOptions.SearchBy.Name, name)).Perform();
            });
        }

        /// <param name="css">CSS to find web element</param>
        public void DoubleClickByCSS(string css)
        {
            Action($"DoubleClickByCSS({css})", () =>
            {
                Actions actions = new Actions(driver);
                actions.DoubleClick(elementFinder.Find(SearchOptions.SearchBy.CSS, css)).Perform();
            });
        }

        /// <param name="xpath">Xpath of web element to double click</param>
        public void DoubleClickByXPath(string xpath)
        {
            Action($"DoubleClickByXPath({xpath})", () =>
            {
                Actions actions = new Actions(driver);
                actions.DoubleClick(elementFinder.Find(SearchOptions.SearchBy.XPath, xpath)).Perform();
            });
        }

        /// <param name="id">Id of web element to move mouse over</param>
        public void MouseMoveByID(string id)
        {
            Action($"MouseMoveByID({id})", () =>
            {
                Actions actions = new Actions(driver);
                actions.MoveToElement(elementFinder.Find(SearchOptions.SearchBy.Id, id)).Perform();
            });
        }

        /// <param name="name">Name of web element to move mouse</param>
        public void MouseMoveByName(string name)
        {
            Action($"MouseMoveByName({name})", () =>
            {
                Actions actions = new Actions(driver);
                actions.MoveToElement(elementFinder.Find(SearchOptions.SearchBy.Name, name)).Perform();
            });
        }

        /// <param name="css">CSS to find web element</param>
        public void MouseMoveByCSS(string css)
        {
            Action($"MouseMoveByCSS({css})", () =>
            {
                Actions actions = new Actions(driver);
                actions.MoveToElement(elementFinder.Find(SearchOptions.SearchBy.CSS, css)).Perform();
            });
        }

        /// <param name="xpath">XPath of web element to move mouse</param>
        public void MouseMoveByXPath(string xpath)
        {
            Action($"MouseMoveByXPath({xpath})", () =>
            {
                Actions actions = new Actions(driver);
                actions.MoveToElement(elementFinder.Find(SearchOptions.SearchBy.XPath, xpath)).Perform();
            });
        }

        /// <param name="linkText">Link text to find web element in which mouse is going to be moved</param>
        public void MouseMoveByLinkText(string linkText)
        {
            Action($"MouseMoveByLinkText({linkText})", () =>
            {
                Actions actions = new Actions(driver);
                actions.MoveToElement(elementFinder.Find(SearchOptions.SearchBy.LinkText, linkText)).Perform();
            });
        }

        /// <param name="id">Id of web element</param>
        /// <param name="text">Text of the option to be selected</param>
        public void SelectByID(string id, string text)
        {
            Action($"SelectByID({id},{text})", () =>
            {
                SelectBy(SearchOptions.SearchBy.Id, id, text);
            });
        }

        /// <param name="name">Name of web element</param>
        /// <param name="text">Text of the option to be selected</param>
        public void SelectByName(string name, string text)
        {
            Action($"SelectByName({name},{text})", () =>
            {
                SelectBy(SearchOptions.SearchBy.Name, name, text);
            });
        }

        /// <param name="css">CSS to find web element</param>
        /// <param name="text">Text of the option to be selected</param>
        public void SelectByCSS(string css, string text)
        {
            Action($"SelectByCSS({css},{text})", () =>
            {
                SelectBy(SearchOptions.SearchBy.CSS, css, text);
            });
        }

        /// <param name="xpath">XPath of web element</param>
        /// <param name="text">Text of the option to be selected</param>
        public void SelectByXPath(string xpath, string text)
        {
            Action($"SelectByXPath({xpath},{text})", () =>
            {
                SelectBy(SearchOptions.SearchBy.XPath, xpath, text);
            });
        }

        /// <summary>
        /// SelectByText is called with partial matching off, so the option text must match exactly.
        /// No match throws NoSuchElementException, which the WebDriverWait in Action keeps retrying
        /// until its bound.
        /// </summary>
        private void SelectBy(SearchOptions.SearchBy by, string selector, string text, int row = -1)
        {
          new SelectElement(elementFinder.Find(by, selector, row)).SelectByText(text, false);
        }

        /// <summary>
        /// Collects the visible text of every option. IsItemInList compares the wanted item against
        /// this list exactly.
        /// </summary>
        private List<string> GetSelectOptions(IWebElement element)
        {
            List<string> ret = new List<string>();
            SelectElement select = new SelectElement(element);
            foreach (IWebElement option in select.Options)
            {
                ret.Add((option).Text);
            }
            return ret;
        }


        /// <param name="id">Id from the form to be submited</param>
        public void SubmitByID(string id)
        {
            Action($"SubmitByID({id})", () =>
            {
                // Submit acts on the found element, and readiness is awaited afterwards for the
                // resulting page.
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Id, id);
                element.Submit();
            });
        }

        /// <param name="name">Name from the form to be submited</param>
        public void SubmitByName(string name)
        {
            Action($"SubmitByName({name})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Name, name);
                element.Submit();
            });
        }

        /// <param name="css">CSS to find form web element</param>
        public void SubmitByCSS(string css)
        {
            Action($"SubmitByCSS({css})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.CSS, css);
                element.Submit();
            });
        }

        /// <param name="xpath">XPath of form to be submited</param>
        public void SubmitByXPath(string xpath)
        {
            Action($"SubmitByXPath({xpath})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.XPath, xpath);
                element.Submit();
            });
        }

        /// <param name="linkText">Link text to find web element</param>
        public void SubmitByLinkText(string linkText)
        {
            Action($"SubmitByLinkText({linkText})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.LinkText, linkText);
                element.Submit();
            });
        }

        /// <param name="id">Id of web element</param>
        /// <param name="text">Text to set</param>
        public void EditContentByID(string id, string text)
        {
            Action($"EditContentByID({id},{text})", () =>
            {
                EditContentBy(SearchOptions.SearchBy.Id, id, text);
            });
        }

        /// <param name="name">Name of web element</param>
        /// <param name="text">Text to set</param>
        public void EditContentByName(string name, string text)
        {
            Action($"EditContentByName({name},{text})", () =>
            {
                EditContentBy(SearchOptions.SearchBy.Name, name, text);
            });
        }

        /// <param name="css">CSS of web element</param>
        /// <param name="text">Text to set</param>
        public void EditContentByCSS(string css, string text)
        {
            Action($"EditContentByCSS({css},{text})", () =>
            {
                EditContentBy(SearchOptions.SearchBy.CSS, css, text);
            });
        }

        /// <param name="xpath">XPath of web element</param>
        /// <param name="text">Text to set</param>
        public void EditContentByXPath(string xpath, string text)
        {
            Action($"EditContentByXPath({xpath},{text})", () =>
            {
                EditContentBy(SearchOptions.SearchBy.XPath, xpath, text);
            });
        }

        /// <param name="linkText">link text of web element</param>
        /// <param name="text">Text to set</param>
        public void EditContentByLinkText(string linkText, string text)
        {
            Action($"EditContentByLinkText({linkText},{text})", () =>
            {
                EditContentBy(SearchOptions.SearchBy.LinkText, linkText, text);
            });
        }

        /// <summary>
        /// Works only on elements whose contenteditable value from GetAttribute is non-empty. It
        /// replaces their innerHTML, so any markup in the text is parsed as HTML. Other elements
        /// throw NoSuchElementException, which Action's WebDriverWait retries until its bound runs
        /// out.
        /// </summary>
        private void EditContentBy(SearchOptions.SearchBy by, string selector, string text)
        {
            IWebElement element = elementFinder.Find(by, selector);
            if (element.GetAttribute("contenteditable").Length > 0)
            {
                driver.ExecuteScript("arguments[0].innerHTML = arguments[1];", element, text);
            }
            else
            {
                throw new NoSuchElementException($"The element (By.{by}, {selector}) is not contenteditable element");
            }
        }


        /// <param name="value">Condition to be verified</param>
        public void Verify(bool value)
        {
            // Verify doesn't go through Action or Function: nothing is retried and no readiness
            // wait happens.
            GenericStep command = new GenericStep("Verify");
            VerifyInternal(ref command, value, verifyStopsExecution);
        }

        public void Verify(bool value, bool stopExecution)
        {
            GenericStep command = new GenericStep("Verify");
            VerifyInternal(ref command, value, stopExecution);
        }

        /// <param name="value">Condition to be verified</param>
        /// <param name="message">Information message to be reported</param>
        public void Verify(bool value, bool stopExecution, string message)
        {
            GenericStep command = new GenericStep("Verify", message);
            VerifyInternal(ref command, value, stopExecution);
        }

        /// <summary>
        /// Records a passed step or marks it as an error, and reports it as a Verify step. It
        /// throws only when the value is false and stopExecution is set. Without stopping, a false
        /// verification appears in the report as an error while the test goes on.
        /// </summary>
        private void VerifyInternal(ref GenericStep command, bool value, bool stopExecution)
        {
            start = DateTime.Now;
            try
            {
                if (value)
                {
                    command.Result = ResultType.Passed;
                }
                else
                {
                    ProcessError(command.NameAndParams + " failed", ref command);
                }
            }
            catch (Exception e)
            {
                ProcessError(command.NameAndParams + " failed: " + e.Message, ref command);
            }
            ProcessAndReportCommand(command, CommandType.Verify);
            if (!value && stopExecution)
            {
                throw new Exception(command.NameAndParams + " failed. Test execution stopped.");
            }
        }

        /// <param name="text">Text to be verified</param>
        public bool AppearText(string text)
        {
            return (bool)Function("AppearText(" + text + ")", () =>
            {
                // Searches the whole body text with a case-sensitive Contains, so partial words
                // also match.
                return driver.FindElement(By.TagName("body")).Text.Contains(text);
            });
        }

        /// <param name="id">Id of web element to verify</param>
        public bool IsElementVisibleByID(string id)
        {
            return (bool)Function("IsElementVisibleByID(" + id + ")", () =>
            {
                // Visibility by selector is decided by ElementFinder.IsElementVisible, while the
                // control form finds the element and reads Displayed.
                return elementFinder.IsElementVisible(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.Id, id));
            });
        }

        /// <param name="name">Name of web element to verify</param>
        public bool IsElementVisibleByName(string name)
        {
            return (bool)Function("IsElementVisibleByName(" + name + ")", () =>
            {
                return elementFinder.IsElementVisible(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.Name, name));
            });
        }

        /// <param name="css">CSS to find web element to verify</param>
        public bool IsElementVisibleByCSS(string css)
        {
            return (bool)Function("IsElementVisibleByCSS(" + css + ")", () =>
            {
                return elementFinder.IsElementVisible(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.CSS, css));
            });
        }

        /// <param name="xpath">XPath of web element to verify</param>
        public bool IsElementVisibleByXPath(string xpath)
        {
            return (bool)Function("IsElementVisibleByXPath(" + xpath + ")", () =>
            {
                return elementFinder.IsElementVisible(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.XPath, xpath));
            });
        }

        /// <param name="linkText">Link text of web element to verify</param>
        public bool IsElementVisibleByLinkText(string linkText)
        {
            return (bool)Function("IsElementVisibleByLinkText(" + linkText + ")", () =>
            {
                return elementFinder.IsElementVisible(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.LinkText, linkText));
            });
        }

        private bool IsControlVisibleInternal(string controlName, int row = -1)
        {
            try
            {
                // Looks the control up with SearchBy.Any. A stale element counts as not visible;
                // other errors go to Function's retries.
                return elementFinder.Find(SearchOptions.SearchBy.Any, controlName, row).Displayed;
            }
            catch (StaleElementReferenceException)
            {
                return false;
            }
        }

        /// <param name="id">Id of web element to verify</param>
        public bool IsElementEnabledByID(string id)
        {
            return (bool)Function("IsElementEnabledByID(" + id + ")", () =>
            {
                // IsElementEnabled turns a stale reference into false.
                return IsElementEnabled(SearchOptions.SearchBy.Id, id);
            });
        }

        /// <param name="name">Name of web element to verify</param>
        public bool IsElementEnabledByName(string name)
        {
            return (bool)Function("IsElementEnabledByName(" + name + ")", () =>
            {
                return IsElementEnabled(SearchOptions.SearchBy.Name, name);
            });
        }

        /// <param name="css">CSS to find web element to verify</param>
        public bool IsElementEnabledByCSS(string css)
        {
            return (bool)Function("IsElementEnabledByCSS(" + css + ")", () =>
            {
                return IsElementEnabled(SearchOptions.SearchBy.CSS, css);
            });
        }

        /// <param name="xpath">XPath of web element to verify</param>
        public bool IsElementEnabledByXPath(string xpath)
        {
            return (bool)Function("IsElementEnabledByXPath(" + xpath + ")", () =>
            {
                return IsElementEnabled(SearchOptions.SearchBy.XPath, xpath);
            });
        }

        /// <param name="linkText">Link text of web element to verify</param>
        public bool IsElementEnabledByLinkText(string linkText)
        {
            return (bool)Function("IsElementEnabledByLinkText(" + linkText + ")", () =>
            {
                return IsElementEnabled(SearchOptions.SearchBy.LinkText, linkText);
            });
        }

        /// <summary>
        /// A stale reference counts as disabled instead of failing the step.
        /// </summary>
        private bool IsElementEnabled(SearchOptions.SearchBy by, string selector)
        {
            try
            {
                return elementFinder.Find(by, selector).Enabled;
            }
            catch (StaleElementReferenceException)
            {
                return false;
            }
        }

        /// <summary>
        /// A control counts as enabled only when the inspector result says so and the element found
        /// by the inspector's Id is also enabled.
        /// </summary>
        private bool IsControlEnabledInternal(string controlName, int row = -1)
        {
            try
            {
                InspectorResult inspectResult = elementFinder.FindControl(controlName, row);
                return  inspectResult.Enabled && elementFinder.Find(SearchOptions.SearchBy.Id, inspectResult.Id, -1).Enabled;
            }
            catch (StaleElementReferenceException)
            {
                return false;
            }
        }

        /// <param name="id">Id of web element to verify</param>
        public bool IsElementFocusedByID(string id)
        {
            // Focus is read after the readiness wait, from the driver's active element.
            return (bool)Function("IsElementFocusedByID(" + id + ")", () =>
            {
                return IsElementFocused(SearchOptions.SearchBy.Id, id);
            });
        }

        /// <param name="name">Name of web element to verify</param>
        public bool IsElementFocusedByName(string name)
        {
            return (bool)Function("IsElementFocusedByName(" + name + ")", () =>
            {
                return IsElementFocused(SearchOptions.SearchBy.Name, name);
            });
        }

        /// <param name="css">CSS to find web element to verify</param>
        public bool IsElementFocusedByCSS(string css)
        {
            return (bool)Function("IsElementFocusedByCSS(" + css + ")", () =>
            {
                return IsElementFocused(SearchOptions.SearchBy.CSS, css);
            });
        }

        /// <param name="xpath">XPath of web element to verify</param>
        public bool IsElementFocusedByXPath(string xpath)
        {
            return (bool)Function("IsElementFocusedByXPath(" + xpath + ")", () =>
            {
                return IsElementFocused(SearchOptions.SearchBy.XPath, xpath);
            });
        }

        /// <param name="linkText">Link text of web element to verify</param>
        public bool IsElementFocusedByLinkText(string linkText)
        {
            return (bool)Function("IsElementFocusedByLinkText(" + linkText + ")", () =>
            {
                return IsElementFocused(SearchOptions.SearchBy.LinkText, linkText);
            });
        }

        private bool IsElementFocused(SearchOptions.SearchBy by, string selector)
        {
            IWebElement element = elementFinder.Find(by, selector);
            return IsWebElementFocused(element);
        }

        /// <summary>
        /// Looks the control up with SearchBy.Control, unlike the visible, enabled and present
        /// checks, which use SearchBy.Any.
        /// </summary>
        private bool IsControlFocusedInternal(string controlName, int row = -1)
        {
            IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Control, controlName, row);
            return IsWebElementFocused(element);
        }

        /// <summary>
        /// Compares the driver's active element with the found element using Equals. A null active
        /// element gives false.
        /// </summary>
        private bool IsWebElementFocused(IWebElement element)
        {
            IWebElement focusedElement = driver.SwitchTo().ActiveElement();
            if(focusedElement == null)
            {
                return false;
            }
            return focusedElement.Equals(element);
        }

        /// <param name="id">Id of web element to verify</param>
        public bool IsElementPresentByID(string id)
        {
            // Presence by selector is decided by ElementFinder.IsElementPresent.
            return (bool)Function("IsElementPresentByID(" + id + ")", () =>
            {
                return elementFinder.IsElementPresent(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.Id, id));
            });
        }

        /// <param name="name">Name of web element to verify</param>
        public bool IsElementPresentByName(string name)
        {
            return (bool)Function("IsElementPresentByName(" + name + ")", () =>
            {
                return elementFinder.IsElementPresent(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.Name, name));
            });
        }

        /// <param name="css">CSS to find web element to verify</param>
        public bool IsElementPresentByCSS(string css)
        {
            return (bool)Function("IsElementPresentByCSS(" + css + ")", () =>
            {
                return elementFinder.IsElementPresent(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.CSS, css));
            });
        }

        /// <param name="xpath">XPath of web element to verify</param>
        public bool IsElementPresentByXPath(string xpath)
        {
            return (bool)Function("IsElementPresentByXPath(" + xpath + ")", () =>
            {
                return elementFinder.IsElementPresent(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.XPath, xpath));
            });
        }

        /// <param name="linkText">Link text of web element to verify</param>
        public bool IsElementPresentByLinkText(string linkText)
        {
            return (bool)Function("IsElementPresentByLinkText(" + linkText + ")", () =>
            {
                return elementFinder.IsElementPresent(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.LinkText, linkText));
            });
        }

        /// <summary>
        /// Any exception counts as absent, so this check never fails the step.
        /// </summary>
        private bool IsControlPresentInternal(string controlName, int row = -1)
        {
            try
            {
                return elementFinder.Find(SearchOptions.SearchBy.Any, controlName, row) != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Waits in two phases: up to 200 ms for the page to leave the ready state, then up to
        /// pageLoadTimeout for it to return. The first phase keeps the second from accepting a
        /// ready state left over from before. Only a timeout of the second wait escapes, rethrown
        /// with a prefix. Any other error, such as a missing script file, is logged and the wait is
        /// skipped.
        /// </summary>
        private void WaitGeneXus()
        {
            Logger.GetLogger().LogDebug("Waiting page ready start");
            try
            {
                ReadWaitGXFunction();
                try
                {
                    new WebDriverWait(driver, TimeSpan.FromMilliseconds(200)).Until(notReady => !GetGeneXusReady());//Espero que pase al estado not ready
                }
                catch
                {
                    //No hago nada, el wait timeout se puede usar como pausa y puede ser que el test corra tan rapido que siempre de ready
                }
                new WebDriverWait(driver, TimeSpan.FromMilliseconds((Int32)(pageLoadTimeout * 1000))).Until(ready => GetGeneXusReady());//Espero que pase al estado ready
            }
            catch (WebDriverTimeoutException toe)
            {
                throw new WebDriverTimeoutException("Exception waiting page ready: " + toe.Message);
            }
            catch (Exception e)
            {
                Logger.GetLogger().LogError("WaitGeneXus exception: " + e.Message);
            }
            Logger.GetLogger().LogDebug("Waiting page ready ended");
        }

        /// <summary>
        /// Runs the cached script and reads a true result as ready. Lost windows, lost frames and
        /// open alerts count as ready, so the wait ends instead of hanging. Other
        /// WebDriverExceptions are rethrown and leave the wait through WebDriverWait. Any other
        /// error, including a non-bool result that fails the cast, counts as not ready.
        /// </summary>
        private bool GetGeneXusReady()
        {
            try
            {
                object result = driver.ExecuteScript(waitGXJS);
                // A null result counts as not ready; a bool result is returned as it is.
                return result != null && (bool)result;
            }
            catch (Exception e)
            {
                if (e is NoSuchWindowException || e is NoSuchFrameException || e is UnhandledAlertException)
                {
                    return true;
                }
                if (e is WebDriverException)
                {
                    Logger.GetLogger().LogError("WebDriverException: " + e.Message);
                    throw;
                }
                Logger.GetLogger().LogError("GetGeneXusReady exception: " + e.GetType().FullName + " => " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the script from gxtest_waiter.js, next to the executing assembly, the first time
        /// it is needed, and keeps it. If reading fails, the field stays empty and the next call
        /// tries again.
        /// </summary>
        private void ReadWaitGXFunction()
        {
            if (string.IsNullOrEmpty(waitGXJS)) {
                waitGXJS = File.ReadAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "gxtest_waiter.js"));
            }
        }

        /// <summary>
        /// Marks the step as an error and writes the exception chain, up to three levels deep, plus
        /// the page title into Info. Reading the title goes to the driver and can fail, so errors
        /// here are only logged, with Result already set to Error.
        /// </summary>
        private void ProcessError(Exception exc, ref GenericStep command)
        {
            try
            {
                command.Result = ResultType.Error;
                string title = "Page title: " + driver.Title;
                Logger.GetLogger().LogError($"Command failed => {command.NameAndParams}. ERROR '{ExceptionsHelper.GetLastExceptionMessage(exc, 3)}'. {title}");
                command.Info = ExceptionsHelper.GetExceptionMessagesChain(exc, 3) + " - " + title;

            }
            catch (Exception e)
            {
                Logger.GetLogger().LogError("Error processing command error: " + e.Message);
            }
        }

        /// <summary>
        /// Wraps a message in an exception, so Verify failures go through the same recording path.
        /// </summary>
        private void ProcessError(string error, ref GenericStep command) {
            Exception exception = new Exception(error);
            ProcessError(exception, ref command);
        }

        /// <summary>
        /// Saves evidence in a GXtestFiles folder next to the executing assembly. A screenshot is
        /// saved when the step has none and screenshotMode calls for one; the HTML source is saved
        /// when htmlMode does. File names carry the command name and a timestamp down to
        /// milliseconds. Evidence errors only draw a warning. Elapsed is then measured from start,
        /// and the step is logged and handed to the XML reporter.
        /// </summary>
        private void ProcessAndReportCommand(GenericStep command, CommandType commandType)
        {
            try
            {
                // The folder is created on first use.
                string resultDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GXtestFiles");
                if (!Directory.Exists(resultDir))
                {
                    Directory.CreateDirectory(resultDir);
                }
                if (string.IsNullOrEmpty(command.Screenshot) && Utils.EvidenceMustBeSaved(screenshotMode, commandType, command.Result))
                {
                    string screenshotFileName = $"gxtestScreenshot_{command.Name}_{DateTime.Now:yyyyMMdd_hhmmssfff}.png";
                    string screenshotPath = Path.Combine(resultDir, screenshotFileName);
                    // Format value 0 is passed together with the fullPageScreenshot setting, so
                    // evidence follows the same full-page choice as TakeScreenshot(path, format).
                    PrivateTakeScreenshot(screenshotPath, 0, fullPageScreenshot);
                    command.Screenshot = screenshotPath;
                }

                if (Utils.EvidenceMustBeSaved(htmlMode, commandType, command.Result))
                {
                    string htmlFileName = $"gxtestHtml_{command.Name}_{DateTime.Now:yyyyMMdd_hhmmssfff}.html";
                    string htmlPath = Path.Combine(resultDir, htmlFileName);
                    // The HTML saved is driver.PageSource at report time, after the command's own
                    // readiness wait.
                    File.WriteAllText(htmlPath, driver.PageSource);
                    command.Html = htmlPath;
                    Logger.GetLogger().LogInfo("Page html source saved at '" + command.Html + "'");
                }
            }
            catch (Exception se)
            {
                Logger.GetLogger().LogWarn($"Couldn't save screenshot/HTML for command {command.NameAndParams}: {se.Message}");
            }
            // Elapsed also includes the time spent saving evidence, since it is measured
            // afterwards.
            command.Elapsed = (int)(DateTime.Now - start).TotalMilliseconds;
            Logger.GetLogger().LogCommand(command.ToCustomString(commandType));
            xmlReporter.ReportCommandResult(command);
        }

        /// <summary>
        /// Gives a display name for each local browser value, or the browserName capability for a
        /// remote driver, followed by the version. Any other browser value, or any error, gives the
        /// empty string.
        /// </summary>
        private string GetBrowserInfo()
        {
            try
            {
                string browserName = string.Empty;
                switch (browser)
                {
                    case Browser.Chrome:
                        browserName = "Google Chrome";
                        break;
                    case Browser.Firefox:
                        browserName = "Mozilla Firefox";
                        break;
                    case Browser.InternetExplorer:
                        browserName = "Internet Explorer";
                        break;
                    case Browser.Edge:
                        browserName = "Microsoft Edge";
                        break;
                    case Browser.RemoteWebDriver:
                        // A remote driver's name comes from its browserName capability, cast to
                        // string.
                        browserName = (string)driver.Capabilities.GetCapability("browserName");
                        break;
                    default:
                        return string.Empty;
                }

                return browserName + " version: " + GetBrowserVersionFromCapabilities();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Prefers browserVersion when it is a non-empty string. Otherwise it falls back to the
        /// capability's ToString text, or to empty when the capability is absent. A driver with no
        /// capabilities also gives empty.
        /// </summary>
        private string GetBrowserVersionFromCapabilities()
        {
            if(driver.Capabilities == null)
            {
                return string.Empty;
            }
            if(!string.IsNullOrEmpty((string)driver.Capabilities.GetCapability("browserVersion")))
            {
                return (string)driver.Capabilities.GetCapability("browserVersion");
            }
            return driver.Capabilities.GetCapability("browserVersion")?.ToString() ?? string.Empty;
        }

        public void Click(string controlName)
        {
            Action($"Click({controlName})", () =>
            {
                // SearchBy.Any leaves it to ElementFinder to resolve the control name. The row
                // overload below passes the row on.
                ClickElement(elementFinder.Find(SearchOptions.SearchBy.Any, controlName));
            });
        }

        public void Click(string controlName, int row)
        {
            Action($"Click({controlName},{row})", () =>
            {
                ClickElement(elementFinder.Find(SearchOptions.SearchBy.Any, controlName, row));
            });
        }

        /// <param name="tableName">Table name</param>
        /// <param name="header">Column name</param>
        public void ClickHeader(string tableName, string header)
        {
          // Finds the table through FindElement with Table set, then the th whose text equals
          // header exactly. First throws InvalidOperationException when no header matches, which
          // Action retries and then reports.
          Action($"ClickHeader({tableName},{header})", () =>
          {
              SearchOptions searchOptions = SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.Control, tableName);
              searchOptions.Table = true;
              IWebElement element = GetTableHeader(elementFinder.FindElement(searchOptions), header);
              ClickElement(element);
          });
        }

        public void DoubleClick(string controlName)
        {
            Action($"DoubleClick({controlName})", () =>
            {
                Actions actions = new Actions(driver);
                actions.DoubleClick(elementFinder.Find(SearchOptions.SearchBy.Any, controlName)).Perform();
            });
        }
        public void DoubleClick(string controlName, int row)
        {
            Action($"DoubleClick({controlName},{row})", () =>
            {
                Actions actions = new Actions(driver);
                actions.DoubleClick(elementFinder.Find(SearchOptions.SearchBy.Any, controlName, row)).Perform();
            });
        }

        public void DragAndDrop(string sourceControl, string targetControl)
        {
            Action($"DragAndDrop({sourceControl},{targetControl})", () =>
            {
                // Both elements are found before the drag starts, so a missing target fails the
                // attempt without moving anything.
                Actions actions = new Actions(driver);
                actions.DragAndDrop(elementFinder.Find(SearchOptions.SearchBy.Any, sourceControl), elementFinder.Find(SearchOptions.SearchBy.Any, targetControl)).Perform();
            });
        }

        /// <param name="sourceControl">Control name of the source element to be dragged</param>
        /// <param name="sourceRow">Row number of the source element to be dragged</param>
        /// <param name="targetControl">Control name of the target element where source is going to hbe dropped</param>
        /// <param name="targetRow">Row number of the target element where source is going to be dropped</param>
        public void DragAndDrop(string sourceControl, int sourceRow, string targetControl, int targetRow)
        {
            Action($"DragAndDrop({sourceControl},{sourceRow},{targetControl},{targetRow})", () =>
            {
                Actions actions = new Actions(driver);
                // The source and target rows are passed separately to their own Find calls.
                actions.DragAndDrop(elementFinder.Find(SearchOptions.SearchBy.Any, sourceControl, sourceRow), elementFinder.Find(SearchOptions.SearchBy.Any, targetControl, targetRow)).Perform();
            });
        }

        public void Type(string controlName, string text)
        {
            Action($"Type({controlName},{text})", () =>
            {
                // Typing by control name uses the same clear, type and script fallback as the
                // selector forms, with row -1 unless a row is given.
                TypeBy(SearchOptions.SearchBy.Any, controlName, text);
            });
        }
        /// <summary>
        /// The row overload passes the row straight to TypeBy and on to Find.
        /// </summary>
        public void Type(string controlName, int row, string text)
        {
            Action($"Type({controlName},{row},{text})", () =>
            {
                TypeBy(SearchOptions.SearchBy.Any, controlName, text, row);
            });
        }

        public void SendKeys(string keys)
        {
            // Special key combinations must be separated by '|', and this function does not know how
            // many keys will be pressed down. So, when keys contains the character it's going to be splitted
            // into up to four keys
            Action($"SendKeys({keys})", () =>
            {
                PressKeyInternal(null, -1, keys);
            });
        }

        /// <summary>
        /// A targeted SendKeys sends the whole text, mapped only when it is exactly one token.
        /// Chords with '|' apply only when no control is given.
        /// </summary>
        public void SendKeys(string controlName, string keys)
        {
            Action($"SendKeys({controlName}, {keys})", () =>
            {
                PressKeyInternal(controlName, -1, keys);
            });
        }

        public void SendKeys(string controlName, int row, string keys)
        {
            Action($"SendKeys({controlName}, {row}, {keys})", () =>
            {
                PressKeyInternal(controlName, row, keys);
            });
        }

        /// <summary>
        /// With a control name, the mapped keys go to that element. Without one, text containing
        /// '|' becomes a chord: all parts but the last are held down, the last is sent, then the
        /// held keys are released. "{CONTROL}|a" presses Ctrl+A. Chords of up to four parts are
        /// handled; five or more are only logged as an error. Plain text goes to the active
        /// element, or through Actions when there is none.
        /// </summary>
        private void PressKeyInternal(string controlName, int row, string keys)
        {
            if (!string.IsNullOrEmpty(controlName))
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Any, controlName, row);
                element.SendKeys(ApplyKeys(keys));
            }
            else
            {
                Actions actions = new Actions(driver);
                if (keys.Contains("|"))
                {
                    string[] array = keys.Split('|');
                    if (array.Length < 2)
                    {
                        actions.SendKeys(ApplyKeys(array[0])).Build().Perform();
                    }
                    else if (array.Length == 2)
                    {
                        string firstKey = ApplyKeys(array[0]);
                        string secondKey = ApplyKeys(array[1]);
                        actions.KeyDown(firstKey).SendKeys(secondKey).KeyUp(firstKey).Build().Perform();
                    }
                    else if (array.Length == 3)
                    {
                        string firstKey = ApplyKeys(array[0]);
                        string secondKey = ApplyKeys(array[1]);
                        string thirdKey = ApplyKeys(array[2]);
                        actions.KeyDown(firstKey).KeyDown(secondKey).SendKeys(thirdKey).KeyUp(firstKey).KeyUp(secondKey).Build().Perform();
                    }
                    else if (array.Length == 4)
                    {
                        string firstKey = ApplyKeys(array[0]);
                        string secondKey = ApplyKeys(array[1]);
                        string thirdKey = ApplyKeys(array[2]);
                        string fourthKey = ApplyKeys(array[3]);
                        actions.KeyDown(firstKey).KeyDown(secondKey).KeyDown(thirdKey).SendKeys(fourthKey).KeyUp(firstKey).KeyUp(secondKey).KeyUp(thirdKey).Build().Perform();
                    }
                    else
                    {
                        Logger.GetLogger().LogError("Five Keys combined are not supported.");
                    }
                }
                else
                {
                    IWebElement element = driver.SwitchTo().ActiveElement();
                    if (element != null)
                    {
                        Logger.GetLogger().LogDebug("Focused element: " + element.GetAttribute("id"));
                        element.SendKeys(ApplyKeys(keys));
                    }
                    else
                    {
                        actions.SendKeys(ApplyKeys(keys)).Build().Perform();
                    }
                }
            }
        }

        /// <summary>
        /// Radio buttons are chosen by label text through SelectRadio. Anything else is treated as
        /// a select list and chosen by exact option text.
        /// </summary>
        public void Select(string controlName, string value)
        {
            Action($"Select({controlName},{value})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Any, controlName);
                if (ElementIsRadioButton(element))
                {
                    SelectRadio(controlName, value);
                }
                else
                {
                    SelectBy(SearchOptions.SearchBy.Any, controlName, value);
                }
            });
        }

        /// <summary>
        /// Walks the inputs returned by FindControls. For each one with an id, it compares the
        /// innerText of its label[for=id] with value exactly. The first match is clicked; no match
        /// throws, which Action retries.
        /// </summary>
        private void SelectRadio(string controlName, string value, int row = -1)
        {
            List<InspectorResult> inspectorResults = elementFinder.FindControls(controlName, row);
            String inputIdToClick = string.Empty;
            foreach (InspectorResult ir in inspectorResults)
            {
                if (!string.IsNullOrEmpty(ir.Id))
                {
                    IWebElement label = elementFinder.Find(SearchOptions.SearchBy.XPath, "//label[@for='" + ir.Id + "']");
                    if (label.GetAttribute("innerText").Equals(value))
                    {
                        inputIdToClick = ir.Id;
                        break;
                    }
                }
            }
            if (!string.IsNullOrEmpty(inputIdToClick))
            {
                var radiobutton = driver.FindElement(By.Id(inputIdToClick));
                ClickElement(radiobutton);
            }
            else
            {
                throw new Exception("No radiobutton option with label " + value + " found.");
            }
        }

        public void Select(string controlName, int row, string value)
        {
            // Makes the same radio-or-list choice as Select(controlName, value), passing the row
            // to both the radio lookup and SelectBy.
            Action($"Select({controlName},{row},{value})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Any, controlName, row);
                if (ElementIsRadioButton(element))
                {
                    SelectRadio(controlName, value, row);
                }
                else
                {
                    SelectBy(SearchOptions.SearchBy.Any, controlName, value, row);
                }
            });
        }

        /// <summary>
        /// Resolves the file before Action, like the selector-based uploads.
        /// </summary>
        public void FileUpload(string controlName, string fileName)
        {
            string filePath = GetFullFilePath(fileName);
            Action($"FileUpload({controlName},{fileName})", () =>
            {
                elementFinder.Find(SearchOptions.SearchBy.Any, controlName, -1).SendKeys(filePath);
            });
        }

        /// <summary>
        /// The row overload passes the row to Find after the same early path resolution.
        /// </summary>
        public void FileUpload(string controlName, int row, string fileName)
        {
            string filePath = GetFullFilePath(fileName);
            Action($"FileUpload({controlName},{row},{fileName})", () =>
            {
                elementFinder.Find(SearchOptions.SearchBy.Any, controlName, row).SendKeys(filePath);
            });
        }

        /// <summary>
        /// True only for an input element whose type is radio, compared case-insensitively. A null
        /// element or a missing type gives false.
        /// </summary>
        private bool ElementIsRadioButton(IWebElement webElement)
        {
            if (webElement == null)
            {
                return false;
            }
            string type = webElement.GetAttribute("type");
            if (string.IsNullOrEmpty(type))
            {
                return false;
            }
            return webElement.TagName.ToLower().Equals("input") && type.ToLower().Equals("radio");
        }

        /// <summary>
        /// Returns the first option whose checked attribute reads "true", or null when none is
        /// checked.
        /// </summary>
        private InspectorResult GetSelectedOption(string controlName, int row = -1)
        {
            InspectorResult selected = null;
            List<InspectorResult> inspectorResults = elementFinder.FindControls(controlName, row);
            foreach (InspectorResult ir in inspectorResults)
            {
                if (!string.IsNullOrEmpty(ir.Id))
                {
                    string isChecked = elementFinder.Find(SearchOptions.SearchBy.Id, ir.Id, -1).GetAttribute("checked");
                    if (isChecked != null && isChecked.ToLower().Equals("true"))
                    {
                        selected = ir;
                        break;
                    }
                }
            }
            return selected;
        }

        public string GetText(string controlName)
        {
            // -1 stands for no row here. GetText(controlName, row) also uses -1 to choose the step
            // label.
            return GetText(controlName, -1);
        }
        /// <summary>
        /// The label differs with and without a row, so the report shows which form ran. Both forms
        /// run the local GetText below, which captures controlName and row.
        /// </summary>
        public string GetText(string controlName, int row)
        {
            if (row == -1)
                return (string)Function("GetText(" + controlName + ")", () => { return GetText(); });
            else
                return (string)Function($"GetText({controlName},{row})", () => { return GetText(); });

            // For a radio control, the text is the label of the checked option, found through
            // label[for=id], or empty when none is checked. Any other control gives its innerText.
            string GetText()
            {
                IWebElement control = elementFinder.Find(SearchOptions.SearchBy.Any, controlName, row);
                if (ElementIsRadioButton(control))
                {
                    InspectorResult completeControl = GetSelectedOption(controlName, row);
                    if (completeControl == null)
                    {
                        return string.Empty;
                    }
                    return elementFinder.Find(SearchOptions.SearchBy.XPath, "//label[@for='" + completeControl.Id + "']").GetAttribute("innerText");
                }
                return control.GetAttribute("innerText");
            }
        }

        public string GetValue(string controlName)
        {
            return (string)Function("GetValue(" + controlName + ")", () =>
            {
                // Reading the value is left to ElementFinder.GetElementValue.
                return elementFinder.GetElementValue(SearchOptions.SearchBy.Any, controlName);
            });
        }

        public string GetValue(string controlName, int row)
        {
            return (string)Function($"GetValue({controlName},{row})", () =>
            {
                return elementFinder.GetElementValue(SearchOptions.SearchBy.Any, controlName, row);
            });
        }

        /// <summary>
        /// The control checks without a row rely on the internal methods' default row of -1.
        /// </summary>
        public bool IsControlFocused(string controlName)
        {
            return (bool)Function("IsControlFocused(" + controlName + ")", () =>
            {
                return IsControlFocusedInternal(controlName);
            });
        }

        public bool IsControlVisible(string controlName)
        {
            return (bool)Function("IsControlVisible(" + controlName + ")", () =>
            {
                return IsControlVisibleInternal(controlName);
            });
        }

        public bool IsControlEnabled(string controlName)
        {
            return (bool)Function("IsControlEnabled(" + controlName + ")", () =>
            {
                return IsControlEnabledInternal(controlName);
            });
        }

        public bool IsControlPresent(string controlName)
        {
            return (bool)Function("IsControlPresent(" + controlName + ")", () =>
            {
                return IsControlPresentInternal(controlName);
            });
        }

        public bool IsControlFocused(string controlName, int row)
        {
            return (bool)Function($"IsControlFocused({controlName}, {row})", () =>
            {
                return IsControlFocusedInternal(controlName, row);
            });
        }

        public bool IsControlVisible(string controlName, int row)
        {
            return (bool)Function($"IsControlVisible({controlName}, {row})", () =>
            {
                return IsControlVisibleInternal(controlName, row);
            });
        }

        public bool IsControlEnabled(string controlName, int row)
        {
            return (bool)Function($"IsControlEnabled({controlName}, {row})", () =>
            {
                return IsControlEnabledInternal(controlName, row);
            });
        }

        public bool IsControlPresent(string controlName, int row)
        {
            return (bool)Function($"IsControlPresent({controlName}, {row})", () =>
            {
                return IsControlPresentInternal(controlName, row);
            });
        }


        /// <summary>
        /// The item must equal an option's visible text exactly.
        /// </summary>
        public bool IsItemInList(string controlName, string item)
        {
            return (bool)Function($"IsItemInList({controlName},{item})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Any, controlName);
                return GetSelectOptions(element).Contains(item);
            });
        }

        /// <summary>
        /// The row form finds the list in that row before comparing options.
        /// </summary>
        public bool IsItemInList(string controlName, int row, string item)
        {
            return (bool)Function($"IsItemInList({controlName},{row},{item})", () =>
            {
                IWebElement element = elementFinder.Find(SearchOptions.SearchBy.Any, controlName, row);
                return GetSelectOptions(element).Contains(item);
            });
        }

        public int GetRowsCount(string tableName)
        {
            return (int)Function("GetRowsCount(" + tableName + ")", () =>
            {
                // Returns the Rows count ElementFinder reports for the table.
                return elementFinder.FindTable(tableName).Rows;
            });
        }

        /// <param name="tableName">Name of table</param>
        /// <param name="columnName">Name of column to be verified</param>
        /// <param name="ascendant">Ordered ascendantly or descendantly</param>
        public bool IsTableOrderedBy(string tableName, string columnName, bool ascendant)
        {
            // Readiness is awaited first, so the comparison reads the settled table.
            return (bool)Function($"IsTableOrderedBy({tableName},{columnName},{ascendant})", () =>
            {
                return IsTableOrderedByInternal(tableName, columnName, ascendant);
            });
        }

        /// <summary>
        /// Reads the column's cells, sorts a copy as strings with the default comparer, reverses
        /// the copy for descending order, and compares it with the original. Text comparison means
        /// numbers are not compared by value: "9" followed by "10" checked as ascending gives
        /// false, since "10" sorts first.
        /// </summary>
        private bool IsTableOrderedByInternal(string tableName, string columnName, bool ascendant)
        {
            IWebElement element = driver.FindElement(By.Id(elementFinder.FindTable(tableName).Id));
            ReadOnlyCollection<IWebElement> headers = element.FindElements(By.TagName("th"));
            IWebElement columnHeader = headers.First(header => header.Text == columnName);

            if (columnHeader == null)
            {
                throw new Exception($"Table {tableName} has no column with name '{columnName}'");
            }
            // Header positions are zero-based while XPath positions start at 1, hence the +1. Only
            // td cells directly inside tbody rows are read.
            int index = headers.IndexOf(columnHeader) + 1;
            ReadOnlyCollection<IWebElement> columnElements = element.FindElements(By.XPath($"./tbody/tr/td[{index}]"));

            List<string> actualColumnValues = new List<string>();
            foreach (IWebElement columnElement in columnElements)
            {
                actualColumnValues.Add(columnElement.Text);
            }
            List<string> orderedListValues = new List<string>(actualColumnValues);
            orderedListValues.Sort();

            if (!ascendant)
            {
                orderedListValues.Reverse();
            }

            return orderedListValues.SequenceEqual(actualColumnValues);
        }

        /// <summary>
        /// Returns the first th whose text equals columnName. First throws when no header matches.
        /// </summary>
        private IWebElement GetTableHeader(IWebElement table, string columnName)
        {
            ReadOnlyCollection<IWebElement> headers = table.FindElements(By.TagName("th"));
            return headers.First(header => header.Text == columnName);
        }

        public List<string> GetMessages()
        {
            // The inspector script is loaded outside Function, so a failure here escapes without a
            // reported step.
            elementFinder.LoadJSFormInspectorFunction();

            return (List<string>)Function("GetMessages()", () =>
            {
                // The script's raw result is turned into the list by
                // ControlNameHelper.GetMessages.
                object executionResult = driver.ExecuteScript(ControlNameHelper.DisplayedMessagesScript);
                return ControlNameHelper.GetMessages(executionResult);
            });
        }
    }
}
