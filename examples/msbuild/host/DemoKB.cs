using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Artech.Architecture.BL.Framework.Packages;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Entities;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Package;
using Microsoft.Build.Framework;

namespace GXtest.Examples
{
    /// <summary>
    /// What GeneXus does before it runs the GXtest tasks: a KB open with the examples' tests (procedures marked as
    /// unit tests, a suite with a set-up and a tear-down), and the tests built into the target web/bin (the compiled
    /// procedures of examples/bin).
    /// </summary>
    public static class DemoKB
    {
        public static readonly string Root = FindRoot();
        public const string UnitTests = "UnitTestPass;UnitTestFail;DataPoolTest";
        private static bool packageLoaded;

        public static KnowledgeBase Open(string folder, GeneratorType generator = GeneratorType.NETCore3)
        {
            if (!packageLoaded)
            {
                PackageLoader.Load(new PackageBL());
                packageLoaded = true;
            }

            KnowledgeBase kb = new KnowledgeBase(folder, "Demo");
            KBModel model = kb.DesignModel;
            GxGenerator gxGenerator = new GxGenerator(generator);
            gxGenerator.Properties.SetPropertyValue("CSHARP_NAME_SPACE", "EldeRen.Programs");
            model.Environment.TargetModel.GetAs<GxModel>().Generator = gxGenerator;

            foreach (string name in UnitTests.Split(';'))
                UnitTest(model, name);
            Procedure setUp = Save(new Procedure(model) { Name = "SetUpData" });
            Procedure tearDown = Save(new Procedure(model) { Name = "TearDownData" });
            TestSuite suite = new TestSuite(model) { Name = "StateSuite" };
            suite.SetupObject = new KBObjectReference(setUp);
            suite.TeardownObject = new KBObjectReference(tearDown);
            Procedure suiteTest = UnitTest(model, "SuiteStateTest");
            suiteTest.SetPropertyValue(TestObjectsHelper.TestEnabledProperty, false);   // runs in its suite only (it needs the set-up)
            suiteTest.Save();
            suite.Definition.Steps.Add(new TestSuiteStep(suite.Definition) { Test = suiteTest, Iterations = 2 });
            suite.Save();

            // the build: the compiled objects in <web>/bin, the application's data in <web>/data
            string web = Path.Combine(kb.Location, model.Environment.TargetModel.TargetPath, "web");
            Copy(Path.Combine(Root, "examples", "bin"), Path.Combine(web, "bin"));
            Copy(Path.Combine(Root, "examples", "data"), Path.Combine(web, "data"));

            KnowledgeBase.Current = kb;
            return kb;
        }

        public static Procedure UnitTest(KBModel model, string name)
        {
            Procedure test = new Procedure(model) { Name = name };
            test.SetPropertyValue(TestObjectsHelper.UnitTestProperty, true);
            return Save(test);
        }

        private static Procedure Save(Procedure procedure)
        {
            procedure.Save();
            return procedure;
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "GXtest.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }
    }

    /// <summary>Runs a task as MSBuild does (its build engine keeps what the task logged).</summary>
    public class TaskHost : IBuildEngine
    {
        public List<string> Errors { get; } = new List<string>();
        public List<string> Messages { get; } = new List<string>();

        public bool Run(ITask task)
        {
            task.BuildEngine = this;
            return task.Execute();
        }

        public void LogErrorEvent(BuildErrorEventArgs e) { Errors.Add(e.Message); Console.WriteLine("error: " + e.Message); }
        public void LogWarningEvent(BuildWarningEventArgs e) { Messages.Add(e.Message); Console.WriteLine("warning: " + e.Message); }
        public void LogMessageEvent(BuildMessageEventArgs e) { Messages.Add(e.Message); Console.WriteLine(e.Message); }
        public void LogCustomEvent(CustomBuildEventArgs e) { Messages.Add(e.Message); }
        public bool BuildProjectFile(string projectFileName, string[] targetNames, IDictionary globalProperties, IDictionary targetOutputs) => false;
        public bool ContinueOnError => false;
        public int LineNumberOfTaskNode => 0;
        public int ColumnNumberOfTaskNode => 0;
        public string ProjectFileOfTaskNode => "GXtestTasksHost";
    }
}
