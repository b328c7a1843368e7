/*
 * Wraps a Selenium or Appium driver behind string-keyed commands (ID, Name, CSS, XPath, LinkText)
 * that drive a web page during a test run, and records each command's outcome and elapsed
 * milliseconds through an XMLReporter. Callers set the browser, remote address, capabilities and
 * timeouts first, then call Start to create the driver, issue commands, and finish with End or
 * SilentEnd. Most public commands hand a delegate to Action, which waits until an injected script
 * says the page is ready and then retries the delegate on stale element references within the
 * implicit wait timeout. Element lookups go through GXGetElementBy, which waits for presence,
 * visibility or enablement before finding the element. Window and frame switches are reported on
 * their own and maintain an iframe flag and a cache of named window handles.
 */
using System;
using System.IO;
using System.Management;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Interactions;
using System.Collections.ObjectModel;


using OpenQA.Selenium.Edge;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.IE;
using OpenQA.Selenium.Appium;
using OpenQA.Selenium.Appium.Android;
using OpenQA.Selenium.Appium.iOS;

namespace EldeRen.UITest
{
	/// <summary>
	/// Holds at most one driver session; _driver stays null until Start runs, and most
	/// configuration must happen before that call.
	/// </summary>
	public class UITest
	{

		/// <summary>
		/// Created only by Start for the browser in _browser; Maximize and the timeout setters
		/// check it for null so they can be called before Start.
		/// </summary>
		private RemoteWebDriver _driver;
		/// <summary>
		/// Set by Start and cleared by End or SilentEnd, so a second End does nothing.
		/// </summary>
		private bool running;
		private XMLReporter _xmlReporter;
		/// <summary>
		/// Browser key stored by SetBrowser; it also switches browser-specific paths in TypeBy,
		/// ClickElement, GetElementBy and Maximize.
		/// </summary>
		private string _browser;
		/// <summary>
		/// Prefix that Go places before any URL lacking "://".
		/// </summary>
		private string baseUrl = "";
		/// <summary>
		/// Hub address Start uses for the Remote, Android and iOS drivers.
		/// </summary>
		private string remoteUrl;
		/// <summary>
		/// Replaced on every SetBrowser call, so capabilities added with AddCapability before a
		/// later SetBrowser are discarded.
		/// </summary>
		private DriverOptions driverOptions;
		/// <summary>
		/// Seconds; used only by the public Wait*By* commands, through WaitBy with Explicit true.
		/// </summary>
		private double explicitWaitTimeout = 10;
		/// <summary>
		/// Seconds; sets the driver's implicit wait and also bounds the WebDriverWait loops in
		/// Action, WaitEldeRen and GXGetElementBy. With the default of 10, each of those waits up
		/// to 10000 ms.
		/// </summary>
		private double implicitWaitTimeout = 10;
		/// <summary>
		/// Seconds allowed for a page load; applied to the driver in Start and again on any later
		/// change.
		/// </summary>
		private double pageLoadTimeout = 60;
		/// <summary>
		/// Maps brace tokens such as "{ENTER}" to Selenium key codes; filled once by the
		/// constructor.
		/// </summary>
		private Dictionary<string, string> keysMap = new Dictionary<string, string>();
		/// <summary>
		/// Caches the handle chosen for each "win_ser_" name the first time SwitchByWinSer sees it.
		/// </summary>
		private Dictionary<string, string> windows = new Dictionary<string, string>();
		/// <summary>
		/// Replacement readiness script read from wait.js by Start; GetEldeRenReady uses it only
		/// when waitFileExists is true.
		/// </summary>
		private String waitFileScript = "";
		private bool waitFileExists;
		/// <summary>
		/// True after switching into a frame by index, name or parent, false after returning to the
		/// top document; ClickElement reads it for Firefox.
		/// </summary>
		private bool iframe;

