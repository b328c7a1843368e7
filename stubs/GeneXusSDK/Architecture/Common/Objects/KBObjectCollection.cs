// Stand-in for the object collection of a model in the GeneXus SDK (Artech.Architecture.Common.Objects): lookups by key, name, kind and property.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Descriptors;
using Artech.Common.Properties;
using Artech.Udm.Framework;

namespace Artech.Architecture.Common.Objects
{
    public class KBObjectCollection : IEnumerable<KBObject>
    {
        private readonly List<KBObject> objects = new List<KBObject>();
        private int lastId;

        internal KBObjectCollection(KBModel model)
        {
            Model = model;
        }

        public KBModel Model { get; }

        internal int NextId() => ++lastId;

        internal void Add(KBObject obj)
        {
            if (!objects.Contains(obj))
                objects.Add(obj);
        }

        internal void Remove(KBObject obj) => objects.Remove(obj);

        public bool Contains(KBObject obj) => objects.Contains(obj);

        public int Count => objects.Count;

        public KBObject Get(EntityKey key) => key == null ? null : objects.FirstOrDefault(o => o.Key == key);

        public KBObject Get(Guid guid) => objects.FirstOrDefault(o => o.Guid == guid);

        /// <summary>The object of the named kind ("" or null: any kind) with the qualified name.</summary>
        public KBObject Get(string typeName, QualifiedName name)
        {
            KBObjectDescriptor descriptor = string.IsNullOrEmpty(typeName) ? null : KBObjectDescriptor.Get(typeName);
            return objects.FirstOrDefault(o => (descriptor == null || IsOfKind(o, descriptor.Id)) && name.Matches(o));
        }

        /// <summary>The object of the kind (type guid or kind id) with the qualified name.</summary>
        public KBObject Get(Guid type, QualifiedName name) => objects.FirstOrDefault(o => IsOfKind(o, type) && name.Matches(o));

        public IEnumerable<KBObject> GetAll(Guid type) => objects.Where(o => IsOfKind(o, type)).ToList();

        /// <summary>The objects whose property (as read, defaults and resolvers included) equals the value.</summary>
        public IEnumerable<KBObject> GetByPropertyValue(string propertyName, object value)
        {
            return objects.Where(o => PropertyEquals(o.GetPropertyValue(propertyName), value)).ToList();
        }

        /// <summary>Reads an object's property; returns whether the object holds a value of its own for it.</summary>
        public bool GetPropertyValue<T>(EntityKey key, string propertyName, out T value)
        {
            KBObject obj = Get(key);
            value = obj == null ? default(T) : obj.GetPropertyValue<T>(propertyName);
            return obj != null && obj.PropertyManager.IsPropertySet(propertyName);
        }

        /// <summary>
        /// Resolves a name as seen from a module: "Name" is looked up in the module, "A.B.Name" from the module
        /// and then from the root module. The kind is checked when given.
        /// </summary>
        public bool ResolveName(Module module, Guid? type, string name, out ResolveResult result)
        {
            module = module ?? Model.RootModule;
            KBObject match = Find(module.QualifiedNameString, type, name);
            if (match == null && name.Contains('.'))
                match = Find(string.Empty, type, name);
            result = match == null ? null : new ResolveResult(match);
            return match != null;
        }

        private KBObject Find(string moduleName, Guid? type, string name)
        {
            QualifiedName relative = new QualifiedName(name);
            string module = string.IsNullOrEmpty(moduleName) ? relative.ModuleName
                : string.IsNullOrEmpty(relative.ModuleName) ? moduleName : moduleName + "." + relative.ModuleName;
            QualifiedName qualified = new QualifiedName(module, relative.ObjectName);
            return objects.FirstOrDefault(o => (!type.HasValue || IsOfKind(o, type.Value)) && qualified.Matches(o));
        }

        /// <summary>Whether the object is of the kind (given by its Type or by its descriptor's id).</summary>
        public static bool IsOfKind(KBObject obj, Guid kind)
        {
            return obj.Type == kind || KBObjectDescriptor.Get(kind)?.TypeGuid == obj.Type;
        }

        private static bool PropertyEquals(object actual, object expected)
        {
            if (Equals(actual, expected))
                return true;
            if (actual == null || expected == null)
                return false;
            try
            {
                return Equals(PropertyManager.ConvertTo(expected, actual.GetType()), actual);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public IEnumerator<KBObject> GetEnumerator() => objects.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The objects of one kind in a model.</summary>
    public class KBObjectCollection<T> : IEnumerable<T> where T : KBObject
    {
        private readonly KBModel model;

        internal KBObjectCollection(KBModel model)
        {
            this.model = model;
        }

        public T Get(int id) => this.FirstOrDefault(o => o.Id == id);
        public T Get(Guid guid) => this.FirstOrDefault(o => o.Guid == guid);
        public T Get(QualifiedName name) => this.FirstOrDefault(name.Matches);
        public EntityKey GetKey(QualifiedName name) => Get(name)?.Key;
        public IEnumerable<EntityKey> GetKeys() => this.Select(o => o.Key).ToList();

        public IEnumerator<T> GetEnumerator() => model.Objects.OfType<T>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
