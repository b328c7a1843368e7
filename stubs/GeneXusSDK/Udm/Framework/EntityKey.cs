// Stand-in for the entity key of the GeneXus SDK (Artech.Udm.Framework): an object's kind and number within a model.
using System;

namespace Artech.Udm.Framework
{
    public class EntityKey : IEquatable<EntityKey>
    {
        public EntityKey(Guid type, int id)
        {
            Type = type;
            Id = id;
        }

        public EntityKey(EntityKey other) : this(other.Type, other.Id)
        {
        }

        public Guid Type { get; }
        public int Id { get; }

        /// <summary>Parses the "type:id" text that ToString writes.</summary>
        public static bool TryParse(string text, out EntityKey key)
        {
            key = null;
            if (string.IsNullOrEmpty(text))
                return false;
            int separator = text.LastIndexOf(':');
            if (separator <= 0 || !Guid.TryParse(text.Substring(0, separator), out Guid type) || !int.TryParse(text.Substring(separator + 1), out int id))
                return false;
            key = new EntityKey(type, id);
            return true;
        }

        public bool Equals(EntityKey other) => !ReferenceEquals(other, null) && other.Type == Type && other.Id == Id;
        public override bool Equals(object obj) => Equals(obj as EntityKey);
        public override int GetHashCode() => Type.GetHashCode() ^ Id;
        public static bool operator ==(EntityKey a, EntityKey b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        public static bool operator !=(EntityKey a, EntityKey b) => !(a == b);
        public override string ToString() => Type + ":" + Id;
    }

    public enum Modification
    {
        None,
        Insert,
        Update,
        Delete
    }

    /// <summary>A scope in which read values may be cached; the stand-in reads live values.</summary>
    public class ScopedValuesCache : IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>A stored element of the model (what a KB object is): its key, its name, and saving it.</summary>
    public interface Entity
    {
        EntityKey Key { get; }
        string Name { get; }
        void Save();
    }
}
