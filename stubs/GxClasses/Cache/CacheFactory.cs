// Stand-in for EldeRen.Cache.CacheFactory of the GeneXus .NET runtime (names of the runtime's caches and its configured cache service).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace EldeRen.Cache
{
    public static class CacheFactory
    {
        /// <summary>Cache id under which the runtime caches DB query results.</summary>
        public const string CACHE_DB = "DB";

        /// <summary>The cache provider's configuration file, read from the working folder (the application's web folder).</summary>
        public const string ConfigFileName = "CloudServices.dev.config";

        static ICacheService instance;

        /// <summary>
        /// The application's cache service, created on first use: the class (ClassName) of the assembly (Assembly) named by
        /// the <c>Service</c> of Type "CACHE" in <see cref="ConfigFileName"/>; without that file, an <see cref="InProcessCache"/>.
        /// </summary>
        public static ICacheService Instance
        {
            get
            {
                if (instance == null)
                {
                    XElement service = File.Exists(ConfigFileName)
                        ? XDocument.Load(ConfigFileName).Root.Elements("Service").FirstOrDefault(s => (string)s.Attribute("Type") == "CACHE")
                        : null;
                    instance = service == null
                        ? new InProcessCache()
                        : (ICacheService)Activator.CreateInstance(Type.GetType((string)service.Attribute("ClassName") + ", " + (string)service.Attribute("Assembly"), true));
                }
                return instance;
            }
        }
    }
}
