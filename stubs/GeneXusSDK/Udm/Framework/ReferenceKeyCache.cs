// Stand-in for the reference cache of the GeneXus SDK (Artech.Udm.Framework): references computed from the objects' parts.
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Udm.Framework.References;

namespace Artech.Udm.Framework
{
    public class EntityKeyReference
    {
        public EntityKeyReference(EntityKey key, ReferenceType type)
        {
            Key = key;
            Type = type;
        }

        /// <summary>The object at the other end of the reference.</summary>
        public EntityKey Key { get; }
        public ReferenceType Type { get; }
    }

    /// <summary>Answers which objects an object refers to, and which refer to it, from the parts' references of the model's objects.</summary>
    public class ReferenceKeyCache
    {
        private readonly KBModel model;

        public ReferenceKeyCache(KBModel model)
        {
            this.model = model;
        }

        public IEnumerable<EntityKeyReference> GetReferencesFrom(EntityKey key)
        {
            KBObject obj = model.Objects.Get(key);
            if (obj == null)
                return Enumerable.Empty<EntityKeyReference>();
            return obj.GetReferences()
                      .Where(r => r.To != null && r.To != key)
                      .GroupBy(r => r.To)
                      .Select(g => new EntityKeyReference(g.Key, g.First().Type))
                      .ToList();
        }

        public IEnumerable<EntityKeyReference> GetReferencesTo(EntityKey key)
        {
            List<EntityKeyReference> result = new List<EntityKeyReference>();
            foreach (KBObject obj in model.Objects.ToList())
            {
                EntityReference reference = obj.GetReferences().FirstOrDefault(r => r.To == key && obj.Key != key);
                if (reference != null)
                    result.Add(new EntityKeyReference(obj.Key, reference.Type));
            }
            return result;
        }
    }
}
