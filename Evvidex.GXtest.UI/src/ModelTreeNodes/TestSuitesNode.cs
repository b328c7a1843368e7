using Evvidex.GXtest.BL.GXObjects;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.UI.Framework.ModelExplorer.Nodes;

namespace Evvidex.GXtest.UI.ModelTreeNodes
{
    /// <summary>
    /// Model tree node that groups all the test suites
    /// </summary>
    class TestSuitesNode : ObjectsNode<TestSuite, TestSuiteNode, TestSuiteNode.Factory>
    {
        /// <summary>
        /// The group icon comes from the TestSuite descriptor, matching the suite nodes.
        /// </summary>
        public TestSuitesNode() : base("Test Suites", KBObjectDescriptor.Get<TestSuite>().Icon)
        {
        }
    }
}
