// Stand-in for the typed elements of the GeneXus SDK (Artech.Genexus.Common): variables and SDT items, with their data type.
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Types;

namespace Artech.Genexus.Common
{
    /// <summary>What a parameter stands for: a variable or an attribute.</summary>
    public interface ITypedObject
    {
        string Name { get; }
        eDBType Type { get; }
        int Length { get; }
        int Decimals { get; }
        bool Signed { get; }
        bool IsCollection { get; }
        KBModel Model { get; }
    }

    /// <summary>
    /// A named element with a GeneXus data type. Its properties: DataTypeString (the type as text, e.g. "Numeric(4.0)",
    /// "Customer" or "Webdriver, GXtest"), ATTCUSTOMTYPE (the object that gives a composite type), idDATEFORMAT, idHOURFORMAT.
    /// Basing it on a domain or an attribute takes their type.
    /// </summary>
    public abstract class TypedElement : PropertiesObject, ITypedObject
    {
        public const string DataTypeStringProperty = "DataTypeString";
        public const string CustomTypeProperty = "ATTCUSTOMTYPE";
        private Domain domainBasedOn;
        private Attribute attributeBasedOn;

        public string Name { get; set; }
        public string Description { get; set; }
        public eDBType Type { get; set; }
        public int Length { get; set; }
        public int Decimals { get; set; }
        public bool Signed { get; set; }
        public bool IsCollection { get; set; }
        public abstract KBModel Model { get; }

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
                    ResetProperty(DataTypeStringProperty);
                }
            }
        }

        public Attribute AttributeBasedOn
        {
            get { return attributeBasedOn; }
            set
            {
                attributeBasedOn = value;
                if (value != null)
                {
                    Type = value.Type;
                    Length = value.Length;
                    Decimals = value.Decimals;
                    Signed = value.Signed;
                    domainBasedOn = value.DomainBasedOn;
                    ResetProperty(DataTypeStringProperty);
                }
            }
        }

        protected override void ExtendObjectPropertyDefinition(PropertiesDefinition props)
        {
            base.ExtendObjectPropertyDefinition(props);
            PropDefinition dataTypeString = props.AddDefinition(DataTypeStringProperty, typeof(string), null);
            dataTypeString.Resolvers.Add(new DataTypeStringResolver());
            props.AddDefinition(CustomTypeProperty, typeof(AttCustomType), null);
            props.AddDefinition("idDATEFORMAT", typeof(string), "idDATEFORMAT_DEFAULT");
            props.AddDefinition("idHOURFORMAT", typeof(string), "idHOURFORMAT_DEFAULT");
        }

        public override string ToString() => Name + " : " + DataType.ToText(this);

        private class DataTypeStringResolver : IDefaultResolver
        {
            public string[] GetDependencies() => new string[0];

            public bool GetDefaultValue(IPropertyBag properties, out object value)
            {
                value = ((PropertyManager)properties).Owner is TypedElement element ? DataType.ToText(element) : null;
                return value != null;
            }
        }
    }
}
