/*
 * Locates Selenium web elements from selector strings for the driver layer. A lookup flows Find →
 * FindElement → GetElementGeneric → GXGetElementBy → GetElementBy → GetElementByPrivate, which
 * queries the current search root. Control names are resolved into element ids by an injected
 * inspector script instead. Selectors joined by ">>>" walk through nested shadow roots, and
 * untyped selectors are tried against several strategies in turn. The shared field context holds
 * the search root and is reset to the driver at the start of each FindElement. The fields
 * seekingValue and value let GetElementValue capture a control's value during an ordinary lookup.
 */
using System.Text.RegularExpressions;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Webdriver.Inspector;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.Extensions;
using OpenQA.Selenium.Support.UI;
using Assembly = System.Reflection.Assembly;

namespace Evvidex.GXtest.Webdriver;

/// <summary>
/// Holds per-driver search state and timeouts; UpdateDriver swaps the driver and resets the search
/// root along with it.
/// </summary>
internal class ElementFinder
{
    /// <summary>
    /// Inspector script text, read from disk on the first LoadJSFormInspectorFunction call and
    /// reused afterwards; empty means it has not been read yet.
    /// </summary>
    private string byControlNameJS = string.Empty;
    /// <summary>
    /// Matches selectors that may be element ids or names: a run of letters followed by letters,
    /// digits, underscores, '-', ':' or '.'. For example "btnSave" and "W0012.name" match, while
    /// "#save" and "//a" do not, so those skip the Id and Name attempts.
    /// </summary>
    private static readonly Regex IdRegex = new Regex(@"^[A-Za-z]+[\w\-\:\.]*$");
    private OpenQA.Selenium.WebDriver driver;

    //By default, use explicit wait instead of implicit wait to make sure all smartthings are located after the webapp updates itself
    private double explicitWaitTimeout = 10;
    /// <summary>
    /// Timeout in seconds for the wait GXGetElementBy runs after each lookup attempt; the explicit
    /// timeout above applies only when WaitBy is called with its default explicitWait of true.
    /// </summary>
    private double implicitWaitTimeout = 2;
    /// <summary>
    /// Root that GetElementByPrivate searches: the driver (the whole document) or a shadow root
    /// reached while walking a "&gt;&gt;&gt;" path. It is not restored after the walk, so calls
    /// that skip FindElement, such as WaitBy or IsElementPresent, keep searching the last shadow
    /// root until the next FindElement.
    /// </summary>
    private ISearchContext context;
    /// <summary>
    /// Decides how GetElementBy's scripted scroll handles link text, since Firefox takes a
    /// different route there.
    /// </summary>
    private Enums.Browser browser;

    /// <summary>
    /// Set only during GetElementValue; while true, the Control branch of GetElementByPrivate
    /// copies the resolved control's Value into value.
    /// </summary>
    private bool seekingValue;
    private string value = string.Empty;

    /// <summary>
    /// Searching starts from the top document.
    /// </summary>
    internal ElementFinder(OpenQA.Selenium.WebDriver driver, Enums.Browser browser)
    {
        this.driver = driver;
        this.browser = browser;
        context = driver;
    }

    /// <summary>
    /// Also resets the search root, so no shadow root from the previous driver is searched.
    /// </summary>
    internal void UpdateDriver(OpenQA.Selenium.WebDriver driver)
    {
        this.driver = driver;
        context = driver;
    }

    /// <summary>
    /// Seconds; fractions are kept to the millisecond in WaitBy, so 1.5 becomes a 1500 ms wait.
    /// </summary>
    internal void SetExplicitWaitTimeout(double seconds)
    {
        explicitWaitTimeout = seconds;
    }

    /// <summary>
    /// Seconds, used by the wait that follows every element lookup; 0.25 becomes a 250 ms wait.
    /// </summary>
    internal void SetImplicitWaitTimeout(double seconds)
    {
        implicitWaitTimeout = seconds;
    }

    /// <summary>
    /// The row is carried in the options but is used only when the selector resolves as a control
    /// name.
    /// </summary>
    internal IWebElement Find(SearchOptions.SearchBy by, string selector, int row = -1)
    {
        return FindElement(SearchOptions.CreateSearchOptions(by, selector, row));
    }

