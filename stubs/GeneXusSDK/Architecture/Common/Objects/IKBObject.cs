// Stand-in for the KB object interfaces of the GeneXus SDK (Artech.Architecture.Common.Objects).
using System;
using System.Collections.Generic;
using Artech.Common.Properties;
using Artech.Udm.Framework;

namespace Artech.Architecture.Common.Objects
{
    /// <summary>A KB object; its properties are readable as a bag.</summary>
    public interface IKBObject : IPropertyBag
    {
        Guid Type { get; }
        string Name { get; }
        EntityKey Key { get; }
        KBModel Model { get; }
        Module Module { get; }
    }

    /// <summary>A KB object that holds other objects (a module or a folder).</summary>
    public interface IKBObjectParent
    {
        IEnumerable<KBObject> Objects { get; }
    }
}
