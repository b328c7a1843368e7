// Stand-in for the KMW (XML export) serialization helpers of the GeneXus SDK (Artech.Common.Helpers.Kmw).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Artech.Common.Properties;

namespace Artech.Common.Helpers.Kmw
{
    public enum KmwElementType
    {
        Element,
        Attribute
    }

    [Flags]
    public enum SerializationMode
    {
        None = 0,
        /// <summary>Object references are written by guid instead of by name.</summary>
        Guid = 1
    }

    public class SerializationContext
    {
        public SerializationContext(SerializationMode mode = SerializationMode.None)
        {
            Mode = mode;
        }

        public SerializationMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class KmwElementAttribute : Attribute
    {
    }

    /// <summary>Marks a collection property that is written to KMW, one element per item.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KmwCollectionAttribute : KmwElementAttribute
    {
        public string CollectionName { get; set; }
        public Type CustomSerializerType { get; set; }
    }

    public interface IKmwWriter
    {
        void WriteStartElement(string name);
        void WriteValue(KmwElementType type, string name, object value);
        void WriteEndElement();
    }

    /// <summary>Writes one item of a KMW collection; a custom serializer overrides Serialize for its items.</summary>
    public class KmwElementSerializer
    {
        public virtual bool Serialize(object container, string property, Type type, object value, IKmwWriter writer, KmwElementAttribute options, SerializationContext context)
        {
            writer.WriteStartElement(type?.Name ?? "Item");
            writer.WriteValue(KmwElementType.Element, "Value", value);
            writer.WriteEndElement();
            return true;
        }
    }

    /// <summary>A KMW writer over an XmlWriter.</summary>
    public class KmwXmlWriter : IKmwWriter
    {
        private readonly XmlWriter writer;

        public KmwXmlWriter(XmlWriter writer)
        {
            this.writer = writer;
        }

        public void WriteStartElement(string name) => writer.WriteStartElement(name);

        public void WriteValue(KmwElementType type, string name, object value)
        {
            string text = value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type == KmwElementType.Attribute)
                writer.WriteAttributeString(name, text);
            else
                writer.WriteElementString(name, text);
        }

        public void WriteEndElement() => writer.WriteEndElement();
    }

    public static class KmwObjectSerialization
    {
        public static bool HasOption(SerializationContext context, SerializationMode mode)
        {
            return context != null && (context.Mode & mode) == mode;
        }

        /// <summary>
        /// Writes an element (a KB object part) the way the export does: each [KmwCollection] property as an element
        /// holding its items (through the collection's custom serializer), then the element's stored properties.
        /// </summary>
        public static void Serialize(object element, IKmwWriter writer, SerializationContext context)
        {
            foreach (PropertyInfo property in element.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                KmwCollectionAttribute collection = property.GetCustomAttribute<KmwCollectionAttribute>(true);
                if (collection == null || !(property.GetValue(element) is IEnumerable items))
                    continue;

                KmwElementSerializer serializer = collection.CustomSerializerType == null
                    ? new KmwElementSerializer()
                    : (KmwElementSerializer)Activator.CreateInstance(collection.CustomSerializerType, true);
                writer.WriteStartElement(collection.CollectionName ?? property.Name);
                foreach (object item in items)
                {
                    if (!serializer.Serialize(element, property.Name, item?.GetType(), item, writer, collection, context))
                        new KmwElementSerializer().Serialize(element, property.Name, item?.GetType(), item, writer, collection, context);
                }
                writer.WriteEndElement();
            }

            if (element is PropertiesObject propertiesObject)
            {
                writer.WriteStartElement("Properties");
                foreach (string name in propertiesObject.PropertyManager.StoredPropertyNames.OrderBy(n => n))
                {
                    writer.WriteStartElement("Property");
                    writer.WriteValue(KmwElementType.Element, "Name", name);
                    writer.WriteValue(KmwElementType.Element, "Value", propertiesObject.GetPropertyValue(name));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}
