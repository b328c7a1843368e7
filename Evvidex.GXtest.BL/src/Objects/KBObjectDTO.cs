/*
 * Abstract base for DTOs that describe knowledge-base objects by name, Guid and parent DTO. Each
 * subclass supplies its own equality and its conversion into a live KBObject under a given model
 * and parent.
 */
using System;
using System.Collections.Generic;
using Artech.Architecture.Common.Objects;

namespace Evvidex.GXtest.BL.Objects
{
    public abstract class KBObjectDTO
    {
        public string Name { get; set; }
        public Guid Guid { get; set; }

        public KBObjectDTO Parent { get; set; }

        public abstract KBObject ToKBObject(KBModel model, KBObject parent);

        public override int GetHashCode()
        {
            var hashCode = -1885422961;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            hashCode = hashCode * -1521134295 + EqualityComparer<Guid>.Default.GetHashCode(Guid);
            // The parent's hash recurses up the parent chain, and a null Parent contributes 0.
            hashCode = hashCode * -1521134295 + EqualityComparer<KBObjectDTO>.Default.GetHashCode(Parent);
            return hashCode;
        }

        public abstract override bool Equals(object obj);
    }
}
