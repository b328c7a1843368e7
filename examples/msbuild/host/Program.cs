using System;
using System.IO;
using Artech.Architecture.Common.Objects;
using Artech.Common.Helpers.IO;
using Evvidex.GXtest.Tasks;
using Microsoft.Build.Utilities;

namespace GXtest.Examples
{
    /// <summary>
    /// Opens the demo KB (folder: the first argument, else a new temporary one), then runs the tasks on it as MSBuild
    /// would: CreateTestsExecutionFile writes the execution file of a suite and two tests into the target web folder
    /// (run it there with a runner, see README.md), and RunTests, which the licence check refuses.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "gxtest-kb-" + Guid.NewGuid().ToString("N"));
            PathHelper.PackagesPath = Path.Combine(DemoKB.Root, "out");   // the IDE's packages folder: the build lays GXtestFiles there
            KnowledgeBase kb = DemoKB.Open(folder);
            string web = Path.Combine(kb.Location, kb.DesignModel.Environment.TargetModel.TargetPath, "web");
            TaskHost host = new TaskHost();

            CreateTestsExecutionFile create = new CreateTestsExecutionFile { ObjectNames = "StateSuite;UnitTestPass;UnitTestFail", FilePath = Path.Combine(web, "execution.json") };
            if (!host.Run(create))
                return 1;
            Console.WriteLine("Execution file: " + create.GXtestExecutionDataFile);

            RunTests run = new RunTests { Type = "all", Build = false };
            bool ran = host.Run(run);
            Console.WriteLine("RunTests: " + (ran ? "ran" : "refused") + "; executed " + run.ExecutedCount);
            return 0;
        }
    }
}
