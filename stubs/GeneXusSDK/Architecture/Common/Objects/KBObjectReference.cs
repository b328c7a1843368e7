// Stand-in for the object reference of the GeneXus SDK (Artech.Architecture.Common.Objects) and its conversion to and from text storages.
using System;
using System.ComponentModel;
using System.Globalization;
using Artech.Architecture.Common.Descriptors;
using Artech.Common.Properties;
using Artech.Udm.Framework;

namespace Artech.Architecture.Common.Objects
{
    [TypeConverter(typeof(KBObjectReferenceConverter))]
    public class KBObjectReference
    {
        public KBObjectReference(KBObject kbObject)
        {
            EntityKey = kbObject?.Key;
        }

        public KBObjectReference(EntityKey key)
        {
            EntityKey = key;
        }

        public EntityKey EntityKey { get; }

        public KBObject GetKBObject(KBModel model) => model?.Objects.Get(EntityKey);

        public string GetFullQualifiedName(KBModel model) => GetKBObject(model)?.QualifiedNameString;

        public override bool Equals(object obj) => obj is KBObjectReference other && other.EntityKey == EntityKey;
        public override int GetHashCode() => EntityKey?.GetHashCode() ?? 0;
        public override string ToString() => EntityKey?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Converts references to text storages and back, finding the model through the context's instance (a part, an object, a model):
    /// KMGuidString "Kind:guid", KMString "Kind:Module.Name", StringStorage "typeguid:id" (the entity key).
    /// </summary>
    public class KBObjectReferenceConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            typeof(StringStorage).IsAssignableFrom(sourceType) || base.CanConvertFrom(context, sourceType);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) =>
            typeof(StringStorage).IsAssignableFrom(destinationType) || base.CanConvertTo(context, destinationType);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (!typeof(StringStorage).IsAssignableFrom(destinationType))
                return base.ConvertTo(context, culture, value, destinationType);

            StringStorage storage = (StringStorage)Activator.CreateInstance(destinationType);
            KBObjectReference reference = value as KBObjectReference;
            KBObject obj = reference?.GetKBObject(GetModel(context));
            if (obj == null)
                storage.Data = reference?.EntityKey?.ToString() ?? string.Empty;
            else if (storage is KMGuidString)
                storage.Data = obj.TypeDescriptor.Name + ":" + obj.Guid;
            else if (storage is KMString)
                storage.Data = obj.TypeDescriptor.Name + ":" + obj.QualifiedNameString;
            else
                storage.Data = obj.Key.ToString();
            return storage;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is StringStorage storage))
                return base.ConvertFrom(context, culture, value);
            KBModel model = GetModel(context);
            string data = storage.Data ?? string.Empty;
            if (model == null || data.Length == 0)
                return null;

            KBObject obj = null;
            if (storage is KMString)
            {
                int colon = data.IndexOf(':');
                string kind = colon > 0 ? data.Substring(0, colon) : string.Empty;
                string rest = colon > 0 ? data.Substring(colon + 1) : data;
                obj = Guid.TryParse(rest, out Guid guid) ? model.Objects.Get(guid) : model.Objects.Get(kind, new QualifiedName(rest));
            }
            else if (EntityKey.TryParse(data, out EntityKey key))
            {
                obj = model.Objects.Get(key);
            }
            return obj == null ? null : new KBObjectReference(obj);
        }

        private static KBModel GetModel(ITypeDescriptorContext context)
        {
            switch (context?.Instance)
            {
                case KBObjectPart part: return part.Model;
                case KBObject obj: return obj.Model;
                case KBModel model: return model;
                default: return KnowledgeBase.Current?.DesignModel;
            }
        }
    }
}
