using Evvidex.GXtest.BL.GXObjects;
using Artech.Architecture.UI.Framework.ModelExplorer.Nodes;

namespace Evvidex.GXtest.UI.ModelTreeNodes
{
    /// <summary>
    /// Model tree node for a single test suite
    /// </summary>
    class TestSuiteNode : ObjectNode
    {
        public TestSuiteNode(TestSuite tests) : base(tests, false)
        {
        }

        /// <summary>
        /// Creates the nodes for the test suites
        /// </summary>
        public class Factory : IObjectNodeFactory<TestSuite, TestSuiteNode>
        {
            /// <summary>
            /// Explicit interface implementation, reachable only through IObjectNodeFactory, as the
            /// ObjectsNode factory parameter uses it.
            /// </summary>
            TestSuiteNode IObjectNodeFactory<TestSuite, TestSuiteNode>.CreateNode(TestSuite tests)
            {
                return new TestSuiteNode(tests);
            }
        }
    }
}
