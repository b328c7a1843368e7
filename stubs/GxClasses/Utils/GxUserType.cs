// Stand-in for GeneXus.Utils.GxUserType of the GeneXus .NET runtime (base class of SDTs and external-object wrappers).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using GeneXus.Application;

namespace GeneXus.Utils
{
    [Serializable]
    public class GxUserType
    {
        [NonSerialized]
        protected IGxContext context;

        [NonSerialized]
        readonly Dictionary<string, object> jsonProperties = new Dictionary<string, object>();

        [NonSerialized]
        readonly HashSet<string> dirtyProperties = new HashSet<string>();

        /// <summary>Maps a JSON name to the SDT's member name (null: the same name).</summary>
        public virtual string JsonMap(string value)
        {
            return null;
        }

        /// <summary>Fills the SDT's JSON object through AddObjectProperty.</summary>
        public virtual void ToJSON()
        {
            ToJSON(true);
        }

        public virtual void ToJSON(bool includeState)
        {
        }

        public virtual bool ShouldSerializeSdtJson()
        {
            return true;
        }

        /// <summary>Sets property <paramref name="name"/> of the SDT's JSON object.</summary>
        public void AddObjectProperty(string name, object prop, bool includeState)
        {
            jsonProperties[name] = prop;
        }

        /// <summary>Records that member <paramref name="name"/> was assigned.</summary>
        public void SetDirty(string name)
        {
            dirtyProperties.Add(name);
        }

        /// <summary>
        /// Loads the SDT from <paramref name="xml"/> (as ToXml writes it) with an XmlSerializer over the SDT's own
        /// XML attributes; <paramref name="name"/>/<paramref name="ns"/> override the root element when not empty.
        /// </summary>
        public bool FromXml(string xml, object msgs, string name, string ns)
        {
            XmlSerializer serializer = CreateSerializer(name, ns);
            object loaded;
            using (StringReader reader = new StringReader(xml ?? string.Empty))
                loaded = serializer.Deserialize(reader);
            for (Type type = GetType(); type != null && type != typeof(GxUserType); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(this, field.GetValue(loaded));
            return true;
        }

        /// <summary>
        /// The SDT as XML, written by an XmlSerializer over the SDT's own XML attributes; <paramref name="includeHeader"/>
        /// adds the XML declaration, <paramref name="name"/>/<paramref name="ns"/> override the root element when not empty.
        /// </summary>
        public string ToXml(bool includeHeader, bool includeState, string name, string ns)
        {
            XmlSerializer serializer = CreateSerializer(name, ns);
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = !includeHeader, Indent = true }))
                serializer.Serialize(writer, this);
            return sb.ToString();
        }

        static readonly ConcurrentDictionary<string, XmlSerializer> serializers = new ConcurrentDictionary<string, XmlSerializer>();

        XmlSerializer CreateSerializer(string name, string ns)
        {
            if (string.IsNullOrEmpty(name))
                return new XmlSerializer(GetType());
            Type type = GetType();
            return serializers.GetOrAdd(type.AssemblyQualifiedName + "|" + name + "|" + ns,
                                        key => new XmlSerializer(type, new XmlRootAttribute(name) { Namespace = ns ?? string.Empty }));
        }
    }
}
