// Stand-in for a parameter of an object's signature in the GeneXus SDK (Artech.Genexus.Common.Objects).
using Artech.Genexus.Common.CustomTypes;

namespace Artech.Genexus.Common.Objects
{
    public class Parameter
    {
        public Parameter(ITypedObject obj, string name, RuleDefinition.ParameterAccess accessor, bool isAttribute)
        {
            Object = obj;
            Name = name;
            Accessor = accessor;
            IsAttribute = isAttribute;
        }

        /// <summary>The variable or attribute the parameter stands for (null when the parm rule names an undefined variable).</summary>
        public ITypedObject Object { get; }
        public string Name { get; }
        public RuleDefinition.ParameterAccess Accessor { get; }
        public bool IsAttribute { get; }
        public bool IsCollection => Object != null && Object.IsCollection;

        public override string ToString() => Accessor + ":" + (IsAttribute ? string.Empty : "&") + Name;
    }
}
