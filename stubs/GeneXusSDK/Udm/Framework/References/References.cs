// Stand-in for the entity references of the GeneXus SDK (Artech.Udm.Framework.References): which object refers to which.
using Artech.Architecture.Common.Objects;

namespace Artech.Udm.Framework.References
{
    public enum ReferenceType
    {
        None,
        Call,
        Type
    }

    public class EntityReference
    {
        public EntityReference(KBModel model, EntityKey from, EntityKey to, int linkType, ReferenceType type)
        {
            Model = model;
            From = from;
            To = to;
            LinkType = linkType;
            Type = type;
        }

        public KBModel Model { get; }
        public EntityKey From { get; }
        public EntityKey To { get; }
        public int LinkType { get; }
        public ReferenceType Type { get; }
    }
}
