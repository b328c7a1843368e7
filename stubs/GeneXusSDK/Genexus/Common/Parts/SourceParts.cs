// Stand-in for the source parts of GeneXus objects in the GeneXus SDK (Artech.Genexus.Common.Parts): source, rules, documentation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;
using Artech.Udm.Framework;
using Artech.Udm.Framework.References;

namespace Artech.Genexus.Common.Parts
{
    /// <summary>A part made of source text; it refers to the KB objects its code names.</summary>
    public abstract class SourcePart : KBObjectPart
    {
        private string source = string.Empty;

        protected SourcePart(Guid type, KBObject kbObject) : base(type, kbObject) { }

        public string Source
        {
            get { return source; }
            set { source = value ?? string.Empty; SetModeModified(Modification.Update, null); }
        }

        protected override byte[] SerializeData() => System.Text.Encoding.UTF8.GetBytes(Source);
        protected override void DeserializeData(byte[] data) => Source = System.Text.Encoding.UTF8.GetString(data ?? new byte[0]);

        public override IEnumerable<EntityReference> GetPartReferences() => SourceReferences.Find(this, Source);
    }

    public class ProcedurePart : SourcePart
    {
        public static readonly Guid PartType = new Guid("9b1e0c2d-3f4a-4b5c-8d6e-000000000001");
        public ProcedurePart(KBObject kbObject) : base(PartType, kbObject) { }
    }

    public class DataProviderSourcePart : SourcePart
    {
        public static readonly Guid PartType = new Guid("9b1e0c2d-3f4a-4b5c-8d6e-000000000002");
        public DataProviderSourcePart(KBObject kbObject) : base(PartType, kbObject) { }
    }

    public class DocumentationPart : SourcePart
    {
        public static readonly Guid PartType = new Guid("9b1e0c2d-3f4a-4b5c-8d6e-000000000003");
        public DocumentationPart(KBObject kbObject) : base(PartType, kbObject) { }
        public override IEnumerable<EntityReference> GetPartReferences() => Enumerable.Empty<EntityReference>();
    }

    /// <summary>The rules of an object; its parm rule gives the object's signature.</summary>
    public class RulesPart : SourcePart
    {
        public static readonly Guid PartType = new Guid("9b1e0c2d-3f4a-4b5c-8d6e-000000000004");
        private static readonly Regex ParmRule = new Regex(@"\bparm\s*\((?<args>[^)]*)\)", RegexOptions.IgnoreCase);
        private static readonly Regex ParmArg = new Regex(@"^(?:(?<access>inout|in|out)\s*:\s*)?(?<var>&)?(?<name>\w+)$", RegexOptions.IgnoreCase);

        public RulesPart(KBObject kbObject) : base(PartType, kbObject) { }

        /// <summary>The signatures of the object, read from its parm rule (none without one).</summary>
        public List<Signature> Signatures
        {
            get
            {
                List<Signature> signatures = new List<Signature>();
                Match match = ParmRule.Match(SourceReferences.StripComments(Source));
                if (!match.Success)
                    return signatures;
                List<Parameter> parameters = new List<Parameter>();
                foreach (string rawArg in match.Groups["args"].Value.Split(','))
                {
                    string arg = rawArg.Trim();
                    if (arg.Length == 0)
                        continue;
                    Match argMatch = ParmArg.Match(arg);
                    if (!argMatch.Success)
                        throw new FormatException($"Parm rule of {KBObject.GetFullName()}: '{arg}' is not a parameter.");
                    RuleDefinition.ParameterAccess access = RuleDefinition.ParameterAccess.PARM_INOUT;
                    switch (argMatch.Groups["access"].Value.ToLowerInvariant())
                    {
                        case "in": access = RuleDefinition.ParameterAccess.PARM_IN; break;
                        case "out": access = RuleDefinition.ParameterAccess.PARM_OUT; break;
                    }
                    string name = argMatch.Groups["name"].Value;
                    if (argMatch.Groups["var"].Success)
                    {
                        Variable variable = KBObject.Parts.Get<VariablesPart>()?.Get(name);
                        parameters.Add(new Parameter(variable, variable?.Name ?? name, access, false));
                    }
                    else
                    {
                        Objects.Attribute attribute = Objects.Attribute.Get(Model, name);
                        parameters.Add(new Parameter(attribute, attribute?.Name ?? name, access, true));
                    }
                }
                signatures.Add(new Signature(parameters));
                return signatures;
            }
        }
    }

    public class Signature
    {
        public Signature(List<Parameter> parameters)
        {
            Parameters = parameters;
        }

        public List<Parameter> Parameters { get; }
        public int ParametersCount => Parameters.Count;
    }

    /// <summary>Finds the KB objects a piece of code names (calls, types, "Name.Call()", "Module.Name").</summary>
    internal static class SourceReferences
    {
        private static readonly Regex Comments = new Regex(@"//[^\n]*|/\*.*?\*/", RegexOptions.Singleline);
        private static readonly Regex Strings = new Regex(@"""[^""\n]*""|'[^'\n]*'");
        private static readonly Regex Names = new Regex(@"(?<![&\w.!])[A-Za-z_]\w*(?:\.[A-Za-z_]\w*)*");

        public static string StripComments(string text) => Comments.Replace(text ?? string.Empty, " ");

        public static IEnumerable<EntityReference> Find(KBObjectPart part, string text)
        {
            KBObject owner = part.KBObject;
            if (owner == null || string.IsNullOrWhiteSpace(text))
                return Enumerable.Empty<EntityReference>();
            string code = Strings.Replace(StripComments(text), " ");
            Module module = owner.Module ?? owner.Model.RootModule;
            HashSet<EntityKey> found = new HashSet<EntityKey>();
            List<EntityReference> references = new List<EntityReference>();
            foreach (string name in Names.Matches(code).Cast<Match>().Select(m => m.Value).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                string[] segments = name.Split('.');
                for (int count = segments.Length; count > 0; count--)
                {
                    string candidate = string.Join(".", segments.Take(count));
                    if (owner.Model.Objects.ResolveName(module, null, candidate, out ResolveResult result) ||
                        owner.Model.Objects.ResolveName(owner.Model.RootModule, null, candidate, out result))
                    {
                        KBObject target = result.Match;
                        if (target != owner && !(target is Module) && !(target is Folder) && found.Add(target.Key))
                            references.Add(new EntityReference(owner.Model, owner.Key, target.Key, 1, ReferenceType.Call));
                        break;
                    }
                }
            }
            return references;
        }
    }
}
