// Stand-in for a variable of a KB object in the GeneXus SDK (Artech.Genexus.Common).
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Parts;

namespace Artech.Genexus.Common
{
    public class Variable : TypedElement
    {
        public Variable(VariablesPart part)
        {
            Part = part;
            Length = 4;
        }

        public Variable(string name, VariablesPart part) : this(part)
        {
            Name = name;
        }

        public VariablesPart Part { get; }
        public KBObject KBObject => Part?.KBObject;
        public override KBModel Model => Part?.Model;
    }
}
