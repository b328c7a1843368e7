// Stand-in for the property manager of the GeneXus SDK (Artech.Common.Properties): stored values, definitions and their resolvers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Artech.Common.Properties
{
    /// <summary>
    /// Holds the stored property values of one owner (a KB object, a model, a KB, a generator, a control...)
    /// and answers reads through the owner's property definitions: a property whose apply resolvers say it
    /// does not apply reads as its default; a property with no stored value reads from its default resolvers,
    /// then from the definition's default value.
    /// </summary>
    public class PropertyManager : IPropertyBag
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Func<IEnumerable<PropDefinition>> definitions;

        public PropertyManager(object owner, Func<IEnumerable<PropDefinition>> definitions = null)
        {
            Owner = owner;
            this.definitions = definitions ?? (() => Enumerable.Empty<PropDefinition>());
        }

        public object Owner { get; }

        public PropDefinition GetDefinition(string name)
        {
            return definitions().LastOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool ContainsPropertyDefinition(string name) => GetDefinition(name) != null;

        /// <summary>True when the property has a value of its own (not a default).</summary>
        public bool IsPropertySet(string name) => values.ContainsKey(name);

        public bool IsApplicable(string name)
        {
            PropDefinition definition = GetDefinition(name);
            return definition == null || definition.Resolvers.OfType<IApplyResolver>().All(r => r.IsApplicable(this));
        }

        public object GetPropertyValue(string name)
        {
            PropDefinition definition = GetDefinition(name);
            if (definition != null && !definition.Resolvers.OfType<IApplyResolver>().All(r => r.IsApplicable(this)))
                return definition.DefaultValue;

            if (values.TryGetValue(name, out object value))
                return value;

            if (definition == null)
                return null;

            foreach (IDefaultResolver resolver in definition.Resolvers.OfType<IDefaultResolver>())
            {
                if (resolver.GetDefaultValue(this, out object resolved))
                    return ConvertTo(resolved, definition.Type);
            }
            return definition.DefaultValue;
        }

        public T GetPropertyValue<T>(string name)
        {
            object value = GetPropertyValue(name);
            if (value == null)
                return default(T);
            if (value is T typed)
                return typed;
            return (T)ConvertTo(value, typeof(T));
        }

        public string GetPropertyValueString(string name)
        {
            object value = GetPropertyValue(name);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public void SetPropertyValue(string name, object value)
        {
            PropDefinition definition = GetDefinition(name);
            values[name] = definition == null ? value : ConvertTo(value, definition.Type);
        }

        public void ResetProperty(string name)
        {
            values.Remove(name);
        }

        /// <summary>Names of the properties that hold a value of their own.</summary>
        public IEnumerable<string> StoredPropertyNames => values.Keys.ToList();

        /// <summary>Converts a value to the given type when it is not already of it (strings through the type's converter).</summary>
        public static object ConvertTo(object value, Type type)
        {
            if (value == null || type == null || type.IsInstanceOfType(value))
                return value;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value is StringStorage storage)
                value = storage.Data;
            if (value is string text)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(target);
                if (converter.CanConvertFrom(typeof(string)))
                    return converter.ConvertFromInvariantString(text);
                return value;
            }
            if (target.IsEnum && value is IConvertible)
                return Enum.ToObject(target, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            return value;
        }
    }
}
