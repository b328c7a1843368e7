// Stand-in for the Procedure and Data Provider objects of the GeneXus SDK (Artech.Genexus.Common.Objects).
using System;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Parts;

namespace Artech.Genexus.Common.Objects
{
    /// <summary>A procedure: source, rules (the parm rule gives its parameters) and variables. Properties: IsMain (bool).</summary>
    [KBObjectDescriptor("6a3c1f8e-2b4d-4e5f-9a01-000000000001", "Procedure", "Procedure", null, ObjectTypeFlags.None)]
    [KBObjectComposition(true, typeof(ProcedurePart), typeof(RulesPart), typeof(VariablesPart), typeof(DocumentationPart))]
    public class Procedure : KBObject
    {
        public Procedure(KBModel model) : base(model, ObjClass.Procedure) { }

        public ProcedurePart ProcedurePart => Parts.Get<ProcedurePart>();
        public RulesPart Rules => Parts.Get<RulesPart>();
        public VariablesPart Variables => Parts.Get<VariablesPart>();

        public static Procedure Get(KBModel model, QualifiedName name) => model.GetObjects<Procedure>().Get(name);
        public static Procedure Get(KBModel model, Guid guid) => model.GetObjects<Procedure>().Get(guid);

        protected override void ExtendObjectPropertyDefinition(PropertiesDefinition props)
        {
            base.ExtendObjectPropertyDefinition(props);
            props.AddDefinition("IsMain", typeof(bool), false);
        }
    }

    /// <summary>A data provider: source, rules, variables and its output (properties OutputSDT, OutputCollection, OutputCollectionName).</summary>
    [KBObjectDescriptor("6a3c1f8e-2b4d-4e5f-9a01-000000000002", "DataProvider", "Data Provider", null, ObjectTypeFlags.None)]
    [KBObjectComposition(true, typeof(DataProviderSourcePart), typeof(RulesPart), typeof(VariablesPart), typeof(DocumentationPart))]
    public class DataProvider : KBObject
    {
        public DataProvider(KBModel model) : base(model, ObjClass.DataProvider) { }

        public DataProviderSourcePart DataProviderSource => Parts.Get<DataProviderSourcePart>();
        public RulesPart Rules => Parts.Get<RulesPart>();
        public VariablesPart Variables => Parts.Get<VariablesPart>();

        public static DataProvider Get(KBModel model, QualifiedName name) => model.GetObjects<DataProvider>().Get(name);
        public static DataProvider Get(KBModel model, Guid guid) => model.GetObjects<DataProvider>().Get(guid);

        protected override void ExtendObjectPropertyDefinition(PropertiesDefinition props)
        {
            base.ExtendObjectPropertyDefinition(props);
            props.AddDefinition("OutputSDT", typeof(DataProviderOutputReference), null);
            props.AddDefinition("OutputCollection", typeof(bool), false);
            props.AddDefinition("OutputCollectionName", typeof(string), string.Empty);
            props.AddDefinition("DynTrnTransaction", typeof(KBObjectReference), null);
        }
    }
}
