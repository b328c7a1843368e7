// Stand-in for the Transaction and Web Panel objects of the GeneXus SDK (Artech.Genexus.Common.Objects).
using System;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;
using Artech.Genexus.Common.Parts;

namespace Artech.Genexus.Common.Objects
{
    /// <summary>
    /// A transaction: attributes (Structure), rules, variables, web form, and the business-component flag
    /// (property idISBUSINESSCOMPONENT). Properties GenerateObject (bool, true) and UsedTo (string) are read by TRN.
    /// </summary>
    [KBObjectDescriptor("6a3c1f8e-2b4d-4e5f-9a01-000000000004", "Transaction", "Transaction", null, ObjectTypeFlags.None)]
    [KBObjectComposition(true, typeof(TransactionStructurePart), typeof(RulesPart), typeof(VariablesPart), typeof(WebFormPart), typeof(DocumentationPart))]
    public class Transaction : KBObject
    {
        public const string BusinessComponentProperty = "idISBUSINESSCOMPONENT";

        public Transaction(KBModel model) : base(model, ObjClass.Transaction) { }

        public TransactionStructurePart Structure => Parts.Get<TransactionStructurePart>();
        public RulesPart Rules => Parts.Get<RulesPart>();
        public VariablesPart Variables => Parts.Get<VariablesPart>();
        public WebFormPart WebForm => Parts.Get<WebFormPart>();

        public bool IsBusinessComponent
        {
            get { return GetPropertyValue<bool>(BusinessComponentProperty); }
            set { SetPropertyValue(BusinessComponentProperty, value); }
        }

        public static Transaction Get(KBModel model, QualifiedName name) => model.GetObjects<Transaction>().Get(name);
        public static Transaction Get(KBModel model, Guid guid) => model.GetObjects<Transaction>().Get(guid);

        protected override void ExtendObjectPropertyDefinition(PropertiesDefinition props)
        {
            base.ExtendObjectPropertyDefinition(props);
            props.AddDefinition(BusinessComponentProperty, typeof(bool), false);
            props.AddDefinition("GenerateObject", typeof(bool), true);
            props.AddDefinition("UsedTo", typeof(string), string.Empty);
        }
    }

    /// <summary>A web panel: its web form's controls, rules, variables and events source.</summary>
    [KBObjectDescriptor("6a3c1f8e-2b4d-4e5f-9a01-000000000005", "WebPanel", "Web Panel", null, ObjectTypeFlags.None)]
    [KBObjectComposition(true, typeof(WebFormPart), typeof(RulesPart), typeof(VariablesPart), typeof(ProcedurePart), typeof(DocumentationPart))]
    public class WebPanel : KBObject
    {
        public WebPanel(KBModel model) : base(model, ObjClass.WebPanel) { }

        /// <summary>The kind of web panel: "WebPanel", "WebComponent" or "MasterPage".</summary>
        public string TypeName { get; set; } = "WebPanel";

        public WebFormPart WebForm => Parts.Get<WebFormPart>();
        public RulesPart Rules => Parts.Get<RulesPart>();
        public VariablesPart Variables => Parts.Get<VariablesPart>();
        /// <summary>The events source.</summary>
        public ProcedurePart Events => Parts.Get<ProcedurePart>();

        public static WebPanel Get(KBModel model, QualifiedName name) => model.GetObjects<WebPanel>().Get(name);
    }
}
