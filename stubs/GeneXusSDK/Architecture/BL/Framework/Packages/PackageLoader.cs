// Stand-in for the IDE's package loading of the GeneXus SDK (Artech.Architecture.BL.Framework.Packages): starts a package as the IDE does.
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace Artech.Architecture.BL.Framework.Packages
{
    /// <summary>
    /// Loads a package the way the IDE does: Initialize, then the package's categories and derived object kinds
    /// are read and registered, and its [EventSubscription] methods are subscribed to the IDE's events.
    /// </summary>
    public static class PackageLoader
    {
        private static readonly List<IGxPackage> loaded = new List<IGxPackage>();
        private static readonly List<KBObjectCategoryDescriptor> categories = new List<KBObjectCategoryDescriptor>();

        public static IReadOnlyList<IGxPackage> Loaded { get { lock (loaded) return loaded.ToList(); } }
        public static IReadOnlyList<KBObjectCategoryDescriptor> Categories { get { lock (loaded) return categories.ToList(); } }

        public static void Load(IGxPackage package, IGxServiceProvider services = null)
        {
            package.Initialize(services ?? new GxServiceProvider());
            if (package is AbstractPackage abstractPackage)
            {
                List<KBObjectCategoryDescriptor> packageCategories = abstractPackage.GetCategories().ToList();
                foreach (KBObjectDerivedDescriptor descriptor in abstractPackage.GetKBObjectDerivedDescriptors())
                    KBObjectDescriptor.Register(descriptor);
                lock (loaded)
                    categories.AddRange(packageCategories);
            }
            EventTopics.Register(package);
            lock (loaded)
                loaded.Add(package);
        }
    }

    public class GxServiceProvider : IGxServiceProvider
    {
    }
}
