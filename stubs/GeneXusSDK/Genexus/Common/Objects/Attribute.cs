// Stand-in for the Attribute, Domain, External Object and File objects of the GeneXus SDK (Artech.Genexus.Common.Objects).
using System;
using System.Linq;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Parts;
using Artech.Genexus.Common.Types;

namespace Artech.Genexus.Common.Objects
{
    /// <summary>An attribute (names are unique in the KB), of a basic type or based on a domain.</summary>
    [KBObjectDescriptor("6a3c1f8e-2b4d-4e5f-9a01-000000000006", "Attribute", "Attribute", null, ObjectTypeFlags.None, ModuleAssociation = ModuleAssociation.None)]
    public class Attribute : KBObject, ITypedObject
    {
        private Domain domainBasedOn;

        public Attribute(KBModel model) : base(model, ObjClass.Attribute) { }

        public new eDBType Type { get; set; }
        public int Length { get; set; }
        public int Decimals { get; set; }
        public bool Signed { get; set; }
        public bool IsCollection => false;

        public Domain DomainBasedOn
        {
            get { return domainBasedOn; }
            set
            {
                domainBasedOn = value;
                if (value != null)
                {
                    Type = value.Type;
                    Length = value.Length;
                    Decimals = value.Decimals;
                    Signed = value.Signed;
                }
            }
        }

        /// <summary>The attribute of that name (attributes belong to no module).</summary>
        public static Attribute Get(KBModel model, string name)
        {
            string objectName = new QualifiedName(name ?? string.Empty).ObjectName;
            return model.GetObjects<Attribute>().FirstOrDefault(a => string.Equals(a.Name, objectName, StringComparison.OrdinalIgnoreCase));
        }

    }

    /// <summary>A domain: a basic type, enumerated when it has values (property IDEnumDefinedValues).</summary>
    [KBObjectDescriptor("6a3c1f8e-2b4d-4e5f-9a01-000000000007", "Domain", "Domain", null, ObjectTypeFlags.None)]
    public class Domain : KBObject
    {
        public const string EnumValuesProperty = "IDEnumDefinedValues";

        public Domain(KBModel model) : base(model, ObjClass.Domain) { }

        public new eDBType Type { get; set; }
        public int Length { get; set; }
        public int Decimals { get; set; }
        public bool Signed { get; set; }

        public EnumValues EnumValues => GetPropertyValue<EnumValues>(EnumValuesProperty);

        public bool IsEnumerated => EnumValues != null && EnumValues.Values.Count > 0;

        /// <summary>Adds a value to the domain, which makes it enumerated.</summary>
        public EnumValue AddEnumValue(string name, string value, string description = null)
        {
            EnumValues values = EnumValues ?? new EnumValues();
            EnumValue enumValue = new EnumValue(name, value, description);
            values.Values.Add(enumValue);
            SetPropertyValue(EnumValuesProperty, values);
            return enumValue;
        }

        public static Domain Get(KBModel model, QualifiedName name) => model.GetObjects<Domain>().Get(name);

        protected override void ExtendObjectPropertyDefinition(PropertiesDefinition props)
        {
            base.ExtendObjectPropertyDefinition(props);
            props.AddDefinition(EnumValuesProperty, typeof(EnumValues), null);
        }
    }

    /// <summary>An external object (a type implemented outside the KB, e.g. the GXtest module's Webdriver).</summary>
    [KBObjectDescriptor("6a3c1f8e-2b4d-4e5f-9a01-000000000008", "ExternalObject", "External Object", null, ObjectTypeFlags.None)]
    [KBObjectComposition(true, typeof(DocumentationPart))]
    public class ExternalObject : KBObject
    {
        public ExternalObject(KBModel model) : base(model, ObjClass.ExternalObject) { }

        public static ExternalObject Get(KBModel model, QualifiedName name) => model.GetObjects<ExternalObject>().Get(name);
    }

    /// <summary>A file kept in the KB (its content in BlobPart); FILE reads and writes its extraction properties.</summary>
    [KBObjectDescriptor("6a3c1f8e-2b4d-4e5f-9a01-000000000009", "File", "File", null, ObjectTypeFlags.None)]
    [KBObjectComposition(true, typeof(BlobPart))]
    public class WikiFileKBObject : KBObject
    {
        public WikiFileKBObject(KBModel model) : base(model, ObjClass.WikiFileKBObject) { }

        public BlobPart BlobPart => Parts.Get<BlobPart>();

        public static WikiFileKBObject Get(KBModel model, QualifiedName name) => model.GetObjects<WikiFileKBObject>().Get(name);
    }
}
