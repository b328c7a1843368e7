namespace Evvidex.GXtest.UI.Editors.TestSuiteStructure
{
    /// <summary>
    /// Static class to hold the keys for certain images 
    /// </summary>
    static class ItemImage
    {
        /// <summary>
        /// The root item key
        /// </summary>
        public static readonly string Root = ItemKind.Root.Id;

    }
}
