// Stand-in for the variables part of GeneXus objects in the GeneXus SDK (Artech.Genexus.Common.Parts).
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Types;
using Artech.Udm.Framework;
using Artech.Udm.Framework.References;

namespace Artech.Genexus.Common.Parts
{
    public class VariablesPart : KBObjectPart
    {
        public static readonly Guid PartType = new Guid("9b1e0c2d-3f4a-4b5c-8d6e-000000000005");

        public VariablesPart(KBObject kbObject) : base(PartType, kbObject) { }

        public List<Variable> Variables { get; } = new List<Variable>();

        /// <summary>Adds the variable, replacing one of the same name.</summary>
        public void Add(Variable variable)
        {
            Variables.RemoveAll(v => string.Equals(v.Name, variable.Name, StringComparison.OrdinalIgnoreCase));
            Variables.Add(variable);
            SetModeModified(Modification.Update, variable);
        }

        public void Remove(Variable variable)
        {
            Variables.Remove(variable);
            SetModeModified(Modification.Update, variable);
        }

        public Variable Get(string name) => Variables.FirstOrDefault(v => string.Equals(v.Name, name?.TrimStart('&'), StringComparison.OrdinalIgnoreCase));

        /// <summary>Adds a variable of a type given as text: "Numeric(10.2)", "Character(20)", "Date", "Customer" (an SDT), "Webdriver, GXtest"...</summary>
        public Variable Add(string name, string dataType, bool isCollection = false)
        {
            Variable variable = new Variable(name, this);
            DataType.ParseInto(Model, dataType, variable);
            variable.IsCollection = isCollection;
            Add(variable);
            return variable;
        }

        public override IEnumerable<EntityReference> GetPartReferences()
        {
            foreach (Variable variable in Variables)
            {
                EntityKey target = (variable.GetPropertyValue(TypedElement.CustomTypeProperty) as AttCustomType)?.ObjectKey
                                   ?? variable.DomainBasedOn?.Key ?? variable.AttributeBasedOn?.Key;
                if (target != null)
                    yield return new EntityReference(Model, Key, target, 1, ReferenceType.Type);
            }
        }
    }
}
