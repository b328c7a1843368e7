// Stand-in for the business-layer package base and interfaces of the GeneXus SDK (Artech.Architecture.BL.Framework.Packages).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using Artech.Common.Diagnostics;
using Artech.Common.Properties;

namespace Artech.Architecture.BL.Framework.Packages
{
    public interface IGxPackage
    {
        string Name { get; }
        void Initialize(IGxServiceProvider services);
    }

    public interface IGxPackageBL : IGxPackage
    {
    }

    public interface IDependencyAnalyzer
    {
        IEnumerable<KBObjectDependency> GetDependencies(KBObject kbObject);
        bool Check(KBModel model, KBObjectDependency dependency, out string message);
    }

    public class BuildItem
    {
        public string Name { get; set; }
    }

    public interface IDeployTypeProvider
    {
        IEnumerable<BuildItem> GetItems(KBObject obj);
    }

    /// <summary>
    /// Base of a business-layer package: what it adds (object kinds, parts, property definitions) goes to the SDK's registries.
    /// (No member is named Properties or Resources: a package's own classes of those names must win.)
    /// </summary>
    public abstract class AbstractPackage : IGxPackage
    {
        private static readonly List<Type> partTypes = new List<Type>();

        public virtual string Name => GetType().Name;

        public IGxServiceProvider Services { get; private set; }

        /// <summary>Part classes added by packages (what a KMW import can create).</summary>
        public static IReadOnlyList<Type> PartTypes { get { lock (partTypes) return partTypes.ToList(); } }

        public virtual void Initialize(IGxServiceProvider services)
        {
            Services = services;
        }

        protected void AddObjectType<T>() where T : KBObject
        {
            KBObjectDescriptor.Register(typeof(T));
        }

        protected void AddPart<T>() where T : KBObjectPart
        {
            lock (partTypes)
            {
                if (!partTypes.Contains(typeof(T)))
                    partTypes.Add(typeof(T));
            }
        }

        protected void AddPropertiesDefinition(string key, PropertiesDefinition definition)
        {
            DefinitionsHelper.Register(key, definition);
        }

        /// <summary>Reads a part of a KMW import.</summary>
        public virtual void ReadPart(KBObjectPart part, XPathNavigator partData, ImportOptions options, IReferenceResolver resolver, OutputMessages output)
        {
        }

        public virtual IEnumerable<KBObjectCategoryDescriptor> GetCategories()
        {
            return Enumerable.Empty<KBObjectCategoryDescriptor>();
        }

        public virtual IEnumerable<KBObjectDerivedDescriptor> GetKBObjectDerivedDescriptors()
        {
            return Enumerable.Empty<KBObjectDerivedDescriptor>();
        }
    }
}
