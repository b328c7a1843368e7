// Stand-in for the knowledge-base import of the GeneXus SDK: reads the stand-in's export format into a model.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common.Properties;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;
using Artech.Genexus.Common.Parts.SDT;
using Artech.Genexus.Common.Types;

namespace Artech.Architecture.BL.Framework.Services
{
    /// <summary>
    /// Imports objects written as XML (any root element, e.g. &lt;Objects&gt; or &lt;ModulePackage&gt;):
    /// <code>
    /// &lt;Object type="Procedure|DataProvider|SDT|Transaction|WebPanel|Domain|Attribute|ExternalObject|Folder|Module" name="N" module="A.B"
    ///         dataType="Character(20)" businessComponent="true"&gt;
    ///   &lt;Property name="IsMain" value="true"/&gt;  &lt;Source&gt;...&lt;/Source&gt;  &lt;Rules&gt;parm(in:&amp;X);&lt;/Rules&gt;
    ///   &lt;Variable name="X" type="Numeric(4.0)" collection="false"/&gt;
    ///   &lt;Item name="F" type="Date"/&gt;  &lt;Level name="L" collection="true"&gt;&lt;Item .../&gt;&lt;/Level&gt;   (SDT)
    ///   &lt;Value name="Active" value="A" description="Active"/&gt;   (enumerated Domain)
    ///   &lt;Attribute name="CustomerId" key="true"/&gt;   (Transaction)
    /// &lt;/Object&gt;
    /// </code>
    /// Objects are created first and filled after, so they may refer to each other in any order.
    /// </summary>
    public static class KBImporter
    {
        public static List<KBObject> Import(string path, KBModel model, ImportOptions options)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            List<KeyValuePair<XmlElement, KBObject>> created = new List<KeyValuePair<XmlElement, KBObject>>();
            foreach (XmlElement element in doc.DocumentElement.SelectNodes("Object"))
                created.Add(new KeyValuePair<XmlElement, KBObject>(element, CreateOrReuse(element, model, options)));

            foreach (KeyValuePair<XmlElement, KBObject> pair in created)
                Fill(pair.Key, pair.Value, model);

            foreach (KeyValuePair<XmlElement, KBObject> pair in created)
            {
                pair.Value.IsReadOnly = options.ReadOnly;
                pair.Value.Save();
            }
            return created.Select(p => p.Value).ToList();
        }

        private static KBObject CreateOrReuse(XmlElement element, KBModel model, ImportOptions options)
        {
            string kind = element.GetAttribute("type");
            string name = element.GetAttribute("name");
            KBObjectDescriptor descriptor = KBObjectDescriptor.Get(kind) ?? throw new ArgumentException($"Unknown object kind '{kind}'.");
            string moduleName = element.HasAttribute("module") ? element.GetAttribute("module") : options.TargetModule;
            Module module = EnsureModule(model, moduleName);

            KBObject obj = model.Objects.FirstOrDefault(o => KBObjectCollection.IsOfKind(o, descriptor.Id) && new QualifiedName(module, name).Matches(o));
            if (obj != null && !options.Overwrite)
                return obj;
            if (obj == null)
            {
                obj = (KBObject)Activator.CreateInstance(descriptor.ObjectType, model);
                obj.Name = name;
                obj.Parent = module;
                if (Guid.TryParse(element.GetAttribute("guid"), out Guid guid))
                    obj.Guid = guid;
            }
            obj.Description = element.GetAttribute("description");
            SetType(element, obj);
            obj.Save();
            return obj;
        }

        private static Module EnsureModule(KBModel model, string path)
        {
            Module module = model.RootModule;
            if (string.IsNullOrEmpty(path))
                return module;
            foreach (string name in path.Split('.'))
            {
                Module next = Module.Get(model, new QualifiedName(module, name));
                if (next == null)
                {
                    next = new Module(model) { Name = name, Parent = module };
                    next.Save();
                }
                module = next;
            }
            return module;
        }

