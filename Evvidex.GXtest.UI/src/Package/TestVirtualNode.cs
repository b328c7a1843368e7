/*
 * Model tree node that shows a given list of KB objects as its children, adding one object node
 * per object on top of the base nodes each time the node reloads.
 */
using Evvidex.GXtest.BL.Resources;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.ModelExplorer.Nodes;
using System.Collections.Generic;

namespace Evvidex.GXtest.UI.Package
{
    class TestVirtualNode : VirtualNode
    {

        List<KBObject> childNodes = new List<KBObject>();

        internal TestVirtualNode(List<KBObject> tests) : base("Unit Tests", Resources.unit_test, true)
        {
            // Keeps a reference to the caller's list rather than a copy, so later changes to that
            // list appear on the next reload.
            childNodes = tests;
        }

        protected override void ReloadNodes(List<IModelTreeNode> nodes)
        {
            base.ReloadNodes(nodes);
            foreach (KBObject i in this.childNodes)
            {
                nodes.Add(ObjectNode.Create(i, false));
            }
        }
    }
}
