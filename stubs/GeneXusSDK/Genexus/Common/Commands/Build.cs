// Stand-in for the build commands of the GeneXus SDK (Artech.Genexus.Common.Commands): the stand-in has no generator, so a build reports what it would build and fails.
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Udm.Framework;

namespace Artech.Genexus.Common.Commands
{
    [Flags]
    public enum BuildOptions
    {
        None = 0,
        Generate = 1,
        Build = 2,
        Reorganize = 4
    }

    public class DevelopmentWorkingSet
    {
        public DevelopmentWorkingSet(KBModel targetModel)
        {
            TargetModel = targetModel;
        }

        public KBModel TargetModel { get; }
    }

    public static class BuildCommandFilter
    {
        public enum Scope
        {
            All,
            GeneratorStart
        }

        public class CommandSet
        {
            public Scope Scope { get; set; }
        }
    }

    public class BuildArgs
    {
        public BuildArgs(DevelopmentWorkingSet workingSet, BuildOptions options, IEnumerable<EntityKey> keys)
        {
            WorkingSet = workingSet;
            Options = options;
            Keys = keys?.ToList() ?? new List<EntityKey>();
        }

        public DevelopmentWorkingSet WorkingSet { get; }
        public BuildOptions Options { get; }
        public List<EntityKey> Keys { get; }
        public BuildCommandFilter.CommandSet CustomBuild { get; set; }
    }

    public interface IBuildCommand
    {
        bool Do();
    }

    public class BuildCommandFactory
    {
        public static BuildCommandFactory Factory { get; set; } = new BuildCommandFactory();

        public virtual IBuildCommand Create(BuildArgs args) => new BuildCommand(args);

        private class BuildCommand : IBuildCommand
        {
            private readonly BuildArgs args;

            public BuildCommand(BuildArgs args)
            {
                this.args = args;
            }

            public bool Do()
            {
                KBModel model = args.WorkingSet.TargetModel;
                string objects = string.Join(", ", args.Keys.Select(k => model.Objects.Get(k)?.QualifiedNameString ?? k.ToString()));
                CommonServices.Output?.AddErrorLine("Build", $"Cannot {args.Options} {objects}: the stand-in has no generator.");
                return false;
            }
        }
    }
}
