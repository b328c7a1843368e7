// Stand-in for the SDT (structured data type) object of the GeneXus SDK (Artech.Genexus.Common.Objects).
using System;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Parts;
using Artech.Genexus.Common.Parts.SDT;

namespace Artech.Genexus.Common.Objects
{
    /// <summary>An SDT: its structure's root level holds items and sub-levels (sdt.SDTStructure.Root.AddItem / AddLevel).</summary>
    [KBObjectDescriptor("6a3c1f8e-2b4d-4e5f-9a01-000000000003", "SDT", "Structured Data Type", null, ObjectTypeFlags.None)]
    [KBObjectComposition(true, typeof(SDTStructurePart), typeof(DocumentationPart))]
    public class SDT : KBObject
    {
        public SDT(KBModel model) : base(model, ObjClass.SDT) { }

        public SDTStructurePart SDTStructure => Parts.Get<SDTStructurePart>();

        public static SDT Get(KBModel model, QualifiedName name) => model.GetObjects<SDT>().Get(name);
        public static SDT Get(KBModel model, Guid guid) => model.GetObjects<SDT>().Get(guid);
    }
}
