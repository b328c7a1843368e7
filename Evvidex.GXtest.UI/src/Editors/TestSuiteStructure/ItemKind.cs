using Artech.Common.Controls.Editors;

namespace Evvidex.GXtest.UI.Editors.TestSuiteStructure
{
    /// <summary>
    /// Static class to hold the kind names for the structure items
    /// </summary>
    internal static class ItemKind
    {
        /// <summary>
        /// The definition of the RootItem for the Structure
        /// </summary>
        public static StructItemKind Root { get; }


        /// <summary>
        /// The definition of the Step item for the Structure
        /// </summary>
        public static StructItemKind Step { get; }


        /// <summary>
        /// Runs before the first use of Root, so ItemImage.Root always gets a built kind's Id.
        /// </summary>
        static ItemKind()
        {
            Root = new StructItemKind("Root");

            Step = new StructItemKind("Step");

            // Step is Root's only allowed child kind, and Step gets no children.
            Root.Children.AddRange(new[] { Step });
        }
    }
}
