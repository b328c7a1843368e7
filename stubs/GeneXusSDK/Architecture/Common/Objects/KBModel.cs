// Stand-in for a model of a knowledge base in the GeneXus SDK (Artech.Architecture.Common.Objects): objects, root module, properties.
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Descriptors;
using Artech.Common.Properties;

namespace Artech.Architecture.Common.Objects
{
    /// <summary>
    /// A model of the KB. The design model and the target model share one object collection and one root module;
    /// each has its own properties (property definitions registered for KBModel apply by model type through their resolvers).
    /// Built-in model properties: OBJNAME_LEN (int, 128), EnableIntegratedSecurity (bool, false), idGenCodeCoverageInfo (string, "No").
    /// </summary>
    public class KBModel : PropertiesObject
    {
        private static readonly PropertiesDefinition BuiltInDefinitions = CreateBuiltInDefinitions();
        private readonly Dictionary<Type, object> views = new Dictionary<Type, object>();

        internal KBModel(KnowledgeBase kb, ModelType type, KBModel designModel)
        {
            KB = kb;
            Type = type;
            if (designModel == null)
            {
                Objects = new KBObjectCollection(this);
                RootModule = new Module(this, true);
            }
            else
            {
                Objects = designModel.Objects;
                RootModule = designModel.RootModule;
            }
        }

        public KnowledgeBase KB { get; }
        public ModelType Type { get; }
        public KBEnvironment Environment { get; internal set; }
        public KBObjectCollection Objects { get; }
        public Module RootModule { get; }

        /// <summary>The target model's folder under the KB folder (e.g. "CSharpModel").</summary>
        public string TargetPath { get; set; } = string.Empty;

        /// <summary>Commits the model; the stand-in keeps everything in memory, so only the dirty marks are cleared.</summary>
        public void Save()
        {
            Dirty = false;
        }

        public bool Dirty { get; private set; }

        public override void SetPropertyValue(string name, object value)
        {
            base.SetPropertyValue(name, value);
            Dirty = true;
        }

        /// <summary>A typed view of the model (GxModel: the environment's generators), one per environment.</summary>
        public T GetAs<T>() where T : class
        {
            KBModel owner = Environment?.TargetModel ?? this;
            if (owner != this)
                return owner.GetAs<T>();
            if (!views.TryGetValue(typeof(T), out object view))
            {
                view = Activator.CreateInstance(typeof(T), this);
                views[typeof(T)] = view;
            }
            return (T)view;
        }

        public KBObjectCollection<T> GetObjects<T>() where T : KBObject
        {
            return new KBObjectCollection<T>(this);
        }

        protected override IEnumerable<PropDefinition> GetPropertiesDefinitions()
        {
            return BuiltInDefinitions
                .Concat(base.GetPropertiesDefinitions())
                .Concat(DefinitionsHelper.GetDefinitions(DefinitionsHelper.GetPropertiesDefinitionKey<KBModel>()));
        }

        private static PropertiesDefinition CreateBuiltInDefinitions()
        {
            PropertiesDefinition definitions = new PropertiesDefinition(typeof(KBModel).FullName);
            definitions.AddDefinition("OBJNAME_LEN", typeof(int), 128);
            definitions.AddDefinition("EnableIntegratedSecurity", typeof(bool), false);
            definitions.AddDefinition("idGenCodeCoverageInfo", typeof(string), "No");
            return definitions;
        }

        public override string ToString() => KB.Name + " (" + Type + ")";
    }
}
