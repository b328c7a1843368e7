/*
 * Describes how to find a page element: the kind of locator, its selector string, an optional row,
 * and flags for presence, enabled, visible and table state. The static factory only forwards to
 * the constructor.
 */
namespace Evvidex.GXtest.Webdriver
{
    internal class SearchOptions
    {
        internal enum SearchBy
        {
            Control,
            Id,
            Name,
            CSS,
            XPath,
            LinkText,
            Any
        }
        /// <summary>
        /// Present starts true, while Enabled, Visible and Table start false.
        /// </summary>
        internal bool Present { get; set; } = true;
        /// <summary>
        /// The constructor always overwrites this with its row argument, which also defaults to -1.
        /// </summary>
        internal int Row { get; set; } = -1;


        public SearchOptions(SearchBy by, string selector, int row = -1)
        {
            By = by;            
            Selector = selector;
            Row = row;
        }

        internal SearchBy By { get; set; }
        internal string Selector { get; set; }
        internal bool Enabled { get; set; }
        internal bool Visible { get; set; }
        internal bool Table { get; set; }

        public static SearchOptions CreateSearchOptions(SearchBy by, string selector, int row = -1)
        {
            return new SearchOptions(by, selector, row);
        }
    }
}
