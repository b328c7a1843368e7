// Stand-in for the form controls of the GeneXus SDK (Artech.Genexus.Common.Controls): what a web form holds and FormHelper walks.
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Parts;
using Artech.Genexus.Common.Types;

namespace Artech.Genexus.Common.Controls
{
    public interface IGxControl
    {
        string Name { get; }
        string FullName { get; }
        RuntimeControlType Type { get; }
        string TypeId { get; }
        PropertyManager Properties { get; }
        IGxControl IGxControlParent { get; }
    }

    /// <summary>
    /// A control of a web form. Properties: Caption, CONTROL_BASED_ON_TYPE (the variable, attribute or SDTItemEntity it shows),
    /// ColumnClass (GridColumnClassThemeStyle); ReadOnly ("True"/"False") for input controls, UserControlType for user
    /// controls (Script), webObject (WebComponentReference) for web components. Controls added to a grid are its columns (TypeId "GridItem").
    /// </summary>
    public class GxControl : IGxControl
    {
        public const string CaptionProperty = "Caption";
        public const string BasedOnProperty = "CONTROL_BASED_ON_TYPE";
        public const string ReadOnlyProperty = "ReadOnly";
        public const string ColumnClassProperty = "ColumnClass";
        public const string UserControlTypeProperty = "UserControlType";
        public const string WebObjectProperty = "webObject";

        private readonly List<GxControl> children = new List<GxControl>();
        private string typeId;

        public GxControl(RuntimeControlType type, string name, string typeId = null)
        {
            Type = type;
            Name = name;
            this.typeId = typeId;
            PropertiesDefinition definitions = new PropertiesDefinition(typeof(GxControl).FullName);
            definitions.AddDefinition(CaptionProperty, typeof(string), null);
            definitions.AddDefinition(BasedOnProperty, typeof(object), null);
            definitions.AddDefinition(ColumnClassProperty, typeof(GridColumnClassThemeStyle), null);
            switch (type)
            {
                case RuntimeControlType.Edit:
                case RuntimeControlType.CheckBox:
                case RuntimeControlType.ComboBox:
                case RuntimeControlType.DynamicComboBox:
                case RuntimeControlType.RadioButton:
                    definitions.AddDefinition(ReadOnlyProperty, typeof(string), "False");
                    break;
                case RuntimeControlType.Script:
                case RuntimeControlType.UserControl:
                    definitions.AddDefinition(UserControlTypeProperty, typeof(string), string.Empty);
                    break;
                case RuntimeControlType.WebComponent:
                    definitions.AddDefinition(WebObjectProperty, typeof(WebComponentReference), null);
                    break;
            }
            Properties = new PropertyManager(this, () => definitions);
        }

        public string Name { get; }
        public string FullName => Name;
        public RuntimeControlType Type { get; }
        public string TypeId => typeId ?? (Parent?.Type == RuntimeControlType.Grid ? "GridItem" : Type.ToString());
        public PropertyManager Properties { get; }
        public GxControl Parent { get; private set; }
        public IGxControl IGxControlParent => Parent;
        public IReadOnlyList<GxControl> Children => children;

        public string Caption
        {
            get { return Properties.GetPropertyValueString(CaptionProperty); }
            set { Properties.SetPropertyValue(CaptionProperty, value); }
        }

        /// <summary>The variable, attribute or SDTItemEntity the control shows.</summary>
        public object BasedOn
        {
            get { return Properties.GetPropertyValue(BasedOnProperty); }
            set { Properties.SetPropertyValue(BasedOnProperty, value); }
        }

        public bool ReadOnly
        {
            get { return bool.TryParse(Properties.GetPropertyValueString(ReadOnlyProperty), out bool readOnly) && readOnly; }
            set { Properties.SetPropertyValue(ReadOnlyProperty, value ? "True" : "False"); }
        }

        /// <summary>Adds a child control (a table's cell content, a grid's column, a tab's page...).</summary>
        public T Add<T>(T child) where T : GxControl
        {
            child.Parent = this;
            children.Add(child);
            return child;
        }

        public IEnumerable<GxControl> SelfAndDescendants()
        {
            yield return this;
            foreach (GxControl child in children)
                foreach (GxControl inner in child.SelfAndDescendants())
                    yield return inner;
        }

        public override string ToString() => Type + " " + Name;
    }

    public static class FormHelper
    {
        /// <summary>The controls of the object's web form (web panel or transaction), each before its children.</summary>
        public static IEnumerable<IGxControl> GetControls(KBObject kbObject)
        {
            WebFormPart form = kbObject?.Parts.Get<WebFormPart>();
            return form == null ? Enumerable.Empty<IGxControl>() : form.AllControls().Cast<IGxControl>().ToList();
        }
    }
}

namespace Artech.Genexus.Common.Parts.Form.DOM
{
    /// <summary>A structural element of a form (a tab page), not a control with behaviour of its own.</summary>
    public class FormElement : Controls.GxControl
    {
        public FormElement(string name, RuntimeControlType type = RuntimeControlType.Tab) : base(type, name, "FormElement") { }
    }
}
