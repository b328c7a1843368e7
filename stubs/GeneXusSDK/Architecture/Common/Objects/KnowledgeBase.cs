// Stand-in for the knowledge base of the GeneXus SDK (Artech.Architecture.Common.Objects): an in-memory KB a host or a test fills.
using System;
using System.Collections.Generic;
using System.IO;
using Artech.Common.Properties;

namespace Artech.Architecture.Common.Objects
{
    /// <summary>
    /// An in-memory knowledge base: a design model and one environment (target model) sharing the same objects.
    /// A host creates it with <c>new KnowledgeBase(folder)</c> and fills <see cref="DesignModel"/> through the object kinds' own API.
    /// KB properties: MAX_NUMERIC_LEN (int, 18), HostedKB (bool, false: a KB hosted on the GeneXus cloud),
    /// GXserverURL / GXserverUser (string: the GeneXus Server the KB is linked to, empty when not linked).
    /// </summary>
    public class KnowledgeBase
    {
        public const string MaxNumericLengthProperty = "MAX_NUMERIC_LEN";
        public const string HostedKBProperty = "HostedKB";
        public const string ServerUrlProperty = "GXserverURL";
        public const string ServerUserProperty = "GXserverUser";

        private static readonly PropertiesDefinition BuiltInDefinitions = CreateBuiltInDefinitions();

        public KnowledgeBase(string location, string name = null, string targetPath = "CSharpModel")
        {
            Location = Path.GetFullPath(location);
            Directory.CreateDirectory(Location);
            Name = string.IsNullOrEmpty(name) ? new DirectoryInfo(Location).Name : name;
            Properties = new PropertyManager(this, () => BuiltInDefinitions);
            DesignModel = new KBModel(this, ModelType.Design, null);
            KBModel target = new KBModel(this, ModelType.Prototype, DesignModel) { TargetPath = targetPath };
            DesignModel.Environment = target.Environment = new KBEnvironment(DesignModel, target);
        }

        public string Name { get; }
        public string Location { get; }
        public KBModel DesignModel { get; }
        public PropertyManager Properties { get; }

        /// <summary>The KB opened last by a host; what the IDE calls the current KB.</summary>
        public static KnowledgeBase Current { get; set; }

        private static PropertiesDefinition CreateBuiltInDefinitions()
        {
            PropertiesDefinition definitions = new PropertiesDefinition(typeof(KnowledgeBase).FullName);
            definitions.AddDefinition(MaxNumericLengthProperty, typeof(int), 18);
            definitions.AddDefinition(HostedKBProperty, typeof(bool), false);
            definitions.AddDefinition(ServerUrlProperty, typeof(string), string.Empty);
            definitions.AddDefinition(ServerUserProperty, typeof(string), string.Empty);
            return definitions;
        }

        public override string ToString() => Name;
    }

    public enum ModelType
    {
        Design,
        Prototype,
        Production
    }

    /// <summary>An environment of the KB: the design model and its target (prototype) model.</summary>
    public class KBEnvironment
    {
        public KBEnvironment(KBModel designModel, KBModel targetModel)
        {
            DesignModel = designModel;
            TargetModel = targetModel;
        }

        public string Name => TargetModel.TargetPath;
        public KBModel DesignModel { get; }
        public KBModel TargetModel { get; }
    }
}
