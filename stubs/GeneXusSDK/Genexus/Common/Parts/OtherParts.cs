// Stand-in for the transaction structure, web form and file parts of the GeneXus SDK (Artech.Genexus.Common.Parts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Controls;
using Artech.Udm.Framework;
using Artech.Udm.Framework.References;

namespace Artech.Genexus.Common.Parts
{
    public class TransactionAttribute
    {
        public TransactionAttribute(Objects.Attribute attribute, bool isKey)
        {
            Attribute = attribute;
            IsKey = isKey;
        }

        public Objects.Attribute Attribute { get; }
        public bool IsKey { get; }
    }

    /// <summary>The attributes of a transaction (its first level), the keys first.</summary>
    public class TransactionStructurePart : KBObjectPart
    {
        public static readonly Guid PartType = new Guid("9b1e0c2d-3f4a-4b5c-8d6e-000000000007");

        public TransactionStructurePart(KBObject kbObject) : base(PartType, kbObject) { }

        public List<TransactionAttribute> Attributes { get; } = new List<TransactionAttribute>();

        public TransactionAttribute AddAttribute(Objects.Attribute attribute, bool isKey = false)
        {
            TransactionAttribute added = new TransactionAttribute(attribute, isKey);
            Attributes.Add(added);
            SetModeModified(Modification.Update, added);
            return added;
        }

        public override IEnumerable<EntityReference> GetPartReferences() =>
            Attributes.Select(a => new EntityReference(Model, Key, a.Attribute.Key, 1, ReferenceType.Type)).ToList();
    }

    /// <summary>The web form of a web panel or transaction: a tree of controls.</summary>
    public class WebFormPart : KBObjectPart
    {
        public static readonly Guid PartType = new Guid("9b1e0c2d-3f4a-4b5c-8d6e-000000000008");

        public WebFormPart(KBObject kbObject) : base(PartType, kbObject) { }

        /// <summary>The form's top-level controls.</summary>
        public List<GxControl> Controls { get; } = new List<GxControl>();

        public GxControl Add(GxControl control)
        {
            Controls.Add(control);
            SetModeModified(Modification.Update, control);
            return control;
        }

        /// <summary>Every control of the form, each before its children.</summary>
        public IEnumerable<GxControl> AllControls() => Controls.SelectMany(c => c.SelfAndDescendants());

        public override IEnumerable<EntityReference> GetPartReferences()
        {
            foreach (GxControl control in AllControls())
            {
                EntityKey target = (control.Properties.GetPropertyValue(GxControl.WebObjectProperty) as CustomTypes.WebComponentReference)?.EntityKey;
                if (target != null)
                    yield return new EntityReference(Model, Key, target, 1, ReferenceType.Call);
            }
        }
    }

    /// <summary>The content of a file object.</summary>
    public class BlobPart : KBObjectPart
    {
        public static readonly Guid PartType = new Guid("9b1e0c2d-3f4a-4b5c-8d6e-000000000009");

        public BlobPart(KBObject kbObject) : base(PartType, kbObject) { }

        public byte[] Data { get; set; } = new byte[0];
        public string FileName { get; set; }

        public void Load(string path)
        {
            Data = File.ReadAllBytes(path);
            FileName = Path.GetFileName(path);
            SetModeModified(Modification.Update, null);
        }

        protected override byte[] SerializeData() => Data;
        protected override void DeserializeData(byte[] data) => Data = data ?? new byte[0];
    }
}
