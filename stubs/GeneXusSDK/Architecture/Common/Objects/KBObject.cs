// Stand-in for the KB object of the GeneXus SDK (Artech.Architecture.Common.Objects): name, kind, place, parts and properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Artech.Architecture.Common.Descriptors;
using Artech.Common.Diagnostics;
using Artech.Common.Properties;
using Artech.Udm.Framework;
using Artech.Udm.Framework.References;

namespace Artech.Architecture.Common.Objects
{
    /// <summary>
    /// A KB object. It gets its key when created, its parts from the [KBObjectComposition] of its class, and enters
    /// the model's objects when saved (with no parent it goes to the root module). Built-in properties:
    /// ObjectVisibility (string: Private, Internal, Public, PublicOnKnowledgeBase; default Private), IsGeneratedObject (bool).
    /// </summary>
    public class KBObject : PropertiesObject, IKBObject, Artech.Udm.Framework.Entity
    {
        public const string VisibilityProperty = "ObjectVisibility";
        private KBObject parent;

        public KBObject(KBModel model, Guid type)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            Type = type;
            Id = model.Objects.NextId();
            Guid = Guid.NewGuid();
            Parts = new KBObjectParts(this);
            foreach (Type partType in GetType().GetCustomAttributes<KBObjectCompositionAttribute>(true).SelectMany(a => a.PartTypes))
            {
                Parts.Add((KBObjectPart)Activator.CreateInstance(partType, this));
            }
        }

        public KBModel Model { get; }
        public Guid Type { get; }
        public int Id { get; }
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public EntityKey Key => new EntityKey(Type, Id);
        public KBObjectParts Parts { get; }
        public bool Dirty { get; set; } = true;

        /// <summary>Objects of an installed module are read-only.</summary>
        public bool IsReadOnly { get; set; }

        public virtual bool IsRootModule => false;

        public KBObject Parent
        {
            get { return parent ?? (IsRootModule || !IsSaved ? null : Model.RootModule); }
            set { parent = value; Dirty = true; }
        }

        /// <summary>The module the object is in (for a module: the module that holds it).</summary>
        public Module Module
        {
            get
            {
                if (IsRootModule)
                    return null;
                for (KBObject p = parent; p != null; p = p.parent)
                {
                    if (p is Module module)
                        return module;
                }
                return Model.RootModule;
            }
        }

        public Guid ModuleGuid => Module?.Guid ?? Guid.Empty;

        public QualifiedName QualifiedName => new QualifiedName(IsRootModule ? string.Empty : Module?.QualifiedNameString, Name);

        public virtual string QualifiedNameString
        {
            get
            {
                string module = Module?.QualifiedNameString;
                return string.IsNullOrEmpty(module) ? Name : module + "." + Name;
            }
        }

        public bool IsSaved => Model.Objects.Contains(this);

        public string Visibility => GetPropertyValueString(VisibilityProperty) ?? "Private";
        public bool IsPublic => Visibility == "Public";
        public bool IsPublicOnKnowledgeBase => Visibility == "PublicOnKnowledgeBase";
        public bool IsInternal => Visibility == "Internal";
        public bool IsPrivate => Visibility == "Private";

        public virtual KBObjectDescriptor TypeDescriptor => KBObjectDescriptor.Get(GetType()) ?? KBObjectDescriptor.Get(Type);

        public static T Create<T>(KBModel model) where T : KBObject
        {
            return (T)Activator.CreateInstance(typeof(T), model);
        }

        public static KBObject Get(KBModel model, EntityKey key) => model.Objects.Get(key);

        public string GetFullName() => (TypeDescriptor?.Name ?? "Object") + " '" + QualifiedNameString + "'";

        public void SetStoredPropertyValue(string name, object value) => SetPropertyValue(name, value);

        public override void SetPropertyValue(string name, object value)
        {
            base.SetPropertyValue(name, value);
            Dirty = true;
        }

        public void Save() => Save(new KBObjectSavePreferences());

        /// <summary>Validates the object and puts it into the model's objects (or keeps it there).</summary>
        public virtual void Save(KBObjectSavePreferences preferences)
        {
            if (!IsRootModule)
            {
                if (string.IsNullOrWhiteSpace(Name))
                    throw new ValidationException($"{TypeDescriptor?.Name ?? "Object"}: the name cannot be empty.");
                int maxLength = Model.GetPropertyValue<int>("OBJNAME_LEN");
                if (maxLength > 0 && Name.Length > maxLength)
                    throw new ValidationException($"{GetFullName()}: the name is longer than {maxLength} characters.");
                if (parent == null)
                    parent = Model.RootModule;
                KBObject clash = Model.Objects.FirstOrDefault(o => o != this && o.Type == Type && new QualifiedName(QualifiedNameString).Matches(o));
                if (clash != null)
                    throw new ValidationException($"{GetFullName()} already exists.");
            }
            OnSaving();
            Model.Objects.Add(this);
            Dirty = false;
        }

        /// <summary>Lets an object kind check its content before it is saved (a ValidationException stops the save).</summary>
        protected virtual void OnSaving()
        {
        }

        /// <summary>Removes the object (and what it holds) from the model.</summary>
        public virtual void Delete()
        {
            if (this is IKBObjectParent holder)
            {
                foreach (KBObject child in holder.Objects.ToList())
                    child.Delete();
            }
            Model.Objects.Remove(this);
        }

        /// <summary>The references from this object's parts to other objects.</summary>
        public IEnumerable<EntityReference> GetReferences() => Parts.SelectMany(p => p.GetPartReferences());

        protected override IEnumerable<PropDefinition> GetPropertiesDefinitions()
        {
            IEnumerable<PropDefinition> definitions = base.GetPropertiesDefinitions();
            List<Type> types = new List<Type>();
            for (Type t = GetType(); t != null && typeof(KBObject).IsAssignableFrom(t); t = t.BaseType)
                types.Insert(0, t);
            foreach (Type t in types)
                definitions = definitions.Concat(DefinitionsHelper.GetDefinitions(DefinitionsHelper.GetPropertiesDefinitionKey(t)));
            return definitions;
        }

        protected override void ExtendObjectPropertyDefinition(PropertiesDefinition props)
        {
            base.ExtendObjectPropertyDefinition(props);
            props.AddDefinition(VisibilityProperty, typeof(string), "Private");
            props.AddDefinition("IsGeneratedObject", typeof(bool), false);
        }

        public override string ToString() => GetFullName();
    }

    /// <summary>The parts of a KB object.</summary>
    public class KBObjectParts : IEnumerable<KBObjectPart>
    {
        private readonly List<KBObjectPart> parts = new List<KBObjectPart>();

        internal KBObjectParts(KBObject owner)
        {
            Owner = owner;
        }

        public KBObject Owner { get; }

        public T Get<T>() where T : KBObjectPart => parts.OfType<T>().FirstOrDefault();

        public KBObjectPart Get(Guid type) => parts.FirstOrDefault(p => p.Type == type);

        public void Add(KBObjectPart part)
        {
            parts.RemoveAll(p => p.GetType() == part.GetType());
            parts.Add(part);
        }

        public IEnumerator<KBObjectPart> GetEnumerator() => parts.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
