using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Events;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common.Diagnostics;
using Artech.Common.Helpers.Kmw;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.TestGen;
using Evvidex.GXtest.BL.TestGen.Web;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Tests;
using Microsoft.Practices.CompositeUI.EventBroker;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace KbHost
{
    /// <summary>Starts the GXtest BL package on a stand-in KB and runs its jobs: usage KbHost.exe [kb folder]</summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "gxtest-kb-" + Guid.NewGuid().ToString("N"));
            // the IDE's packages folder: the build lays GXtestFiles (and the KbHost build the SD export file) under out/
            Artech.Common.Helpers.IO.PathHelper.PackagesPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "out"));
            DemoKb.StartPackage();
            Console.WriteLine("== Package started; object kinds: " + KBObjectDescriptor.Get<TestSuite>().Name + ", " + string.Join(", ", KBObjectDescriptor.GetAll().OfType<KBObjectDerivedDescriptor>().Select(d => d.Name)));
            KBModel model = DemoKb.Create(folder).DesignModel;
            Console.WriteLine("== KB in " + folder + ": " + string.Join(", ", model.Objects.Select(o => o.Name)));

            Console.WriteLine("== Import the GXtest module");
            ExtensionInitialization.Initialize(model);

            Console.WriteLine("== Generator.Generate (licence check)");
            Console.WriteLine("returns " + new Generator(new OperationContext(model), DemoKb.GenData(model, "Calc")).Generate());
            Console.WriteLine("== Not testable: Invoice");
            Console.WriteLine("returns " + new Generator(new OperationContext(model), DemoKb.GenData(model, "Invoice")).Generate());

            foreach (var (target, rest) in new[] { ("Calc", false), ("CustomerList", false), ("Client", false), ("GetPrice", true) })
            {
                Console.WriteLine($"== {(rest ? "REST" : "Unit")} test for {target} (the steps behind the licence check)");
                var data = DemoKb.GenData(model, target, rest);
                DemoKb.GenerateBehindLicenceCheck(data);
                Console.WriteLine($"{data.Test.QualifiedNameString} rules {data.Test.Rules.Source}\n{data.Test.ProcedurePart.Source}");
                if (target == "Calc")
                {
                    string[] sets = data.DataProvider.DataProviderSource.Source.Split(new[] { data.SDT.Name }, StringSplitOptions.RemoveEmptyEntries);
                    Console.WriteLine($"{data.DataProvider.QualifiedNameString}: {sets.Length} data sets ({data.Algorithm}); the first:\n{data.SDT.Name}{sets[0]}");
                }
            }

            foreach (string target in new[] { "Home", "Client" })
            {
                Console.WriteLine("== Web UI test for " + target);
                Console.WriteLine(((Procedure)WebUITestGenerator.Generate(model.Objects.First(o => o.Name == target && !(o is Artech.Genexus.Common.Objects.Attribute)))).ProcedurePart.Source);
            }

            Console.WriteLine("== New test objects");
            foreach (string kind in new[] { TestObjectsHelper.UITestWebProperty, TestObjectsHelper.RestTestProperty, TestObjectsHelper.UITestSDProperty })
            {
                var test = new Procedure(model) { Name = "New" + kind };
                test.SetPropertyValue(kind, true);
                test.Save();
                if (kind == TestObjectsHelper.UITestSDProperty)
                    ExtensionInitialization.Initialize(model);   // the SD UI-test export file is imported once the KB has an SD test
                TestObjectGen.InitializeTest(test);
                Console.WriteLine($"{kind}: rules '{test.Rules.Source}', variables {string.Join(", ", test.Variables.Variables.Select(v => v.Name + ":" + v.GetPropertyValue("DataTypeString")))}");
            }

            Console.WriteLine("== Test suite");
            var suite = new TestSuite(model) { Name = "Nightly" };
            suite.SetupObject = new KBObjectReference(model.Objects.First(o => o.Name == "Calc"));
            suite.TeardownObject = new KBObjectReference(model.Objects.First(o => o.Name == "GetPrice"));
            suite.Definition.Steps.Add(new TestSuiteStep(suite.Definition) { Test = model.Objects.First(o => o.Name == "CalcTest"), Iterations = 3, RetriesOnError = 2, ContinueOnError = false });
            suite.Save();
            var copy = new TestSuite(model) { Name = "NightlyCopy" };
            copy.Definition.LoadData(new Artech.Common.BinaryStream(suite.Definition.GetData()));
            TestSuiteStep step = copy.Definition.Steps[0];
            Console.WriteLine($"binary: {step.Test.Name} iterations {step.Iterations} retries {step.RetriesOnError} continue {step.ContinueOnError}; set-up {suite.SetupObject.GetKBObject(model).Name}, tear-down {suite.TeardownObject.GetKBObject(model).Name}");
            var kmw = new StringWriter();
            using (var writer = XmlWriter.Create(kmw, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Part");
                KmwObjectSerialization.Serialize(suite.Definition, new KmwXmlWriter(writer), new SerializationContext());
                writer.WriteEndElement();
            }
            Console.WriteLine("KMW: " + kmw);

            Console.WriteLine("== Set obtained values as expected");
            var failed = new UnitTestResult { Name = "Tests.CalcTest", Result = ResultType.ERROR };
            failed.Items.Add(new Assertion { Type = AssertionType.Numeric, Expected = "0", Obtained = "84.5", ErrorMsg = "1.ExpectedTotal: ", Result = ResultType.ERROR });
            TestsManager.SetAsExpected(model, failed, failed.Items.OfType<Assertion>().ToList());
            Console.WriteLine(model.Objects.OfType<DataProvider>().First(d => d.Name == "CalcTestData").DataProviderSource.Source.Split('\n').First(l => l.Contains("ExpectedTotal")).Trim());

            Console.WriteLine("== IDE events");
            EventTopics.Fire(EventTopics.KBOpened, null, new KBEventArgs(model.KB));
            model.Environment.TargetModel.SetPropertyValue(Properties.General.RunTestsAfterBuildPropertyName, true);
            EventTopics.Fire(EventTopics.BeforeBuild, null, new BuildEventArgs(model, model.Environment.TargetModel));
        }
    }
}