    /// <summary>
    ///     Wraps the FindElement method and supports seeking in shadow doms (form Selenium v4i).
    ///     To do so, all selectors should be provided in a "path" way. For example:
    ///     top document > shadow host_1 > shadow host_2 > element
    /// </summary>
    /// <param name="options"></param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    internal IWebElement FindElement(SearchOptions options)
    {
        // We should start each find by going back to the top document
        context = driver;
        
        // If the selector contains ">>>", it means we have a path to follow in the shadow doms
        if (options.Selector.Contains(">>>"))
        {
            // Split the path into individual selectors
            var levelSelectors = options.Selector.Split(new[] { ">>>" }, StringSplitOptions.None);
            // Index of the last separator; each level before it must host a shadow root. For
            // "app-root >>> my-form >>> #save" there are 3 levels and 2 separators, so app-root
            // and my-form become search roots and #save is found inside my-form's shadow root.
            IWebElement? finalElem = null;
            int separatorsCount = levelSelectors.Length-1; 
            int i = 0;
            
            // Iterate over each selector in the path
            foreach (var levelSelector in levelSelectors)
            {
                // Get the element for the current selector
                SearchOptions lvlOptions = SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.Any, levelSelector, -1);

                // Each level goes through the Any fallback chain on its own, so a level may carry
                // its own prefix such as "css=". The row of the original options is not applied at
                // any level.
                finalElem = GetElementGeneric(lvlOptions);
                
                // If it's not the final element it means this one is needed to continue seeking in the shadow dom
                if (i < separatorsCount)
                {
                    // From here on, the lookup for the next level runs inside this element's
                    // shadow root instead of the document.
                    context = finalElem.GetShadowRoot();
                    if (context == null)
                        throw new Exception($"Element {lvlOptions.By}='{lvlOptions.Selector}' is no parent of any shadow DOM");
                }

                i++;
            }

            // The last element in the encountered in the path is returned
            return finalElem;
        }
        else
        {
            // A plain selector searches from the document root set at the top of this method.
            return GetElementGeneric(options);
        }
    }

    /// <summary>
    /// Resolves one selector. An explicit strategy is used directly, and a "kind=" prefix picks the
    /// strategy. Anything else goes through the fallback chain below, where the first strategy that
    /// finds an element wins.
    /// </summary>
    private IWebElement GetElementGeneric(SearchOptions options)
    { 
        if (options.By != SearchOptions.SearchBy.Any)
        { 
            return GXGetElementBy(options); 
        }
        else
        {
            // The prefix check is case-insensitive, so "CSS=" and "css=" both count; the prefix
            // text is then turned into a strategy by Utils.Convert.
            var r = new Regex(@"^(id|name|control|xpath|css|linktext)=", RegexOptions.IgnoreCase);
            if (r.IsMatch(options.Selector))
            {
                Logger.GetLogger().LogDebug($"Specific selector provided: '"+options.Selector+"'");
                // Splitting into at most two parts keeps any '=' inside the selector, so
                // "xpath=//input[@name='q']" yields "xpath" and "//input[@name='q']".
                var selectors = options.Selector.Split(new[] { '=' },2);
                SearchOptions newOptions = SearchOptions.CreateSearchOptions(Utils.Convert(selectors[0]), selectors[1], options.Row);
                return GXGetElementBy(newOptions);
            }
            else
            {
                try
                {
                    // Control names are tried first, and this is the only attempt in the chain
                    // that passes the row on; each failed attempt is logged at debug level and
                    // swallowed.
                    return GXGetElementBy(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.Control, options.Selector, options.Row));
                }
                catch
                {
                    Logger.GetLogger().LogDebug($"Element Control='{options.Selector}' row {options.Row} not found");
                }

                // Id and Name are tried only for selectors shaped like identifiers; CSS, XPath and
                // link text are tried for every selector.
                if (IdRegex.IsMatch(options.Selector))
                {
                    try
                    {
                        return GXGetElementBy(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.Id, options.Selector));
                    }
                    catch
                    {
                        Logger.GetLogger().LogDebug($"Element Id='" + options.Selector + "' not found");
                    }

                    try
                    {
                        return GXGetElementBy(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.Name, options.Selector));
                    }
                    catch
                    {
                        Logger.GetLogger().LogDebug($"Element Name='" + options.Selector + "' not found");
                    }
                }

                // Like the attempts above, a miss here may first spend up to the implicit wait
                // timeout inside GXGetElementBy, so a selector that no strategy matches can cost
                // several timeouts in a row.
                try
                {
                    return GXGetElementBy(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.CSS, options.Selector));
                }
                catch
                {
                    Logger.GetLogger().LogDebug($"Element CSS='" + options.Selector + "' not found");
                }

                try
                {
                    return GXGetElementBy(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.XPath, options.Selector));;
                }
                catch
                {
                    Logger.GetLogger().LogDebug($"Element XPath='" + options.Selector + "' not found");
                }

                try
                {
                    return GXGetElementBy(SearchOptions.CreateSearchOptions(SearchOptions.SearchBy.LinkText, options.Selector));
                }
                catch
                {
                    Logger.GetLogger().LogDebug($"Element Link='" + options.Selector + "' not found");
                }

                // Reached only after every strategy in the chain has failed.
                throw new ControlNotFoundException($"Element '" + options.Selector + "' not found. Try using a different selector instead");
            }
        }

    }

    /// <summary>
    ///     Finds a web element using defined options.
    /// </summary>
    private IWebElement GXGetElementBy(SearchOptions options)
    {
        try
        {
            Logger.GetLogger().LogDebug($"Looking element {options.By}={options.Selector} (visible: {options.Visible}, enabled: {options.Enabled})");

            IWebElement? element = null;
            // For visibility searches the element is located first and scrolled into view if it is
            // not displayed, so that the visibility wait that follows can succeed.
            if (options.Visible)
            {
                element = GetElementBy(options);
                if (element != null &&
                    !element.Displayed)
                {
                    driver.ExecuteScript("arguments[0].scrollIntoView();", element);
                    Logger.GetLogger().LogDebug("Element scrolled into view");
                }
            }

            // Waits with the implicit timeout, not the explicit one, for presence, visibility, or
            // visibility plus enabled, as the options require; a timeout or lookup failure lands
            // in the catch below.
            WaitBy(options, false);
            // element is set only when Visible is true; otherwise the lookup runs here, after the
            // wait has passed.
            return element ?? GetElementBy(options);
        }
        catch (Exception ex)
        {
            // Every failure is rethrown as ControlNotFoundException carrying the original message
            // text but not the original exception.
            throw new ControlNotFoundException(
                $"Element with {options.By}='{options.Selector}' not found: {ex.Message}");
        }
    }

    /// <summary>
    /// Tries a Selenium lookup once. On failure it runs a script that scrolls the element into
    /// view, then tries the same lookup once more and lets that second failure propagate.
    /// </summary>
    private IWebElement GetElementBy(SearchOptions options)
    {
        // Empty or null selectors fail at once, before any lookup or script.
        if (string.IsNullOrEmpty(options.Selector))
        {
            throw new ControlNotFoundException("Empty selector provided");
        }

        try
        {
            return GetElementByPrivate(options.By, options.Selector, options.Row);
        }
        catch (Exception ex)
        {
            Logger.GetLogger().LogDebug($"Find element {options.By}='{options.Selector}' failed ({ex.GetType().FullName}: {ex.Message}). Trying by javascript...");
            
            // We attempt to find by javascript as it is often more effective. Probably because it handles ShadowDOMs better.
            try
            {
                // Expression appended to "document." for the scroll script. The script only
                // scrolls; the element itself is fetched by Selenium again at the end.
                var jsOptions = String.Empty;
                switch(options.By)
                {
                    case SearchOptions.SearchBy.Id:
                        // For Id "btnSave" the script run below is
                        // "document.getElementById('btnSave').scrollIntoView()".
                        jsOptions = "getElementById('" + options.Selector + "')";
                        break;
                    case SearchOptions.SearchBy.Name:
                        // Name becomes an attribute selector, so "q" is looked up as [name='q'].
                        jsOptions = "querySelector(\"[name='" + options.Selector + "']\")";
                        break;
                    case SearchOptions.SearchBy.CSS:
                        jsOptions = "querySelector(\"" + options.Selector + "\")";
                        break;
                    case SearchOptions.SearchBy.XPath:
                        // XPath is evaluated against the whole document and yields its first
                        // matching node.
                        jsOptions = "evaluate(\"" + options.Selector + "\", document, null, XPathResult.FIRST_ORDERED_NODE_TYPE, null).singleNodeValue";
                        break;
                    case SearchOptions.SearchBy.LinkText:
                        // In firefox, it's easier to get the element by looking for an element with a property called 'innerText' that matches the one we are looking for.
                        // In Chrome however, we need to evaluate the XPath. 
                        if (this.browser == Enums.Browser.Firefox)
                        {
                            // Scans every <a> element, scrolls the first one whose innerText
                            // equals the selector and stops. No expression is kept, so the generic
                            // scroll below is skipped for Firefox.
                            var jScript = "var elements = document.getElementsByTagName('a');" +
                                          "for (var i = 0; i < elements.length; i++)" +
                                          "{if (elements[i].innerText == \"" + options.Selector + "\") { elements[i].scrollIntoView(); break;}}";
                            driver.ExecuteScript(jScript);
                        } 
                        else 
                        {
                            // Matches elements nested directly under an <a> whose own text equals
                            // the selector, not the text of the <a> itself.
                            jsOptions = "evaluate('//a/*[text()=\"" + options.Selector + "\"]', document, null, XPathResult.FIRST_ORDERED_NODE_TYPE, null).singleNodeValue";
                        }
                        break;
                }

                // We then scroll into view in case it is not visible
                if (this.browser != Enums.Browser.Firefox)
                {
                    driver.ExecuteScript("document." + jsOptions + ".scrollIntoView()");
                }

            }
            catch (Exception jsex)
            {
                // Script errors are only logged; the retry below runs either way.
                Logger.GetLogger().LogDebug("Finding by JS failed: " + jsex.Message);
            }

            // Second and last Selenium attempt, made after the scroll; its exception reaches the
            // caller.
            return GetElementByPrivate(options.By, options.Selector, options.Row);
        }
    }

    /// <summary>
    /// Maps a strategy onto a lookup in the current search root. Any has no case here and ends in
    /// the default throw, so callers must resolve it first, as GetElementGeneric does.
    /// </summary>
    private IWebElement GetElementByPrivate(SearchOptions.SearchBy by, string selector, int row = -1)
    {
        switch (by)
        {
            case SearchOptions.SearchBy.Id:
                return context.FindElement(OpenQA.Selenium.By.Id(selector));
            case SearchOptions.SearchBy.Name:
                return context.FindElement(OpenQA.Selenium.By.Name(selector));
            case SearchOptions.SearchBy.CSS:
                return context.FindElement(OpenQA.Selenium.By.CssSelector(selector));
            case SearchOptions.SearchBy.XPath:
                return context.FindElement(OpenQA.Selenium.By.XPath(selector));
            case SearchOptions.SearchBy.LinkText:
                return context.FindElement(OpenQA.Selenium.By.LinkText(selector));
            case SearchOptions.SearchBy.Control:
                // Control names are resolved by the inspector script against the whole document;
                // the element is then fetched from the current search root by the returned Id.
                var result = FindControl(selector, row);
                // Id provided when a value is requested to further access its attributes
                if (seekingValue)
                {
                    value = result.Value;
                }

                return context.FindElement(OpenQA.Selenium.By.Id(result.Id));

            default:
                throw new Exception($"Invalid selector provided '{@by}'");
        }
    }

    /// <summary>
    ///     Waits for defined element according to defined options. Elements is present by default.
    /// </summary>
    internal void WaitBy(SearchOptions searchOptions, bool explicitWait = true)
    {
        WebDriverWait? w;
        if (explicitWait)
        {
            // Seconds become whole milliseconds, so the default 10 seconds gives a 10000 ms wait.
            // WebDriverWait then polls the condition until it holds, or throws when the time runs
            // out.
            w = new WebDriverWait(driver, TimeSpan.FromMilliseconds((int)(explicitWaitTimeout * 1000)));
        }
        else
        {
            w = new WebDriverWait(driver, TimeSpan.FromMilliseconds((int)(implicitWaitTimeout * 1000)));
        }

        // Enabled is honored only together with Visible; options with Enabled but not Visible fall
        // through to a plain presence check.
        if (searchOptions.Visible && !searchOptions.Enabled)
        {
            w.Until(visibleWD => IsElementVisible(searchOptions));
        }
        else if (searchOptions.Visible && searchOptions.Enabled)
        {
            w.Until(visibleWD => IsElementVisibleEnabled(searchOptions));
        }
        else
        {
            w.Until(presence => IsElementPresent(searchOptions));
        }
    }

    /// <summary>
    /// Returns every control the inspector script reports for the name, unlike FindControl, which
    /// keeps only the best match.
    /// </summary>
    internal List<InspectorResult> FindControls(string fullControlName, int row = -1)
    {
        List<InspectorResult>? controls;
        try
        {
            String? component = null;
            string formName = fullControlName;
            // A dotted name splits as component.name, so "Header.btnLogin" searches for btnLogin
            // inside component Header. Only the first two parts are used, and without a dot the
            // component stays null.
            if (fullControlName.Contains('.'))
            {
                string[] parts = fullControlName.Split('.');
                formName = parts[1];
                component = parts[0];
            }

            ControlNameFilterObject filter = new ControlNameFilterObject(formName, row, component);
            
            // The inspector script is injected again before every finder query built from the
            // filter.
            LoadJSFormInspectorFunction();
            string jsRequest = ControlNameHelper.GetFinderScript(filter);
            controls = ControlNameHelper.ParseResults(driver.ExecuteScript(jsRequest));
        }
        catch (Exception ex)
        {
            // Script and parsing failures are wrapped with the control name, keeping the original
            // exception as the inner one.
            throw new ControlNotFoundException("Control '" + fullControlName + "' not found.\n" + ex.Message, ex);
        }

        // A null parse result counts as not found; an empty list is returned as is.
        if (controls == null)
        {
            throw new ControlNotFoundException("Control '" + fullControlName + "' not found.");
        }

        return controls;
    }

    /// <summary>
    /// Runs the same query as FindControls, narrowed by FindBestResult to one result; a null best
    /// result becomes ControlNotFoundException.
    /// </summary>
    internal InspectorResult FindControl(string fullControlName, int row = -1)
    {
        InspectorResult? control;
        try
        {
            String? component = null;
            string formName = fullControlName;
            if (fullControlName.Contains('.'))
            {
                string[] parts = fullControlName.Split('.');
                formName = parts[1];
                component = parts[0];
            }

            ControlNameFilterObject filter = new ControlNameFilterObject(formName, row, component);
            
            LoadJSFormInspectorFunction();
            string jsRequest = ControlNameHelper.GetFinderScript(filter);
            List<InspectorResult> controls = ControlNameHelper.ParseResults(driver.ExecuteScript(jsRequest));
           
            //There might be several controls found, just to avoid matching with the document itself.
            control = ControlNameHelper.FindBestResult(controls, filter);
        }
        catch (Exception ex)
        {
            throw new ControlNotFoundException("Control '" + fullControlName + "' not found.\n" + ex.Message, ex);
        }

        if (control == null)
        {
            throw new ControlNotFoundException("Control '" + fullControlName + "' not found.");
        }

        return control;
    }

    /// <summary>
    /// Finds a table by name with the table finder script, falling back to broader queries. It then
    /// corrects Rows for grid-styled smart tables from their inline style.
    /// </summary>
    internal InspectorResult FindTable(string fullTableControlName, int row = -1)
    { 
        InspectorResult? table;
        try
        {
            String? component = null;
            string tableName = fullTableControlName;
            if (fullTableControlName.Contains('.'))
            {
                string[] parts = fullTableControlName.Split('.');
                tableName = parts[1];
                component = parts[0];
            }

            // Name and component are split the same way as in FindControl.
            ControlNameFilterObject filter =
                new ControlNameFilterObject(tableName, row, component, true);

            LoadJSFormInspectorFunction();
            string jsRequest = ControlNameHelper.GetTableFinderScript(filter);

            List<InspectorResult> controls = ControlNameHelper.ParseResults(driver.ExecuteScript(jsRequest));

            //There might be several controls found, just to avoid matching with the document itself.
            table = ControlNameHelper.FindBestResult(controls, filter);

            // If nothing was found inside the web component, we try again without it.
            // Otherwise we fall back to the generic control finder.
            if (table == null)
            {
                if (!string.IsNullOrEmpty(filter.WebComponent))
                {
                    filter.WebComponent = null;
                    jsRequest = ControlNameHelper.GetTableFinderScript(filter);
                    controls = ControlNameHelper.ParseResults(driver.ExecuteScript(jsRequest));
                    filter.WebComponent = component; // Restore the component name
                }
                else
                {
                    jsRequest = ControlNameHelper.GetFinderScript(filter);
                    controls = ControlNameHelper.ParseResults(driver.ExecuteScript(jsRequest));
                }

                // Both retries are ranked with a filter that still names the component, since it
                // was restored above.
                table = ControlNameHelper.FindBestResult(controls, filter);
            }

            if (table != null)
            {
                // We validate that the grid_empowerer.js class is not overriding the table
                var tableElem = driver.FindElement(OpenQA.Selenium.By.Id(table.Id));
                if (Utils.IsSmartTable(tableElem))
                {
                    var tableStyle = tableElem.GetAttribute("style");
                    if (tableStyle.Contains("grid-template-rows:"))
                    {
                        // Counts the track sizes listed in the inline grid-template-rows value.
                        // For "display: grid; grid-template-rows: 40px 40px 40px;" the text up to
                        // the next ';' trims to "40px 40px 40px", giving 3 rows.
                        var rows = tableStyle.Split(new[] { "grid-template-rows:" }, StringSplitOptions.None)[1].Split(';')[0].Trim().Split(' ').Length;
                        // Rows holds what the script counted before this point. If that is not a
                        // multiple of the grid row count, for example 10 against 3, a warning is
                        // logged; the grid count replaces it regardless.
                        if (table.Rows % rows != 0)
                        {
                            Logger.GetLogger().LogWarn($"SmartTable rows count might not be accurate. Found {table.Rows} cells and {rows} rows.");
                        }
                        table.Rows = rows;
                    }
                }
                else if (Utils.IsCanvasTable(tableElem))
                {
                    // Canvas tables keep the count the script reported; only a warning is logged.
                    Logger.GetLogger().LogWarn($"Canvas tables are not supported to get rows count. Returned cells count instead.");
                }

                // A negative count on a table with an Id is reported as zero rows.
                if (!string.IsNullOrEmpty(table.Id) && table.Rows < 0)
                {
                    table.Rows = 0;
                }
            }
        }
        catch (Exception ex)
        {
            throw new ControlNotFoundException("Table '" + fullTableControlName + "' not found.\n" + ex.Message, ex);
        }

        if (table == null)
        {
            throw new ControlNotFoundException("Table '" + fullTableControlName + "' not found.");
        }

        return table;
    }

    /// <summary>
    /// Reads gxtest_forminspector.js from the executing assembly's directory once, then runs it in
    /// the page on every call. A page load drops scripts injected earlier, so running it each time
    /// keeps it available after navigation.
    /// </summary>
    internal void LoadJSFormInspectorFunction()
    {
        if (string.IsNullOrEmpty(byControlNameJS))
        {
            byControlNameJS = File.ReadAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "gxtest_forminspector.js"));
        }

        driver.ExecuteScript(byControlNameJS);
    }

    /// <summary>
    /// Presence probe for WaitBy: any failure, including a missing element, counts as not present.
    /// It searches the current search root and, for control names, runs the inspector query on
    /// every poll.
    /// </summary>
    internal bool IsElementPresent(SearchOptions options)
    {
        try
        {
            return GetElementByPrivate(options.By, options.Selector, options.Row) != null;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// For a control name, the first poll resolves it through the inspector and requires the
    /// inspector's Enabled flag. It also rewrites the caller's options to By=Id with the resolved
    /// Id. Later polls, and any later use of that options object, then go straight to the Id and
    /// check only the element's own Displayed and Enabled.
    /// </summary>
    private bool IsElementVisibleEnabled(SearchOptions options)
    {
        try
        {
            string selector = options.Selector;
            bool enabled = true;
            if (options.By == SearchOptions.SearchBy.Control)
            {
                InspectorResult result = FindControl(options.Selector, options.Row);
                options.Selector = result.Id;
                options.By = SearchOptions.SearchBy.Id;
                enabled = result.Enabled;
            }

            IWebElement element = GetElementByPrivate(options.By, options.Selector, options.Row);
            return enabled && element.Displayed && element.Enabled;
        }
        catch (StaleElementReferenceException)
        {
            return false;
        }
    }

    /// <summary>
    /// Visibility probe; only a stale reference is turned into false, and other lookup errors
    /// propagate to the WebDriverWait polling it.
    /// </summary>
    internal bool IsElementVisible(SearchOptions options)
    {
        try
        {
            return GetElementByPrivate(options.By, options.Selector, options.Row).Displayed;
        }
        catch (StaleElementReferenceException)
        {
            return false;
        }
    }

    /// <summary>
    /// Runs an ordinary Find with seekingValue on and returns what the Control branch stored. A
    /// selector resolved by any other strategy leaves value empty, so the result is an empty
    /// string. With SearchBy.Any the control-name attempt comes first, so a control match supplies
    /// its value.
    /// </summary>
    internal string GetElementValue(SearchOptions.SearchBy by, string selector, int row = -1)
    {
        seekingValue = true;
        // Clears the previous result so a non-control match cannot return a stale value.
        value = string.Empty;
        Find(by, selector, row);
        seekingValue = false;

        return value;
    }
}
