// Stand-in for a part of a KB object in the GeneXus SDK (Artech.Architecture.Common.Objects), with its binary data round trip.
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Common;
using Artech.Common.Properties;
using Artech.Udm.Framework;
using Artech.Udm.Framework.References;

namespace Artech.Architecture.Common.Objects
{
    public class KBObjectPart : PropertiesObject
    {
        public KBObjectPart(Guid type, KBObject kbObject)
        {
            Type = type;
            KBObject = kbObject;
        }

        public Guid Type { get; }
        public KBObject KBObject { get; }
        public KBModel Model => KBObject?.Model;

        /// <summary>The key of the object the part belongs to.</summary>
        public EntityKey Key => KBObject?.Key;

        public Modification LastModification { get; private set; }

        public void SetModeModified(Modification modification, object data)
        {
            LastModification = modification;
            if (KBObject != null)
                KBObject.Dirty = true;
        }

        /// <summary>The part's data as the KB stores it (what SerializeData writes).</summary>
        public byte[] GetData() => SerializeData();

        /// <summary>Loads the part from data the KB stored, as a stream.</summary>
        public bool LoadData(BinaryStream data) => DeserializeData(data);

        /// <summary>Loads the part from data the KB stored, as bytes.</summary>
        public void LoadData(byte[] data) => DeserializeData(data);

        protected virtual bool DeserializeData(BinaryStream data)
        {
            return false;
        }

        protected virtual void DeserializeData(byte[] data)
        {
        }

        protected virtual byte[] SerializeData()
        {
            return new byte[0];
        }

        public virtual IEnumerable<EntityReference> GetPartReferences()
        {
            return Enumerable.Empty<EntityReference>();
        }
    }
}
