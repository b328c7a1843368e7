// Stand-in for the object-kind descriptors of the GeneXus SDK (Artech.Architecture.Common.Descriptors) and their registry.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Artech.Architecture.Common.Objects;

namespace Artech.Architecture.Common.Descriptors
{
    /// <summary>
    /// Describes a kind of KB object. The SDK's own kinds are registered from their [KBObjectDescriptor] attribute;
    /// a package adds its kinds with AbstractPackage.AddObjectType.
    /// </summary>
    public class KBObjectDescriptor
    {
        private static readonly List<KBObjectDescriptor> registry = new List<KBObjectDescriptor>();
        private static bool builtInsLoaded;

        protected KBObjectDescriptor(Guid id, string name, string description, Type objectType, Guid typeGuid)
        {
            Id = id;
            Name = name;
            Description = description;
            ObjectType = objectType;
            TypeGuid = typeGuid;
        }

        /// <summary>The kind's identifier (for the SDK's kinds, the Type of their objects).</summary>
        public Guid Id { get; }
        /// <summary>The Type guid its objects carry (the class's [Guid]).</summary>
        public Guid TypeGuid { get; }
        public string Name { get; }
        public string Description { get; set; }
        public string HelpString { get; set; }
        /// <summary>The kind's icon, read when first asked for (a task that never shows it loads no image).</summary>
        public Bitmap Bitmap { get => bitmap ?? (bitmap = LoadIcon(ObjectType, iconResource)); set => bitmap = value; }
        private Bitmap bitmap;
        private string iconResource;
        public Type ObjectType { get; }
        public ModuleAssociation ModuleAssociation { get; protected set; }

        public static KBObjectDescriptor Get<T>() where T : KBObject => Get(typeof(T));

        public static KBObjectDescriptor Get(Type objectType)
        {
            lock (registry)
            {
                LoadBuiltIns();
                return registry.LastOrDefault(d => d.ObjectType == objectType && !(d is KBObjectDerivedDescriptor));
            }
        }

        public static KBObjectDescriptor Get(Guid id)
        {
            lock (registry)
            {
                LoadBuiltIns();
                return registry.LastOrDefault(d => !(d is KBObjectDerivedDescriptor) && (d.Id == id || d.TypeGuid == id));
            }
        }

        public static KBObjectDescriptor Get(string name)
        {
            lock (registry)
            {
                LoadBuiltIns();
                return registry.LastOrDefault(d => !(d is KBObjectDerivedDescriptor) && string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        public static IEnumerable<KBObjectDescriptor> GetAll()
        {
            lock (registry)
            {
                LoadBuiltIns();
                return registry.ToList();
            }
        }

        /// <summary>Registers a KB object class from its [KBObjectDescriptor] attribute.</summary>
        public static KBObjectDescriptor Register(Type objectType)
        {
            KBObjectDescriptorAttribute attribute = objectType.GetCustomAttribute<KBObjectDescriptorAttribute>(false);
            if (attribute == null)
                throw new ArgumentException($"{objectType} has no KBObjectDescriptor attribute.");
            Guid typeGuid = objectType.GetCustomAttribute<GuidAttribute>(false) != null ? objectType.GUID : new Guid(attribute.Id);
            KBObjectDescriptor descriptor = new KBObjectDescriptor(new Guid(attribute.Id), attribute.Name, attribute.Description, objectType, typeGuid)
            {
                ModuleAssociation = attribute.ModuleAssociation,
                iconResource = attribute.Icon
            };
            lock (registry)
            {
                registry.RemoveAll(d => d.ObjectType == objectType && !(d is KBObjectDerivedDescriptor));
                registry.Add(descriptor);
            }
            return descriptor;
        }

        /// <summary>Registers a derived kind (e.g. a kind of procedure), as a package declares it.</summary>
        public static void Register(KBObjectDerivedDescriptor descriptor)
        {
            lock (registry)
            {
                registry.RemoveAll(d => d is KBObjectDerivedDescriptor other && other.Name == descriptor.Name && other.BaseDescriptor.Id == descriptor.BaseDescriptor.Id);
                registry.Add(descriptor);
            }
        }

        private static void LoadBuiltIns()
        {
            if (builtInsLoaded)
                return;
            builtInsLoaded = true;
            Type[] types;
            try { types = typeof(KBObjectDescriptor).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }   // no WinForms under `dotnet msbuild`
            foreach (Type type in types)
            {
                if (typeof(KBObject).IsAssignableFrom(type) && type.GetCustomAttribute<KBObjectDescriptorAttribute>(false) != null)
                    Register(type);
            }
        }

        /// <summary>The kind's icon: the attribute's "Type, member" resource read from the kind's assembly, else a blank image.</summary>
        private static Bitmap LoadIcon(Type objectType, string icon)
        {
            string[] parts = (icon ?? string.Empty).Split(',');
            Type resources = parts.Length == 2 ? objectType.Assembly.GetType(parts[0].Trim()) : null;
            object image = resources?.GetProperty(parts[1].Trim(), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.GetValue(null);
            return image as Bitmap ?? new Bitmap(16, 16);
        }

        /// <summary>The kind's icon as an image (the derived kinds set their own).</summary>
        public Image Icon { get => icon ?? Bitmap; set => icon = value; }
        private Image icon;

        public override string ToString() => Name;
    }

    /// <summary>A kind derived from another (e.g. "UnitTest" from Procedure): objects of the base kind whose properties hold the given values.</summary>
    public class KBObjectDerivedDescriptor : KBObjectDescriptor
    {
        public KBObjectDerivedDescriptor(KBObjectDescriptor baseDescriptor, string name, string description)
            : base(baseDescriptor.Id, name, description, baseDescriptor.ObjectType, baseDescriptor.TypeGuid)
        {
            BaseDescriptor = baseDescriptor;
        }

        public KBObjectDerivedDescriptor(KBObjectDescriptor baseDescriptor, string category, string name, string defaultName)
            : this(baseDescriptor, name, string.Empty)
        {
            Category = category;
            DefaultName = defaultName;
        }

        public KBObjectDescriptor BaseDescriptor { get; }
        public string Category { get; }
        public string DefaultName { get; set; }
        public Image Icon { get; set; }

        /// <summary>The property values that make an object of the base kind one of this kind.</summary>
        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public virtual bool IsObject(IKBObject kbObject)
        {
            if (kbObject == null || kbObject.Type != BaseDescriptor.Id)
                return false;
            KBObject obj = kbObject as KBObject;
            return Properties.All(p => obj != null && Equals(obj.GetPropertyValue(p.Key), p.Value));
        }
    }

    public class KBObjectCategoryDescriptor
    {
        public KBObjectCategoryDescriptor(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }
        public string Name { get; }
    }
}
