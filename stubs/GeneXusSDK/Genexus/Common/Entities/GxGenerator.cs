// Stand-in for the generator entities of the GeneXus SDK (Artech.Genexus.Common.Entities).
using System.Collections.Generic;
using Artech.Common.Properties;

namespace Artech.Genexus.Common.Entities
{
    public enum GeneratorType
    {
        NET,
        NET_Web_Optimized,
        NET_WebForm_Optimized,
        NETCore3,
        Java,
        JavaWeb,
        SmartDevices
    }

    /// <summary>A generator of an environment: its kind, its number and its properties (WebRoot, CSHARP_NAME_SPACE, PACKAGE, PROTOTYPE_BUILD, MSBUILD_COMPILER_OPTIONS, ...).</summary>
    public class GxGenerator
    {
        public const int SmartDevicesId = 26;
        private static readonly Dictionary<GeneratorType, int> Ids = new Dictionary<GeneratorType, int>
        {
            { GeneratorType.NET, 15 }, { GeneratorType.NET_Web_Optimized, 15 }, { GeneratorType.NET_WebForm_Optimized, 15 },
            { GeneratorType.NETCore3, 20 }, { GeneratorType.Java, 12 }, { GeneratorType.JavaWeb, 12 }, { GeneratorType.SmartDevices, SmartDevicesId }
        };

        public GxGenerator(GeneratorType type)
        {
            GeneratorType = type;
            Generator = Ids[type];
            PropertiesDefinition definitions = new PropertiesDefinition(typeof(GxGenerator).FullName);
            bool java = type == GeneratorType.Java || type == GeneratorType.JavaWeb;
            definitions.AddDefinition("WebRoot", typeof(string), java ? "http://localhost:8080/servlet/" : "http://localhost/");
            definitions.AddDefinition("CSHARP_NAME_SPACE", typeof(string), "GeneXus.Programs");
            definitions.AddDefinition("PACKAGE", typeof(string), "com.genexus");
            definitions.AddDefinition("PROTOTYPE_BUILD", typeof(string), "MSBuild");
            definitions.AddDefinition("MSBUILD_COMPILER_OPTIONS", typeof(string), string.Empty);
            Properties = new PropertyManager(this, () => definitions);
        }

        public GeneratorType GeneratorType { get; }
        public int Generator { get; }
        public PropertyManager Properties { get; }

        public override string ToString() => GeneratorType.ToString();
    }
}
