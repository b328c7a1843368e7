// Run by Webdriver.WaitGeneXus through ExecuteScript: returns true when the page is ready
return document.readyState === 'complete';
