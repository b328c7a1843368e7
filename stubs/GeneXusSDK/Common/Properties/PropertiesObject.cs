// Stand-in for the base of every object with properties in the GeneXus SDK (Artech.Common.Properties).
using System.Collections.Generic;

namespace Artech.Common.Properties
{
    public class PropertiesObject : IPropertyBag
    {
        private PropertyManager propertyManager;
        private PropertiesDefinition ownDefinitions;

        /// <summary>The manager that holds this object's values; resolvers are handed this manager as their bag.</summary>
        public PropertyManager PropertyManager => propertyManager ?? (propertyManager = new PropertyManager(this, GetPropertiesDefinitions));

        /// <summary>The definitions that apply to this object; subclasses add the ones registered for their kind.</summary>
        protected virtual IEnumerable<PropDefinition> GetPropertiesDefinitions()
        {
            if (ownDefinitions == null)
            {
                PropertiesDefinition definitions = new PropertiesDefinition(GetType().FullName);
                ownDefinitions = definitions;
                ExtendObjectPropertyDefinition(definitions);
            }
            return ownDefinitions;
        }

        protected virtual void ExtendObjectPropertyDefinition(PropertiesDefinition props)
        {
        }

        public object GetPropertyValue(string name) => PropertyManager.GetPropertyValue(name);

        public T GetPropertyValue<T>(string name) => PropertyManager.GetPropertyValue<T>(name);

        public string GetPropertyValueString(string name) => PropertyManager.GetPropertyValueString(name);

        public virtual void SetPropertyValue(string name, object value) => PropertyManager.SetPropertyValue(name, value);

        public virtual void ResetProperty(string name) => PropertyManager.ResetProperty(name);

        public Property GetProperty(string name)
        {
            if (!PropertyManager.ContainsPropertyDefinition(name) && !PropertyManager.IsPropertySet(name))
                return null;
            return new Property(this, name);
        }

        /// <summary>Converts the text form of a value (as KMW and DTOs carry it) into the property's defined type.</summary>
        public object ConvertPropertyValueFromString<T>(string name, string value) where T : StringStorage, new()
        {
            T storage = new T { Data = value };
            PropDefinition definition = PropertyManager.GetDefinition(name);
            return definition == null ? (object)storage.Data : PropertyManager.ConvertTo(storage.Data, definition.Type);
        }
    }

    /// <summary>One property of a properties object, read when asked.</summary>
    public class Property
    {
        private readonly PropertiesObject owner;

        public Property(PropertiesObject owner, string name)
        {
            this.owner = owner;
            Name = name;
        }

        public string Name { get; }
        public object Value => owner.GetPropertyValue(Name);
    }
}