        private static void SetType(XmlElement element, KBObject obj)
        {
            string dataType = element.GetAttribute("dataType");
            if (string.IsNullOrEmpty(dataType))
                return;
            Variable typed = new Variable(new VariablesPart(obj));
            DataType.ParseInto(obj.Model, dataType, typed);
            if (obj is Domain domain)
            {
                domain.Type = typed.Type; domain.Length = typed.Length; domain.Decimals = typed.Decimals; domain.Signed = typed.Signed;
            }
            else if (obj is Artech.Genexus.Common.Objects.Attribute attribute)
            {
                if (typed.DomainBasedOn != null)
                    attribute.DomainBasedOn = typed.DomainBasedOn;
                else
                {
                    attribute.Type = typed.Type; attribute.Length = typed.Length; attribute.Decimals = typed.Decimals; attribute.Signed = typed.Signed;
                }
            }
        }

        private static void Fill(XmlElement element, KBObject obj, KBModel model)
        {
            SetType(element, obj);
            if (obj is Transaction transaction && bool.TryParse(element.GetAttribute("businessComponent"), out bool bc))
                transaction.IsBusinessComponent = bc;

            foreach (XmlElement property in element.SelectNodes("Property"))
            {
                string name = property.GetAttribute("name");
                obj.SetPropertyValue(name, obj.ConvertPropertyValueFromString<KMString>(name, property.GetAttribute("value")));
            }

            string source = element.SelectSingleNode("Source")?.InnerText;
            if (source != null)
            {
                SourcePart part = (SourcePart)obj.Parts.Get<ProcedurePart>() ?? obj.Parts.Get<DataProviderSourcePart>();
                if (part != null)
                    part.Source = source;
            }
            string rules = element.SelectSingleNode("Rules")?.InnerText;
            if (rules != null && obj.Parts.Get<RulesPart>() is RulesPart rulesPart)
                rulesPart.Source = rules;

            if (obj.Parts.Get<VariablesPart>() is VariablesPart variables)
            {
                foreach (XmlElement variable in element.SelectNodes("Variable"))
                    variables.Add(variable.GetAttribute("name"), variable.GetAttribute("type"), IsTrue(variable, "collection"));
            }

            if (obj is SDT sdt)
            {
                sdt.SDTStructure.Root.Items.Clear();
                sdt.SDTStructure.Root.IsCollection = IsTrue(element, "collection");
                FillLevel(element, sdt.SDTStructure.Root);
            }

            if (obj is Domain domain && element.SelectNodes("Value").Count > 0)
            {
                domain.ResetProperty(Domain.EnumValuesProperty);
                foreach (XmlElement value in element.SelectNodes("Value"))
                    domain.AddEnumValue(value.GetAttribute("name"), value.GetAttribute("value"), value.HasAttribute("description") ? value.GetAttribute("description") : null);
            }

            if (obj is Transaction trn)
            {
                foreach (XmlElement attribute in element.SelectNodes("Attribute"))
                {
                    Artech.Genexus.Common.Objects.Attribute found = Artech.Genexus.Common.Objects.Attribute.Get(model, attribute.GetAttribute("name"))
                        ?? throw new ArgumentException($"Attribute '{attribute.GetAttribute("name")}' does not exist.");
                    trn.Structure.AddAttribute(found, IsTrue(attribute, "key"));
                }
            }
        }

        private static void FillLevel(XmlElement element, SDTLevel level)
        {
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
            {
                if (child.Name == "Item")
                    level.AddItem(child.GetAttribute("name"), child.GetAttribute("type"), IsTrue(child, "collection"));
                else if (child.Name == "Level")
                {
                    SDTLevel inner = level.AddLevel(child.GetAttribute("name"), IsTrue(child, "collection"));
                    if (child.HasAttribute("itemName"))
                        inner.CollectionItemName = child.GetAttribute("itemName");
                    FillLevel(child, inner);
                }
            }
        }

        private static bool IsTrue(XmlElement element, string attribute) =>
            bool.TryParse(element.GetAttribute(attribute), out bool value) && value;
    }
}
