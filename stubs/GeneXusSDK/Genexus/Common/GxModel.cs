// Stand-in for the GeneXus view of a model in the GeneXus SDK (Artech.Genexus.Common): the environment's generators.
using System.Collections.Generic;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Entities;

namespace Artech.Genexus.Common
{
    /// <summary>The generators of an environment; by default one .NET Framework generator. A host may set others.</summary>
    public class GxModel
    {
        private GxGenerator generator;

        public GxModel(KBModel model)
        {
            Model = model;
            Generator = new GxGenerator(GeneratorType.NET);
        }

        public KBModel Model { get; }

        public List<GxGenerator> Generators { get; } = new List<GxGenerator>();

        /// <summary>The main (back-end) generator; setting it adds it to Generators.</summary>
        public GxGenerator Generator
        {
            get { return generator; }
            set
            {
                generator = value;
                if (value != null && !Generators.Contains(value))
                    Generators.Insert(0, value);
            }
        }
    }
}