		/// <summary>
		/// Builds the key map and the reporter. The reporter receives the full text of
		/// executingEnvPath.gxtest from the user's ApplicationData folder; if that file is missing,
		/// File.ReadAllText throws and no instance is created.
		/// </summary>
		public UITest()
		{
			InitKeysMap();
			string executingEnvStr = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "executingEnvPath.gxtest"));
			_xmlReporter = new XMLReporter(executingEnvStr);
		}
		/// <summary>
		/// Quits any driver still open and skips the readiness wait, because the page may no longer
		/// respond. Errors are only written to the console, since an exception escaping a finalizer
		/// would end the process.
		/// </summary>
		~UITest()
		{
			try
			{
				Destroy(true);
			}
			catch (Exception e) { Console.WriteLine("Destroy Exception: " + e.ToString()); }
		}

		/// <summary>
		/// Chooses the options type for the browser and reports the choice. Each call replaces
		/// driverOptions, so call it before AddCapability. An unrecognised name leaves the previous
		/// options in place but is still stored and reported, and Start then creates no driver for
		/// it.
		/// </summary>
		public void SetBrowser(string browser)
		{
			_browser = browser;
			//requires matching driver version with the browser version
			switch (browser)
			{
				case "Chrome":
					driverOptions = new ChromeOptions();
					break;
				case "Firefox":
					driverOptions = new FirefoxOptions();
					break;
				case "Edge":
					driverOptions = new EdgeOptions();
					break;
				case "IE":
					driverOptions = new InternetExplorerOptions();
					break;
				case "Remote":
					driverOptions = new RemoteOptions();
					break;
				// Android and iOS share RemoteOptions and point remoteUrl at the local hub on port
				// 4723. Because _browser is already set at this point, SetRemoteWebDriver does not
				// call back into SetBrowser("Remote").
				case "Android":
					driverOptions = new RemoteOptions();
					//Appium
					SetRemoteWebDriver("http://127.0.0.1:4723/wd/hub");
					break;
				case "iOS":
					driverOptions = new RemoteOptions();
					//Appium
					SetRemoteWebDriver("http://127.0.0.1:4723/wd/hub");
					break;
			}
			_xmlReporter.ReportBrowser(browser);
		}
		/// <summary>
		/// Records the hub address for Start. For any browser other than Android and iOS it first
		/// switches to "Remote", which resets driverOptions, so a desktop browser chosen earlier
		/// becomes a remote session.
		/// </summary>
		public void SetRemoteWebDriver(string url)
		{
			if (_browser != "Android" && _browser != "iOS")
			{
				SetBrowser("Remote");
			}
			remoteUrl = url;
		}

		public void SetBaseURL(string url)
		{
			baseUrl = url;
		}
		public string GetBaseURL()
		{
			return baseUrl;
		}
		/// <summary>
		/// Requires SetBrowser or SetRemoteWebDriver to have run first, because driverOptions is
		/// null until then. With RemoteOptions, a repeated name overwrites the earlier value.
		/// </summary>
		public void AddCapability(string capabilityName, string capabilityValue)
		{
			driverOptions.AddAdditionalCapability(capabilityName, capabilityValue);
		}
		/// <summary>
		/// Skipped for mobile targets and before Start, so an early call has no effect and is not
		/// reported.
		/// </summary>
		public void Maximize()
		{
			if (_driver != null && _browser != "Android" && _browser != "iOS")
			{
				_driver.Manage().Window.Maximize();
			}
		}
		/// <summary>
		/// imageFormat is cast directly to ScreenshotImageFormat, so the caller passes that enum's
		/// numeric value. The return is always an empty string; success or failure appears only in
		/// the report.
		/// </summary>
		public string TakeScreenshot(string filePath, int imageFormat = 0)
		{
			return Action("TakeScreenshot(" + filePath + "," + imageFormat + ")", delegate ()
			{
				Screenshot screenshot = _driver.GetScreenshot();
				screenshot.SaveAsFile(filePath, (ScreenshotImageFormat)imageFormat);
				return "";
			});
		}
		/// <summary>
		/// Stored for Start and applied at once if a driver already exists; the same value also
		/// bounds the readiness and retry loops of later commands.
		/// </summary>
		public void SetImplicitWaitTimeout(double seconds)
		{
			implicitWaitTimeout = seconds;
			if (_driver != null)
			{
				_driver.Manage().Timeouts().ImplicitWait = TimeSpan.FromSeconds(implicitWaitTimeout);
			}
		}
		/// <summary>
		/// Only stored; it takes effect on the next public Wait*By* call.
		/// </summary>
		public void SetExplicitWaitTimeout(double seconds)
		{
			explicitWaitTimeout = seconds;
		}
		public void SetPageLoadTimeout(double seconds)
		{
			pageLoadTimeout = seconds;
			if (_driver != null)
			{
				_driver.Manage().Timeouts().PageLoad = TimeSpan.FromSeconds(seconds);
			}
		}
		public string GetTitle()
		{
			return Action("GetTitle()", delegate ()
			{
				return _driver.Title;
			});
		}
		/// <summary>
		/// Every GetText*, GetValue* and GetAttribute* wrapper has this shape: the string given to
		/// Action becomes the report entry, and GXGetElementBy waits for presence only, not
		/// visibility, before the attribute is read.
		/// </summary>
		public string GetTextByID(string ID)
		{
			return Action("GetTextByID(" + ID + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("ID", ID);
				return element.GetAttribute("innerText"); //Selenium Chrome in Windows does not return the textContent
			});
		}
		public string GetTextByName(string Name)
		{
			return Action("GetTextByName(" + Name + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("Name", Name);
				return element.GetAttribute("innerText");
			});
		}
		public string GetTextByCSS(string CSS)
		{
			return Action("GetTextByCSS(" + CSS + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("CSS", CSS);
				return element.GetAttribute("innerText");
			});
		}
		public string GetTextByXPath(string XPath)
		{
			return Action("GetTextByXPath(" + XPath + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("XPath", XPath);
				return element.GetAttribute("innerText");
			});
		}
		public string GetTextByLinkText(string LinkText)
		{
			return Action("GetTextByLinkText(" + LinkText + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("LinkText", LinkText);
				return element.GetAttribute("innerText");
			});
		}
		public string GetValueByID(string ID)
		{
			return Action("GetValueByID(" + ID + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("ID", ID);
				return element.GetAttribute("value");
			});
		}
		public string GetValueByName(string Name)
		{
			return Action("GetValueByName(" + Name + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("Name", Name);
				return element.GetAttribute("value");
			});
		}
		public string GetValueByCSS(string CSS)
		{
			return Action("GetValueByCSS(" + CSS + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("CSS", CSS);
				return element.GetAttribute("value");
			});
		}
		public string GetValueByXPath(string XPath)
		{
			return Action("GetValueByXPath(" + XPath + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("XPath", XPath);
				return element.GetAttribute("value");
			});
		}

		public string GetAttributeByID(string ID, string Attribute)
		{
			return Action("GetAttributeByID(" + ID + ", " + Attribute + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("ID", ID);
				return element.GetAttribute(Attribute);
			});
		}
		public string GetAttributeByName(string Name, string Attribute)
		{
			return Action("GetAttributeByName(" + Name + ", " + Attribute + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("Name", Name);
				return element.GetAttribute(Attribute);
			});
		}
		public string GetAttributeByCSS(string CSS, string Attribute)
		{
			return Action("GetAttributeByCSS(" + CSS + ", " + Attribute + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("CSS", CSS);
				return element.GetAttribute(Attribute);
			});
		}
		public string GetAttributeByXPath(string XPath, string Attribute)
		{
			return Action("GetAttributeByXPath(" + XPath + ", " + Attribute + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("XPath", XPath);
				return element.GetAttribute(Attribute);
			});
		}
		public string GetAttributeByLinkText(string LinkText, string Attribute)
		{
			return Action("GetAttributeByLinkText(" + LinkText + ", " + Attribute, delegate ()
			{
				IWebElement element = GXGetElementBy("LinkText", LinkText);
				return element.GetAttribute(Attribute);
			});
		}
		public string GetSource()
		{
			return Action("GetSource()", delegate ()
			{
				return _driver.PageSource;
			});
		}
		/// <summary>
		/// Copies the driver's available log types into an array and passes it to
		/// ConvertStringsCollectionToJSon, producing a JSON array of quoted names.
		/// </summary>
		public string GetLogTypesAsJSON()
		{
			return Action("GetLogTypesAsJSON()", delegate ()
			{
				List<string> list = new List<string>();
				foreach (string s in _driver.Manage().Logs.AvailableLogTypes)
				{
					list.Add(s);
				}
				return ConvertStringsCollectionToJSon(list.ToArray());
			});
		}
		/// <summary>
		/// The WebDriver element API has no attribute setter, so each SetAttribute* wrapper changes
		/// the attribute through a script call on the found element.
		/// </summary>
		public void SetAttributeByID(string ID, string Attribute, string Value)
		{
			Action("SetAttributeByID(" + ID + ", " + Attribute + ", " + Value + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("ID", ID);
				SetAttribute(element, Attribute, Value);
				return "";
			});
		}
		public void SetAttributeByName(string Name, string Attribute, string Value)
		{
			Action("SetAttributeByName(" + Name + ", " + Attribute + ", " + Value + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("Name", Name);
				SetAttribute(element, Attribute, Value);
				return "";
			});
		}
		public void SetAttributeByCSS(string CSS, string Attribute, string Value)
		{
			Action("SetAttributeByCSS(" + CSS + ", " + Attribute + ", " + Value + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("CSS", CSS);
				SetAttribute(element, Attribute, Value);
				return "";
			});
		}
		public void SetAttributeByXPath(string XPath, string Attribute, string Value)
		{
			Action("SetAttributeByXPath(" + XPath + ", " + Attribute + ", " + Value + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("XPath", XPath);
				SetAttribute(element, Attribute, Value);
				return "";
			});
		}
		public void SetAttributeByLinkText(string LinkText, string Attribute, string Value)
		{
			Action("SetAttributeByLinkText(" + LinkText + ", " + Attribute + ", " + Value, delegate ()
			{
				IWebElement element = GXGetElementBy("LinkText", LinkText);
				SetAttribute(element, Attribute, Value);
				return "";
			});
		}

		/// <summary>
		/// Each alert method switches to the alert that is currently open and acts on it inside
		/// Action, so the call is reported like any other command.
		/// </summary>
		public string GetAlertText()
		{
			return Action("GetAlertText()", delegate ()
			{
				return _driver.SwitchTo().Alert().Text;
			});
		}
		public string AlertAccept()
		{
			return Action("AlertAccept()", delegate ()
			{
				_driver.SwitchTo().Alert().Accept();
				return "";
			});
		}
		public string AlertDismiss()
		{
			return Action("AlertDismiss()", delegate ()
			{
				_driver.SwitchTo().Alert().Dismiss();
				return "";
			});
		}
		/// <summary>
		/// The text passes through ApplyKeys, so a whole token such as "{ENTER}" is sent as that
		/// key.
		/// </summary>
		public string AlertSendKeys(string Text)
		{
			return Action("AlertSendKeys(" + Text + ")", delegate ()
			{
				_driver.SwitchTo().Alert().SendKeys(ApplyKeys(Text));
				return "";
			});
		}
		/// <summary>
		/// The password is masked in the report text and console line; only the user name is
		/// recorded.
		/// </summary>
		public string AlertAuth(string userName, string password)
		{
			return Action("AlertAuth(" + userName + ",****)", delegate ()
			{
				_driver.SwitchTo().Alert().SetAuthenticationCredentials(userName, password);
				return "";
			});
		}

		/// <summary>
		/// Chooses the target from the form of WindowID: empty selects the last handle in the
		/// driver's list, an integer string selects by position, a "win_ser_" prefix goes to
		/// SwitchByWinSer, and anything else is used as a raw window handle. For example, "1"
		/// parses as 1 and selects the second handle, while "-1" also parses and SwitchByIDX
		/// rejects it.
		/// </summary>
		public void SwitchWindow(string WindowID)
		{
			DateTime startAt = DateTime.Now;
			TimeSpan span;
			Item item = new Item { Type = ItemType.Command, Name = "SwitchWindow", NameAndParams = "SwitchWindow(" + WindowID + ")" };
			try
			{
				if (WindowID.Length == 0) //Select newest
				{
					_driver.SwitchTo().Window(_driver.WindowHandles[_driver.WindowHandles.Count - 1]);
				}
				else
				{
					int WindowIDX;
					bool isNumeric = int.TryParse(WindowID, out WindowIDX);
					if (isNumeric)
					{
						SwitchByIDX(WindowIDX);
					}
					else if (WindowID.StartsWith("win_ser_"))
					{
						//Partial Fix: Only works for one window.open (new browser tab) per SwitchWindow("win_ser_name") 
						//Not working if one page has more than one window.open 
						//Issue w/ Selenium 3.13.0+ due to requirement for preview releases of Geckodriver.
						//Updating the code
						//https://github.com/SeleniumHQ/selenium/issues/5869
						SwitchByWinSer(WindowID);
					}
					else //Use WindowsHandle
					{
						_driver.SwitchTo().Window(WindowID);
					}
				}
				Console.WriteLine(String.Format("Action: SwitchWindow({0}) OK", WindowID));
				item.Result = ResultType.OK;
			}
			catch (NoSuchWindowException)
			{
				// An unknown window is reported and rethrown with the ID in the message so the
				// caller can stop on it. Any other failure, caught below, is reported and logged
				// but not rethrown.
				span = DateTime.Now - startAt;
				item.Elapsed = (int)span.TotalMilliseconds;
				item.Result = ResultType.EXCEPTION;
				item.Info = "Invalid Window ID: " + WindowID;
				_xmlReporter.ReportCommandResult(item);
				throw new NoSuchWindowException("Invalid Window ID: " + WindowID);
			}
			catch (Exception ex)
			{
				item.Result = ResultType.EXCEPTION;
				item.Info = ex.Message;
				Console.WriteLine(String.Format("Action: SwitchWindow({0}) ERROR {1}", WindowID, ex.Message));
			}
			// Reached on success and after swallowed errors, so each of those paths reports
			// exactly one item.
			span = DateTime.Now - startAt;
			item.Elapsed = (int)span.TotalMilliseconds;
			_xmlReporter.ReportCommandResult(item);
		}
		/// <summary>
		/// With no ID it closes the current window. With an ID it first calls SwitchWindow, which
		/// reports its own item, so one CloseWindow can add two report entries. An invalid-window
		/// exception from SwitchWindow lands in the catch below and is not rethrown here.
		/// </summary>
		public void CloseWindow(string WindowID)
		{
			DateTime startAt = DateTime.Now;
			TimeSpan span;
			Item item = new Item { Type = ItemType.Command, Name = "CloseWindow", NameAndParams = "CloseWindow(" + WindowID + ")" };
			try
			{
				if (WindowID.Length > 0)
				{
					SwitchWindow(WindowID);
				}
				// Close acts on whichever window is current; no other window is selected
				// afterwards.
				_driver.Close();
				Console.WriteLine(String.Format("Action: CloseWindow({0}) OK", WindowID));
				item.Result = ResultType.OK;
			}
			catch (Exception ex)
			{
				item.Result = ResultType.EXCEPTION;
				item.Info = ex.Message;
				Console.WriteLine(String.Format("Action: CloseWindow({0}) ERROR {1}", WindowID, ex.Message));
			}
			span = DateTime.Now - startAt;
			item.Elapsed = (int)span.TotalMilliseconds;
			_xmlReporter.ReportCommandResult(item);

		}
		/// <summary>
		/// Uses the same reporting shape as SwitchWindow: a missing frame is reported and rethrown
		/// unchanged, and other errors are reported and swallowed.
		/// </summary>
		public void SwitchFrame(string FrameID)
		{
			DateTime startAt = DateTime.Now;
			TimeSpan span;
			Item item = new Item { Type = ItemType.Command, Name = "SwitchFrame", NameAndParams = "SwitchFrame(" + FrameID + ")" };
			try
			{
				SwitchFrameInternal(FrameID);
				Console.WriteLine(String.Format("Action: SwitchFrame({0}) OK", FrameID));
				item.Result = ResultType.OK;
			}
			catch (NoSuchFrameException)
			{
				span = DateTime.Now - startAt;
				item.Elapsed = (int)span.TotalMilliseconds;
				item.Result = ResultType.EXCEPTION;
				item.Info = "Invalid Frame ID: " + FrameID;
				_xmlReporter.ReportCommandResult(item);
				throw;
			}
			catch (Exception ex)
			{
				item.Result = ResultType.EXCEPTION;
				item.Info = ex.Message;
				Console.WriteLine(String.Format("Action: SwitchFrame({0}) ERROR {1}", FrameID, ex.Message));
			}
			span = DateTime.Now - startAt;
			item.Elapsed = (int)span.TotalMilliseconds;
			_xmlReporter.ReportCommandResult(item);
		}
		/// <summary>
		/// Tries once, then tries again after a one-second pause; a second NoSuchFrameException
		/// propagates to SwitchFrame.
		/// </summary>
		private void SwitchFrameInternal(string frame)
		{
			try
			{
				//throws NoSuchFrameException
				_switchFrame(frame);
			}
			catch (NoSuchFrameException)
			{
				//Retry NoSuchFrameException when screen is not loaded yet - Selenium 3.12 - Firefox 59.0.2 (64-bit)
				Thread.Sleep(1000);
				_switchFrame(frame);
			}
		}
		/// <summary>
		/// Waits for the page to be ready, then reads the frame spec. "" or "relative=top" returns
		/// to the top document, "index=N" switches by zero-based position, "relative=parent" moves
		/// up one level, and any other text goes to Selenium as a frame name or ID.
		/// </summary>
		private void _switchFrame(string frame)
		{
			WaitEldeRen();
			if (frame.Length.Equals(0) || frame.Equals("relative=top"))
			{
				_driver.SwitchTo().DefaultContent();
				iframe = false;
				return;
			}
			if (frame.StartsWith("index="))
			{
				// Takes the text after the first '=' and parses it, so "index=2" gives 2. A
				// non-numeric tail makes int.Parse throw a FormatException, which is not retried
				// and which SwitchFrame reports and swallows.
				_driver.SwitchTo().Frame(int.Parse(frame.Split("=".ToCharArray())[1]));
				iframe = true;
				return;
			}
			if (frame.Equals("relative=parent"))
			{
				_driver.SwitchTo().ParentFrame();
				iframe = true;
				return;
			}
			_driver.SwitchTo().Frame(frame);
			iframe = true;
		}
		/// <summary>
		/// The public waits use the explicit timeout, unlike the lookups inside other commands.
		/// Visible true waits for the element to be displayed; false waits only for presence.
		/// </summary>
		public void WaitByID(string ID, bool Visible)
		{
			Action("WaitByID(" + ID + "," + Visible + ")", delegate ()
			{
				WaitBy("ID", ID, Visible);
				return "";
			});
		}
		public void WaitByName(string Name, bool Visible)
		{
			Action("WaitByName(" + Name + "," + Visible + ")", delegate ()
			{
				WaitBy("Name", Name, Visible);
				return "";
			});
		}
		public void WaitByCSS(string CSS, bool Visible)
		{
			Action("WaitByCSS(" + CSS + "," + Visible + ")", delegate ()
			{
				WaitBy("CSS", CSS, Visible);
				return "";
			});
		}
		public void WaitByXPath(string XPath, bool Visible)
		{
			Action("WaitByXPath(" + XPath + "," + Visible + ")", delegate ()
			{
				WaitBy("XPath", XPath, Visible);
				return "";
			});
		}
		public void WaitByLinkText(string LinkText, bool Visible)
		{
			Action("WaitByLinkText(" + LinkText + "," + Visible + ")", delegate ()
			{
				WaitBy("LinkText", LinkText, Visible);
				return "";
			});
		}

		public void Go(string url)
		{
			string goUrl = url;
			if (goUrl.IndexOf("://") < 0)
			{
				goUrl = this.baseUrl + goUrl;
			}
			Action("Go(" + url + ")", delegate ()
			{
				_driver.Navigate().GoToUrl(goUrl);
				return "";
			});
		}
		public void GoBack()
		{
			Action("GoBack()", delegate ()
			{
				_driver.Navigate().Back();
				return "";
			});
		}
		public void GoForward()
		{
			Action("GoForward()", delegate ()
			{
				_driver.Navigate().Forward();
				return "";
			});
		}
		public void Refresh()
		{
			Action("Refresh()", delegate ()
			{
				_driver.Navigate().Refresh();
				return "";
			});
		}

		/// <summary>
		/// The Keys* commands send text without clearing the field first, so it is added to the
		/// existing value. TypeBy* instead clears the field and then checks the result.
		/// </summary>
		public void KeysByID(string ID, string Text)
		{
			Action("KeysByID(" + ID + "," + Text + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("ID", ID);
				element.SendKeys(ApplyKeys(Text));
				return "";
			});
		}
		public void KeysByName(string Name, string Text)
		{
			Action("KeysByName(" + Name + "," + Text + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("Name", Name);
				element.SendKeys(ApplyKeys(Text));
				return "";
			});
		}
		public void KeysByCSS(string CSS, string Text)
		{
			Action("KeysByCSS(" + CSS + "," + Text + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("CSS", CSS);
				element.SendKeys(ApplyKeys(Text));
				return "";
			});
		}
		public void KeysByXPath(string XPath, string Text)
		{
			Action("KeysByXPath(" + XPath + "," + Text + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("XPath", XPath);
				element.SendKeys(ApplyKeys(Text));
				return "";
			});
		}
		public void TypeByID(string ID, string Text)
		{
			Action("TypeByID(" + ID + "," + Text + ")", delegate ()
			{
				TypeBy("ID", ID, Text);
				return "";
			});
		}
		public void TypeByName(string Name, string Text)
		{
			Action("TypeByName(" + Name + "," + Text + ")", delegate ()
			{
				TypeBy("Name", Name, Text);
				return "";
			});
		}
		public void TypeByCSS(string CSS, string Text)
		{
			Action("TypeByCSS(" + CSS + "," + Text + ")", delegate ()
			{
				TypeBy("CSS", CSS, Text);
				return "";
			});
		}
		public void TypeByXPath(string XPath, string Text)
		{
			Action("TypeByXPath(" + XPath + "," + Text + ")", delegate ()
			{
				TypeBy("XPath", XPath, Text);
				return "";
			});
		}

		/// <summary>
		/// The Click* commands by ID, Name, CSS and XPath wait for the element to be displayed and
		/// enabled. ClickByLinkText, the double-click commands and the mouse-move commands wait
		/// only for presence.
		/// </summary>
		public void ClickByID(string ID)
		{
			Action("ClickByID(" + ID + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("ID", ID, true, true);
				ClickElement(element);
				return "";
			});
		}
		public void ClickByName(string Name)
		{
			Action("ClickByName(" + Name + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("Name", Name, true, true);
				ClickElement(element);
				return "";
			});
		}
		public void ClickByCSS(string CSS)
		{
			Action("ClickByCSS(" + CSS + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("CSS", CSS, true, true);
				ClickElement(element);
				return "";
			});
		}
		public void ClickByXPath(string XPath)
		{
			Action("ClickByXPath(" + XPath + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("XPath", XPath, true, true);
				ClickElement(element);
				return "";
			});
		}
		public void ClickByLinkText(string LinkText)
		{
			Action("ClickByLinkText(" + LinkText + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("LinkText", LinkText);
				ClickElement(element);
				return "";
			});
		}

		/// <summary>
		/// The double click goes through an Actions chain built on the current driver and is
		/// performed at once.
		/// </summary>
		public void DoubleClickByID(string ID)
		{
			Action("DoubleClickByID(" + ID + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("ID", ID);
				Actions actions = new Actions(_driver);
				actions.DoubleClick(element).Perform();
				return "";
			});
		}
		public void DoubleClickByName(string Name)
		{
			Action("DoubleClickByName(" + Name + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("Name", Name);
				Actions actions = new Actions(_driver);
				actions.DoubleClick(element).Perform();
				return "";
			});
		}
		public void DoubleClickByCSS(string CSS)
		{
			Action("DoubleClickByCSS(" + CSS + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("CSS", CSS);
				Actions actions = new Actions(_driver);
				actions.DoubleClick(element).Perform();
				return "";
			});
		}
		public void DoubleClickByXPath(string XPath)
		{
			Action("DoubleClickByXPath(" + XPath + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("XPath", XPath);
				Actions actions = new Actions(_driver);
				actions.DoubleClick(element).Perform();
				return "";
			});
		}

		public void MouseMoveByID(string ID)
		{
			Action("MouseMoveByID(" + ID + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("ID", ID);
				Actions actions = new Actions(_driver);
				actions.MoveToElement(element).Perform();
				return "";
			});
		}
		public void MouseMoveByName(string Name)
		{
			Action("MouseMoveByName(" + Name + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("Name", Name);
				Actions actions = new Actions(_driver);
				actions.MoveToElement(element).Perform();
				return "";
			});
		}
		public void MouseMoveByCSS(string CSS)
		{
			Action("MouseMoveByCSS(" + CSS + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("CSS", CSS);
				Actions actions = new Actions(_driver);
				actions.MoveToElement(element).Perform();
				return "";
			});
		}
		public void MouseMoveByXPath(string XPath)
		{
			Action("MouseMoveByXPath(" + XPath + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("XPath", XPath);
				Actions actions = new Actions(_driver);
				actions.MoveToElement(element).Perform();
				return "";
			});
		}
		public void MouseMoveByLinkText(string LinkText)
		{
			Action("MouseMoveByLinkText(" + LinkText + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("LinkText", LinkText);
				Actions actions = new Actions(_driver);
				actions.MoveToElement(element).Perform();
				return "";
			});
		}

		/// <summary>
		/// SelectBy wraps the element in SelectElement, so the target must be a select element and
		/// Text must match an option's visible text.
		/// </summary>
		public void SelectByID(string ID, string Text)
		{
			Action("SelectByID(" + ID + "," + Text + ")", delegate ()
			{
				SelectBy("ID", ID, Text);
				return "";
			});
		}
		public void SelectByName(string Name, string Text)
		{
			Action("SelectByName(" + Name + "," + Text + ")", delegate ()
			{
				SelectBy("Name", Name, Text);
				return "";
			});
		}
		public void SelectByCSS(string CSS, string Text)
		{
			Action("SelectByCSS(" + CSS + "," + Text + ")", delegate ()
			{
				SelectBy("CSS", CSS, Text);
				return "";
			});
		}
		public void SelectByXPath(string XPath, string Text)
		{
			Action("SelectByXPath(" + XPath + "," + Text + ")", delegate ()
			{
				SelectBy("XPath", XPath, Text);
				return "";
			});
		}

		public void SubmitByID(string ID)
		{
			Action("SubmitByID(" + ID + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("ID", ID);
				element.Submit();
				return "";
			});
		}
		public void SubmitByName(string Name)
		{
			Action("SubmitByName(" + Name + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("Name", Name);
				element.Submit();
				return "";
			});
		}
		public void SubmitByCSS(string CSS)
		{
			Action("SubmitByCSS(" + CSS + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("CSS", CSS);
				element.Submit();
				return "";
			});
		}
		public void SubmitByXPath(string XPath)
		{
			Action("SubmitByXPath(" + XPath + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("XPath", XPath);
				element.Submit();
				return "";
			});
		}
		public void SubmitByLinkText(string LinkText)
		{
			Action("SubmitByLinkText(" + LinkText + ")", delegate ()
			{
				IWebElement element = GXGetElementBy("LinkText", LinkText);
				element.Submit();
				return "";
			});
		}

		public void EditContentByID(string ID, string Text)
		{
			Action("EditContentByID(" + ID + "," + Text + ")", delegate ()
			{
				EditContentBy("ID", ID, Text);
				return "";
			});
		}
		public void EditContentByName(string Name, string Text)
		{
			Action("EditContentByName(" + Name + "," + Text + ")", delegate ()
			{
				EditContentBy("Name", Name, Text);
				return "";
			});
		}
		public void EditContentByCSS(string CSS, string Text)
		{
			Action("EditContentByCSS(" + CSS + "," + Text + ")", delegate ()
			{
				EditContentBy("CSS", CSS, Text);
				return "";
			});
		}
		public void EditContentByXPath(string XPath, string Text)
		{
			Action("EditContentByXPath(" + XPath + "," + Text + ")", delegate ()
			{
				EditContentBy("XPath", XPath, Text);
				return "";
			});
		}
		public void EditContentByLinkText(string LinkText, string Text)
		{
			Action("EditContentByLinkText(" + LinkText + "," + Text + ")", delegate ()
			{
				EditContentBy("LinkText", LinkText, Text);
				return "";
			});
		}

		/// <summary>
		/// Creates the driver for _browser from the options gathered so far. If no browser was
		/// chosen, it falls back to a remote session on localhost port 4444. Once the driver
		/// exists, it applies the stored timeouts and loads wait.js, whose text then replaces the
		/// built-in readiness script.
		/// </summary>
		public void Start()
		{
			running = true;
			if (_browser == null)
			{
				//Default Remote web driver - SetBrowser not called yet
				SetRemoteWebDriver("http://localhost:4444/wd/hub");
			}
			switch (_browser)
			{
				case "Chrome":
					_driver = new ChromeDriver((ChromeOptions)driverOptions);
					break;
				case "Firefox":
					try
					{
						_driver = new FirefoxDriver((FirefoxOptions)driverOptions);
					}
					catch (Exception ex)
					{
						// If the Firefox driver fails to start, geckodriver processes whose parent
						// is this process are killed before the error is rethrown, so a failed
						// start does not leave such child processes running.
						KillDriverProcesses("geckodriver");
						throw ex;
					}
					break;
				case "Edge":
					try
					{
						_driver = new EdgeDriver((EdgeOptions)driverOptions);
					}
					catch (Exception ex)
					{
						KillDriverProcesses("MicrosoftWebDriver");
						throw ex;
					}
					break;
				case "IE":
					_driver = new InternetExplorerDriver((InternetExplorerOptions)driverOptions);
					break;
				case "Remote":
					_driver = new RemoteWebDriver(new Uri(remoteUrl), driverOptions);
					break;
				// The Appium drivers take DesiredCapabilities; RemoteOptions.ToCapabilities builds
				// exactly that type, so the cast holds. They also receive the implicit wait as a
				// TimeSpan.
				case "Android":
					//appium-dotnet-driver version should match the appium version
					_driver = new AndroidDriver<AppiumWebElement>(new Uri(remoteUrl), (DesiredCapabilities)driverOptions.ToCapabilities(), TimeSpan.FromSeconds(implicitWaitTimeout));
					break;
				case "iOS":
					//appium-dotnet-driver version should match the appium version
					_driver = new IOSDriver<AppiumWebElement>(new Uri(remoteUrl), (DesiredCapabilities)driverOptions.ToCapabilities(), TimeSpan.FromSeconds(implicitWaitTimeout));
					break;

			}
			// Calling the setters now pushes values stored before Start onto the new driver.
			SetImplicitWaitTimeout(implicitWaitTimeout);
			SetPageLoadTimeout(pageLoadTimeout);
			// The path is relative, so it resolves against the process's working directory at
			// Start time; later edits to wait.js are not picked up.
			waitFileExists = File.Exists("wait.js");
			if (waitFileExists)
			{
				waitFileScript = File.ReadAllText("wait.js");
			}
		}
		/// <summary>
		/// Runs the script with no arguments and discards any value it returns.
		/// </summary>
		public void ScriptEval(string Script)
		{
			Action("ScriptEval(" + Script + ")", delegate ()
			{
				_driver.ExecuteScript(Script);
				return "";
			});
		}
		/// <summary>
		/// Blocks the calling thread for the given seconds, so 1.5 gives a 1500 ms delay, and makes
		/// no readiness wait. The reported Elapsed truncates the seconds before multiplying, so 1.5
		/// is reported as 1000 ms.
		/// </summary>
		public void PauseFor(double Seconds)
		{
			Console.Write(String.Format("Pause execution for {0} seconds.", Seconds));
			Task.Delay((int)(Seconds * 1000)).Wait();
			Console.WriteLine(" OK");
			Item item = new Item { Type = ItemType.Command, Name = "PauseFor", NameAndParams = String.Format("PauseFor({0})", Seconds), Result = ResultType.OK, Elapsed = ((int)Seconds) * 1000 };
			_xmlReporter.ReportCommandResult(item);
		}
		/// <summary>
		/// Quits the driver after waiting for the page to be ready. If Quit throws, the exception
		/// propagates and running stays true.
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
		/// Works like End but swallows any failure and always clears running.
		/// </summary>
		public void SilentEnd()
		{
			if (running)
			{
				try
				{
					Destroy();
				}
				catch { }
				running = false;
			}
		}
		public string SaveLogFile()
		{
			return "";
		}

		/// <summary>
		/// Runs every command. The report name is the text before the first '(', so
		/// "ClickByID(btn)" gives Name "ClickByID" and keeps the whole text as NameAndParams. After
		/// the readiness wait it calls func inside a WebDriverWait bounded by the implicit timeout.
		/// A StaleElementReferenceException makes Until poll again, so func may run several times.
		/// Any exception, including the wait's timeout, is reported as ERROR with its stack trace
		/// and rethrown.
		/// </summary>
		private string Action(string method, Func<string> func)
		{
			Boolean actionOk = false;
			string returnValue = "";
			Item item = new Item { Name = method.Contains("(") ? method.Split(new char[] { '(' })[0] : method, NameAndParams = method, Type = ItemType.Command };
			DateTime startAt = DateTime.Now;
			try
			{
				// The result is ignored; if the page never becomes ready, the command still
				// proceeds.
				WaitEldeRen();
				WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromMilliseconds((int)(implicitWaitTimeout * 1000)));
				wait.Until(funcOk =>
				{
					try
					{
						// returnValue and actionOk are captured by the lambda, so Action returns
						// the result of the call that finally succeeded.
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
			catch (Exception ex)
			{
				TimeSpan span = DateTime.Now - startAt;
				item.Elapsed = (int)span.TotalMilliseconds;
				Console.WriteLine(String.Format("Action: {0} ERROR tooks {1}ms", method, (int)span.TotalMilliseconds));
				item.Info = ex.StackTrace;
				item.Result = ResultType.ERROR;
				_xmlReporter.ReportCommandResult(item);
				throw ex;
			}
			TimeSpan spanEnd = DateTime.Now - startAt;
			item.Elapsed = (int)spanEnd.TotalMilliseconds;
			if (actionOk)
			{
				Console.WriteLine(String.Format("Action: {0} OK tooks {1}ms", method, (int)spanEnd.TotalMilliseconds));
				item.Result = ResultType.OK;
			}
			else
			{
				Console.WriteLine(String.Format("Action: {0} ERROR X tooks {1}ms", method, (int)spanEnd.TotalMilliseconds));
				item.Result = ResultType.ERROR;
			}
			_xmlReporter.ReportCommandResult(item);
			return returnValue;
		}
		/// <summary>
		/// onDispose true skips the readiness wait and is used by the finalizer; with no driver,
		/// nothing happens.
		/// </summary>
		private void Destroy(bool onDispose = false)
		{
			if (_driver != null)
			{
				if (!onDispose)
				{
					WaitEldeRen();
				}
				_driver.Quit();
			}
		}
		/// <summary>
		/// Only an exact whole-string match is translated. "{TAB}" becomes the Tab key, while
		/// "abc{TAB}" is sent as those eight literal characters.
		/// </summary>
		private string ApplyKeys(string Text)
		{
			string _Text = Text;
			if (keysMap.ContainsKey(Text))
			{
				_Text = keysMap[Text];
			}
			return _Text;
		}
		/// <summary>
		/// Dictionary.Add throws on a repeated key, so each token appears once; several aliases,
		/// such as "{BS}" and "{BKSP}", map to the same key.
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
			keysMap.Add("{CONTROL}", Keys.Control);
			keysMap.Add("{ALT}", Keys.Alt);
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
		/// <summary>
		/// Checks readiness in two steps. The 200 ms wait first gives the page a chance to turn
		/// busy after the previous action, and its timeout is ignored. The method then waits up to
		/// the implicit timeout for ready. Any failure, including that timeout, returns false, so
		/// callers get no exception from here.
		/// </summary>
		private bool WaitEldeRen()
		{
			try
			{
				WebDriverWait wait = new WebDriverWait(_driver, TimeSpan.FromMilliseconds((int)(implicitWaitTimeout * 1000)));
				//quick wait to check if is busy
				try
				{
					WebDriverWait shortWait = new WebDriverWait(_driver, TimeSpan.FromMilliseconds(200));
					shortWait.Until(notReady => { return !GetEldeRenReady(); });
				}
				catch (Exception) { }
				return wait.Until(ready => { return GetEldeRenReady(); });
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Runs one readiness script and returns its boolean. A script error, or a result that does
		/// not cast to bool, counts as not ready.
		/// </summary>
		private bool GetEldeRenReady()
		{
			try
			{
				// The built-in script requires document.readyState to be 'complete'. If gx is
				// absent, that alone decides; if gx.isReadyUI exists, its result decides.
				// Otherwise it combines gx.evt.userReady, an input-enabled check or a
				// processing/validating/navigating check, and a form-enabled check that also
				// accepts an opened popup. Missing members generally count as ready, except in the
				// popup branch, which then contributes false.
				String jscript = "return (typeof document !== 'undefined' && typeof document.readyState !== 'undefined' && document.readyState == 'complete') && " +
				"((typeof gx === 'undefined') ? true : (typeof gx.isReadyUI === 'undefined') ? " +
				"((typeof gx.evt === 'undefined' || typeof gx.evt.userReady === 'undefined') ? true : gx.evt.userReady) && " +
					"((typeof gx.isInputEnabled === 'undefined') ? " +
					"(((typeof gx.evt.processing === 'undefined') ? true : !gx.evt.processing) && ((typeof gx.csv === 'undefined' || typeof gx.csv.validating === 'undefined') ? true : !gx.csv.validating) && ((typeof gx.spa === 'undefined' || typeof gx.spa.isNavigating === 'undefined') ? true : !gx.spa.isNavigating())) : " +
					"gx.isInputEnabled()) && " +
					"((typeof gx.ajax === 'undefined' || typeof gx.ajax.isFormEnabled === 'undefined') ? true : " +
						"(gx.ajax.isFormEnabled() || " +
						"(typeof gx.popup === 'undefined' || typeof gx.popup.getPopup() === 'undefined' ? false : (gx.popup.ispopup() && gx.popup.getPopup().state=='opened'))" +
						")) : " +
				"gx.isReadyUI());";
				// When wait.js was present at Start it replaces the whole script, so it must
				// return a boolean itself.
				if (waitFileExists)
				{
					jscript = waitFileScript;
				}
				return (bool)_driver.ExecuteScript(jscript);
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// These checks serve as wait conditions; a stale element counts as not yet matching, so
		/// the wait polls again.
		/// </summary>
		private bool IsElementVisible(string By, string Selector)
		{
			try
			{
				return GetElementBy(By, Selector).Displayed;
			}
			catch (StaleElementReferenceException)
			{
				return false;
			}
		}
		private bool IsElementVisibleEnabled(string By, string Selector)
		{
			try
			{
				IWebElement element = GetElementBy(By, Selector);
				return element.Displayed && element.Enabled;
			}
			catch (StaleElementReferenceException)
			{
				return false;
			}
		}
		private bool IsElementPresent(string By, string Selector)
		{
			try
			{
				return GetElementBy(By, Selector) != null;
			}
			catch (StaleElementReferenceException)
			{
				return false;
			}
		}
		/// <summary>
		/// Waits only if the page became ready; when WaitEldeRen returns false, the element wait is
		/// skipped and the caller's lookup runs immediately. Explicit picks explicitWaitTimeout,
		/// otherwise implicitWaitTimeout. Visible with Enabled waits for both, and Enabled without
		/// Visible falls through to a presence wait.
		/// </summary>
		private void WaitBy(string By, string Selector, bool Visible = false, bool Enabled = false, bool Explicit = true)
		{
			if (WaitEldeRen())
			{
				WebDriverWait wait;
				if (Explicit)
				{
					wait = new WebDriverWait(_driver, TimeSpan.FromMilliseconds((int)(explicitWaitTimeout * 1000)));
				}
				else
				{
					wait = new WebDriverWait(_driver, TimeSpan.FromMilliseconds((int)(implicitWaitTimeout * 1000)));
				}

				if (Visible & !Enabled)
				{
					wait.Until(visible => { return IsElementVisible(By, Selector); });
				}
				else if (Visible & Enabled)
				{
					wait.Until(visible => { return IsElementVisibleEnabled(By, Selector); });
				}
				else
				{
					wait.Until(presence => { return IsElementPresent(By, Selector); });
				}
			}
		}
		private void SelectBy(string By, string Selector, string Text)
		{
			IWebElement element = GXGetElementBy(By, Selector);
			SelectElement select = new SelectElement(element);
			select.SelectByText(Text);
		}
		/// <summary>
		/// Outside IE it clears the field, sends an empty string, waits for readiness and types the
		/// mapped text. Then, always in IE and elsewhere when Text is not a key token and the
		/// field's value differs, it focuses and selects the field, sets the value by script and
		/// dispatches a bubbling change event so page handlers see it. For example, if the page
		/// reformats "12" to "12.00", the script path sets the value back to "12".
		/// </summary>
		private void TypeBy(string By, string Selector, string Text)
		{
			IWebElement element = GXGetElementBy(By, Selector);
			if (_browser != "IE") //Simulator does not work fine in IE
			{
				element.Clear();
				element.SendKeys("");
				WaitEldeRen();
				element.SendKeys(ApplyKeys(Text));
			}
			if ((!keysMap.ContainsKey(Text) && element.GetAttribute("value") != Text) || _browser == "IE")
			{
				_driver.ExecuteScript("arguments[0].focus();", element);
				_driver.ExecuteScript("arguments[0].select();", element);
				WaitEldeRen();
				_driver.ExecuteScript("arguments[0].value = arguments[1];", element, Text);
				_driver.ExecuteScript("var event = document.createEvent('HTMLEvents'); event.initEvent('change', true, false); arguments[0].dispatchEvent(event);", element);
			}
		}
		/// <summary>
		/// In Firefox, inside a frame, the click is made by script on the element instead of a
		/// native click.
		/// </summary>
		private void ClickElement(IWebElement element)
		{
			if (_browser == "Firefox" && iframe)
			{
				_driver.ExecuteScript("arguments[0].click();", element);
				return;
			}
			element.Click();
		}
		/// <summary>
		/// Waits with the implicit timeout and then looks the element up again, so the returned
		/// element is fresh even if the one seen during the wait went stale.
		/// </summary>
		private IWebElement GXGetElementBy(string By, string Selector, bool Visible = false, bool Enabled = false)
		{
			WaitBy(By, Selector, Visible, Enabled, false);
			return GetElementBy(By, Selector);
		}
		/// <summary>
		/// Maps the By key to the matching driver finder; an unknown key returns null.
		/// </summary>
		private IWebElement GetElementBy(string By, string Selector)
		{
			switch (By)
			{
				case "ID":
					return _driver.FindElementById(Selector);
				case "Name":
					return _driver.FindElementByName(Selector);
				case "CSS":
					return _driver.FindElementByCssSelector(Selector);
				case "XPath":
					return _driver.FindElementByXPath(Selector);
				// The Chrome branch is taken only when a space appears after the first character.
				// It then matches an a element whose own text equals Selector exactly.
				case "LinkText":
					//Chrome FindElementByLinkText does not work well with spaces
					if (_browser == "Chrome" && Selector.IndexOf(" ") > 0)
					{
						return _driver.FindElementByXPath("//a[text()=\"" + Selector + "\"]");
					}
					else
					{
						return _driver.FindElementByLinkText(Selector);
					}
			}
			return null;
		}

		private void SetAttribute(IWebElement elem, string Attribute, string Value)
		{
			_driver.ExecuteScript("arguments[0].setAttribute(arguments[1], arguments[2]);", elem, Attribute, Value);
		}
		/// <summary>
		/// Valid indexes run from 0 to Count−1; with three windows, 2 selects the last one and 3
		/// throws NoSuchWindowException.
		/// </summary>
		private void SwitchByIDX(int WindowIDX)
		{
			ReadOnlyCollection<string> windowHandles = _driver.WindowHandles;
			if (WindowIDX < windowHandles.Count && WindowIDX >= 0)
			{
				_driver.SwitchTo().Window(windowHandles[WindowIDX]);
			}
			else
			{
				//same exception as Java bind
				throw new NoSuchWindowException("Invalid Window ID: " + WindowIDX.ToString());
			}
		}
		/// <summary>
		/// "win_ser_local" always means the first handle. Any other win_ser_ name is bound on first
		/// use to the handle that is last in the list at that moment, and that handle is reused
		/// afterwards even if newer windows open.
		/// </summary>
		private void SwitchByWinSer(string WindowName)
		{
			if (WindowName.Equals("win_ser_local"))
			{
				ReadOnlyCollection<string> windowHandles = _driver.WindowHandles;
				if (windowHandles.Count > 0)
				{
					_driver.SwitchTo().Window(windowHandles[0]);
				}
				else
				{
					//same exception as Java bind
					throw new NoSuchWindowException("Invalid Window ID: " + WindowName);
				}
			}
			else
			{
				if (!windows.ContainsKey(WindowName))
				{
					windows[WindowName] = _driver.WindowHandles[_driver.WindowHandles.Count - 1];
				}
				//Switch to the window
				_driver.SwitchTo().Window(windows[WindowName]);
			}
		}
		/// <summary>
		/// Kills only processes with the given name whose parent is this process, so same-named
		/// processes started by others keep running.
		/// </summary>
		private void KillDriverProcesses(string driverName)
		{
			int thisPid = Process.GetCurrentProcess().Id;
			Process[] allProcs = Process.GetProcessesByName(driverName);
			foreach (Process process in allProcs)
			{
				if (GetParentProcessId(process.Id) == thisPid)
				{
					process.Kill();
				}
			}
		}
		/// <summary>
		/// Queries WMI for the process's ParentProcessId and converts the unsigned value to int.
		/// </summary>
		private int GetParentProcessId(int processId)
		{
			String query = String.Format("SELECT ParentProcessId FROM Win32_Process WHERE ProcessId = {0}", processId);
			ManagementObjectSearcher mos = new ManagementObjectSearcher(@"root\CIMV2", query);
			ManagementObjectCollection moc = mos.Get();
			ManagementObjectCollection.ManagementObjectEnumerator mocEnum = moc.GetEnumerator();
			mocEnum.MoveNext();
			return (int)(uint)mocEnum.Current.GetPropertyValue("ParentProcessId");
		}
		/// <summary>
		/// Edits only elements whose contenteditable attribute is non-empty. Their innerHTML is
		/// replaced with Text, so any markup in Text is parsed as HTML. Other elements raise
		/// NoSuchElementException, which Action reports as an error.
		/// </summary>
		private void EditContentBy(string By, string Selector, string Text)
		{
			IWebElement element = GXGetElementBy(By, Selector);
			if (element.GetAttribute("contenteditable").Length > 0)
			{
				_driver.ExecuteScript("arguments[0].innerHTML = arguments[1];", element, Text);
			}
			else
			{
				throw new NoSuchElementException("The element (By." + By + ", " + Selector + ") is not contenteditable element");
			}
		}
		/// <summary>
		/// Writes one quoted name per line, each followed by a comma, then removes the last line's
		/// comma, which sits just before the final newline. With "browser" and "driver" the result
		/// is "[", newline, "\"browser\",", newline, "\"driver\"", newline, "]". With no names it
		/// is "[", a newline and "]". Names are inserted as they are, without escaping.
		/// </summary>
		private string ConvertStringsCollectionToJSon(string[] list)
		{
			StringBuilder logItems = new StringBuilder();
			logItems.AppendLine();
			foreach (string item in list)
			{
				logItems.AppendLine("\"" + item + "\",");
			}
			if (list.Length > 0)
			{
				logItems.Remove(logItems.Length - Environment.NewLine.Length - 1, 1);
			}
			return "[" + logItems.ToString() + "]";
		}

		/// <summary>
		/// DriverOptions subclass used for Remote, Android and iOS sessions. It keeps extra
		/// capabilities in its own dictionary and merges them into the base DesiredCapabilities
		/// when the driver is built.
		/// </summary>
		private class RemoteOptions : DriverOptions
		{
			private Dictionary<string, object> additionalCapabilities = new Dictionary<string, object>();
			public override void AddAdditionalCapability(string capabilityName, object capabilityValue)
			{
				// Assigning through the indexer lets a later value for the same name replace the
				// earlier one instead of throwing.
				additionalCapabilities[capabilityName] = capabilityValue;
			}
			public override ICapabilities ToCapabilities()
			{
				// The added capabilities are applied after the base set, so they override base
				// entries with the same name.
				DesiredCapabilities capabilities = GenerateDesiredCapabilities(false);
				foreach (KeyValuePair<string, object> kvp in additionalCapabilities)
				{
					capabilities.SetCapability(kvp.Key, kvp.Value);
				}
				return capabilities;
			}
		}
	}
}
