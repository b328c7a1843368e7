using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Artech.Architecture.BL.Framework.Services;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Events;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common;
using Artech.Common.Diagnostics;
using Artech.Common.Helpers.Kmw;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Controls;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Types;
using Artech.Genexus.Common.Parts.SDT;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.TestGen;
using Evvidex.GXtest.BL.TestGen.Web;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Tests;
using GeneXus.Packages.ModuleManager;
using KbHost;
using Microsoft.Practices.CompositeUI.EventBroker;
using Xunit;
using static Evvidex.GXtest.Common.Misc.Enums;
using Properties = Evvidex.GXtest.BL.Package.Properties;

namespace GXtest.Tests
{
    /// <summary>The business layer's jobs on the example's stand-in KB (examples/ide), with PackageBL started as the IDE starts it.</summary>
    public class BusinessLayerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "gxtest-kb-" + Guid.NewGuid().ToString("N"));
        private readonly KBModel model;
        private readonly int outputMark;

        public BusinessLayerTests()
        {
            DemoKb.StartPackage();
            Artech.Common.Helpers.IO.PathHelper.PackagesPath = null;   // the IDE's own packages folder
            model = DemoKb.Create(folder).DesignModel;
            outputMark = Output.History.Count;
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private static OutputService Output => (OutputService)CommonServices.Output;

        /// <summary>What the code wrote to the output since the test started.</summary>
        private string Written => string.Join("\n", Output.History.Skip(outputMark).Select(l => l.Text));

        private T Get<T>(string name) where T : KBObject => model.Objects.OfType<T>().Single(o => o.Name == name);

        [Fact]
        public void ThePackageRegistersTheTestKindsAndPropertiesAndHandlesTheIdeEvents()
        {
            Assert.Equal(typeof(TestSuite), KBObjectDescriptor.Get("TestSuite").ObjectType);
            Assert.Equal(new[] { "UnitTest", "UITest", "UITestSD", "RestTest" },
                new[] { PackageBL.UnitTestDescriptor, PackageBL.UITestWebDescriptor, PackageBL.UITestSDDescriptor, PackageBL.RestTestDescriptor }.Select(d => d.Name));
            Assert.Contains(PackageBL.UnitTestDescriptor, KBObjectDescriptor.GetAll());
            Assert.Equal(CombinationAlgorithm.Pairwise, Enum.Parse(typeof(CombinationAlgorithm), model.GetPropertyValueString(Properties.Unit.Generation.GenerationAlgorithmPropertyName)));
            Assert.Equal("5", model.GetPropertyValueString(Properties.Unit.Generation.DataSetsCountPropertyName));

            var data = DemoKb.GenData(model, "Calc");
            DemoKb.GenerateBehindLicenceCheck(data);
            EventTopics.Fire(EventTopics.KBOpened, null, new KBEventArgs(model.KB));
            Assert.NotNull(SDT.Get(model, new QualifiedName("GXtest.RestSettings")));

            model.Environment.TargetModel.SetPropertyValue(Properties.General.RunTestsAfterBuildPropertyName, true);
            EventTopics.Fire(EventTopics.BeforeBuild, null, new BuildEventArgs(model, model.Environment.TargetModel));
            Assert.Contains(Messages.SettingUpTests, Written);
        }

        [Fact]
        public void AUnitTestForAProcedureGetsItsSdtDataPoolAndTestProcedureInTheTestsModule()
        {
            var data = DemoKb.GenData(model, "Calc");
            DemoKb.GenerateBehindLicenceCheck(data);

            Assert.Equal(new[] { "Tests.CalcTestSDT", "Tests.CalcTestData", "Tests.CalcTest" },
                new KBObject[] { data.SDT, data.DataProvider, data.Test }.Select(o => o.QualifiedNameString));
            Assert.Equal(new[] { "TestCaseId", "Amount", "Label", "Day", "ExpectedDay", "MsgDay", "Active", "Cust", "ExpectedCust", "MsgCust", "Total", "ExpectedTotal", "MsgTotal" },
                data.SDT.SDTStructure.Root.Items.Select(i => i.Name));
            Assert.Contains("Day = #", data.DataProvider.DataProviderSource.Source);
            string source = data.Test.ProcedurePart.Source;
            Assert.Contains("For &TestCaseData in CalcTestData()", source);
            Assert.Contains("&TestCaseData.Total = Calc(&TestCaseData.Amount, &TestCaseData.Label, &TestCaseData.Day, &TestCaseData.Active, &TestCaseData.Cust)", source);
            foreach (string output in new[] { "Day", "Cust", "Total" })
                Assert.Contains($"'%1.Expected{output}: %2'", source);
            Assert.True(TestObjectsHelper.IsUnitTest(data.Test));
        }

        [Theory]
        [InlineData(CombinationAlgorithm.CartesianProduct, 60)]   // 5 amounts x 2 labels x 3 days x 2 flags
        [InlineData(CombinationAlgorithm.Pairwise, 15)]           // every pair of values at least once: 5 amounts x 3 days
        [InlineData(CombinationAlgorithm.RandomCombination, 7)]   // the data sets count
        public void TheDataPoolHoldsTheDataSetsOfTheAlgorithm(CombinationAlgorithm algorithm, int sets)
        {
            model.SetPropertyValue(Properties.Unit.Generation.GenerationAlgorithmPropertyName, algorithm);
            model.SetPropertyValue(Properties.Unit.Generation.DataSetsCountPropertyName, (ushort)7);
            var data = DemoKb.GenData(model, "Calc");
            DemoKb.GenerateBehindLicenceCheck(data);

            List<string[]> dataSets = data.DataProvider.DataProviderSource.Source.Split(new[] { "CalcTestSDT" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(set => new[] { "Amount", "Label", "Day", "Active" }.Select(field => set.Split('\n').Single(l => l.Trim().StartsWith(field + " =")).Trim()).ToArray()).ToList();
            Assert.Equal(sets, dataSets.Count);
            if (algorithm == CombinationAlgorithm.Pairwise)
                Assert.Equal(15, dataSets.Select(set => set[0] + set[2]).Distinct().Count());
        }

        [Theory]
        [InlineData("CustomerList", "&TestCaseData.Result = CustomerList(&TestCaseData.Max)")]
        [InlineData("Client", "Client()")]
        public void AUnitTestForADataProviderOrBusinessComponentCallsIt(string target, string call)
        {
            var data = DemoKb.GenData(model, target);
            DemoKb.GenerateBehindLicenceCheck(data);

            Assert.Equal($"Tests.{target}Test", data.Test.QualifiedNameString);
            Assert.Contains(call, data.Test.ProcedurePart.Source);
        }

        [Fact]
        public void ARestTestCallsTheServiceWithTheRestSettings()
        {
            ExtensionInitialization.Initialize(model);   // as the IDE's command does before generating
            var data = DemoKb.GenData(model, "GetPrice", rest: true);
            DemoKb.GenerateBehindLicenceCheck(data);

            Assert.Equal("Tests.GetPriceRestTest", data.Test.QualifiedNameString);
            Assert.Equal("Parm(in:&RestSettings);", data.Test.Rules.Source);
            Assert.Equal("RestSettings, GXtest", data.Test.Variables.Variables.Single(v => v.Name == "RestSettings").GetPropertyValue("DataTypeString"));
            Assert.Contains("&HttpClient.Execute(!\"POST\", GetPrice.Type)", data.Test.ProcedurePart.Source);
            Assert.Contains("AssertNumericEquals(&TestCaseData.ExpectedPrice, &TestCaseData.Price", data.Test.ProcedurePart.Source);
            Assert.Equal(5, data.DataProvider.DataProviderSource.Source.Split(new[] { "TestCaseId =" }, StringSplitOptions.None).Length - 1);
            Assert.Equal(5, data.DataProvider.DataProviderSource.Source.Split(new[] { "ExpectedStatusCode = 200" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void ARestTestSendsAStructuredInputAndExpectsAnOutputOfAFileDomain()
        {
            ExtensionInitialization.Initialize(model);
            new Domain(model) { Name = "Document", Type = eDBType.BINARYFILE }.Save();
            var send = new Procedure(model) { Name = "Send" };
            send.Variables.Add("Place", "Location");
            send.Variables.Add("Receipt", "Document");
            send.Rules.Source = "parm(in:&Place, out:&Receipt);";
            send.SetPropertyValue("REST", true);
            send.Save();
            var data = DemoKb.GenData(model, "Send", rest: true);
            DemoKb.GenerateBehindLicenceCheck(data);

            Assert.Contains("&RequestBody = '{  \"Place\": ' + &Place.ToString() + ' }'", data.Test.ProcedurePart.Source);
            Assert.Contains("ExpectedReceipt", data.DataProvider.DataProviderSource.Source);
        }

        [Theory]
        [InlineData(false, "NoServerLinked")]
        [InlineData(true, "LicenseError")]
        public void GenerateRefusesWithTheLicenceMessage(bool hostedKB, string message)
        {
            model.KB.Properties.SetPropertyValue(KnowledgeBase.HostedKBProperty, hostedKB);

            Assert.False(new Generator(new OperationContext(model), DemoKb.GenData(model, "Calc")).Generate());
            Assert.Contains((string)typeof(Messages).GetProperty(message).GetValue(null), Written);
            Assert.DoesNotContain(model.Objects, o => o.Name == "CalcTest");
        }

        [Fact]
        public void AnObjectThatCannotBeTestedIsRefused()
        {
            Assert.False(new Generator(new OperationContext(model), DemoKb.GenData(model, "Invoice")).Generate());
            Assert.Contains(Messages.ObjectNotUnitTestable, Written);
        }

        [Theory]
        [InlineData("Home", "vName", "Enter")]
        [InlineData("Client", "ClientName", "BtnEnter")]
        public void AWebUITestDrivesTheFormControls(string target, string edit, string button)
        {
            ExtensionInitialization.Initialize(model);   // the GXtest module holds the Webdriver
            var test = (Procedure)WebUITestGenerator.Generate(model.Objects.Single(o => o.Name == target && !(o is Artech.Genexus.Common.Objects.Attribute)));

            Assert.Equal(target + "WebTest", test.Name);
            string source = test.ProcedurePart.Source;
            Assert.Contains($"&driver.Go({target}.Link())", source);
            Assert.Contains($"&driver.Type(!\"{edit}\", ", source);
            Assert.Contains($"&driver.Click(!\"{button}\")", source);
        }

        [Fact]
        public void AWebUITestLeavesAStructuredVariableToTheUser()
        {
            ExtensionInitialization.Initialize(model);
            var home = Get<WebPanel>("Home");
            home.Variables.Add("Cust", "Customer");
            home.WebForm.Add(new GxControl(RuntimeControlType.Edit, "vCust") { BasedOn = home.Variables.Get("Cust") });
            home.Save();

            string source = ((Procedure)WebUITestGenerator.Generate(home)).ProcedurePart.Source;
            Assert.Contains(string.Format(Messages.WebGenVarTypeNotSupported, "Cust", home.Variables.Get("Cust").Type), source);
        }

        [Theory]
        [InlineData("IS_UI_TEST", "driver", "Webdriver, GXtest", "Parm(in:&driver);")]
        [InlineData("IS_REST_TEST", "RestSettings", "RestSettings, GXtest", "Parm(in:&RestSettings);")]
        [InlineData("IS_UI_TEST_SD", "app", "UITestSD", "")]
        public void ANewTestGetsItsVariableAndParmRule(string kind, string variable, string type, string rules)
        {
            var test = new Procedure(model) { Name = "NewTest" };
            test.SetPropertyValue(kind, true);
            test.Save();
            ExtensionInitialization.Initialize(model);   // the GXtest module; for an SD test also the SD UI-test objects

            TestObjectGen.InitializeTest(test);

            Assert.Equal(type, test.Variables.Variables.Single(v => v.Name == variable).GetPropertyValue("DataTypeString"));
            Assert.Equal(rules, test.Rules.Source ?? "");
        }

        [Fact]
        public void ATestSuiteIsReadAndWrittenThroughItsPart()
        {
            var suite = new TestSuite(model) { Name = "Nightly" };
            suite.SetupObject = new KBObjectReference(Get<Procedure>("Calc"));
            suite.TeardownObject = new KBObjectReference(Get<Procedure>("GetPrice"));
            suite.Definition.Steps.Add(new TestSuiteStep(suite.Definition) { Test = Get<Procedure>("Calc"), Iterations = 3, RetriesOnError = 2, ContinueOnError = false });
            suite.Definition.Steps.Add(new TestSuiteStep(suite.Definition) { Test = Get<Procedure>("GetPrice") });
            suite.Save();

            var binary = new TestSuite(model) { Name = "FromBinary" };
            binary.Definition.LoadData(new BinaryStream(suite.Definition.GetData()));
            var kmw = new StringWriter();
            using (var writer = XmlWriter.Create(kmw, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Part");
                KmwObjectSerialization.Serialize(suite.Definition, new KmwXmlWriter(writer), new SerializationContext());
                writer.WriteEndElement();
            }
            var imported = new TestSuite(model) { Name = "FromKmw" };
            XPathNavigator part = new XPathDocument(new StringReader(kmw.ToString())).CreateNavigator();
            part.MoveToFirstChild();
            new PackageBL().ReadPart(imported.Definition, part, ImportOptions.Default, null, new OutputMessages());

            foreach (TestSuite copy in new[] { binary, imported })
            {
                Assert.Equal(new[] { "Calc 3 2 False", "GetPrice 1 0 True" }, copy.Definition.Steps.Select(s => $"{s.Test.Name} {s.Iterations} {s.RetriesOnError} {s.ContinueOnError}"));
            }
            TestSuite saved = TestSuite.Get(model, "Nightly");
            Assert.Equal("Calc GetPrice", saved.SetupObject.GetKBObject(model).Name + " " + saved.TeardownObject.GetKBObject(model).Name);
        }

        [Fact]
        public void SetAsExpectedPutsTheObtainedValuesInTheDataPool()
        {
            DemoKb.GenerateBehindLicenceCheck(DemoKb.GenData(model, "Calc"));
            var failed = new UnitTestResult { Name = "Tests.CalcTest", Result = ResultType.ERROR };
            failed.Items.Add(new Assertion { Type = AssertionType.Numeric, Expected = "0", Obtained = "84.5", ErrorMsg = "2.ExpectedTotal: ", Result = ResultType.ERROR });

            TestsManager.SetAsExpected(model, failed, failed.Items.OfType<Assertion>().ToList());

            string[] sets = Get<DataProvider>("CalcTestData").DataProviderSource.Source.Split(new[] { "CalcTestSDT" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Contains("ExpectedTotal = 84.5", sets[1]);
            Assert.Contains("ExpectedTotal = 0", sets[0]);
        }

        [Fact]
        public void AnObtainedImageBecomesItsUriInTheDataPool()
        {
            var photo = new SDTLevelDTO("Photo", "", eDBType.BITMAP, "", 0, 0, false, null);
            Assert.Equal("{\nImageURI = 'http://host/a.png'\n}", SDTHelper.GetGXCodeFromJSon("http://host/a.png", photo).Replace("\r", ""));
        }

        [Fact]
        public void TheGXtestModuleIsImportedAndUpdated()
        {
            Assert.True(ExtensionInitialization.Initialize(model));
            var package = BLServices.ModuleManager.ListServers().SelectMany(s => s.List()).First(p => p.Version == "4.1.0");
            Assert.Equal("4.1.0", BLServices.ModuleManager.GetInstalledVersion(model, package));
            Assert.True(SDT.Get(model, new QualifiedName("GXtest.RestSettings")).IsReadOnly);
            Assert.False(Evvidex.GXtest.BL.Initializers.ModuleManager.NewGXtestModuleVersionIsAvailable(model, out _));

            string newer = Path.Combine(folder, "newer");
            Directory.CreateDirectory(newer);
            File.WriteAllText(Path.Combine(newer, "GXtest.xml"), File.ReadAllText(Path.Combine(DemoKb.ModulesFolder, "GXtest.xml")).Replace("4.1.0", "4.2.0").Replace("\"BaseURL\"", "\"BasePath\""));
            BLServices.ModuleManager.AddServer(new LocalFileSystemModuleManagerServer(newer));

            Assert.True(ExtensionInitialization.Initialize(model));
            Assert.Equal("4.2.0", BLServices.ModuleManager.GetInstalledVersion(model, package));
            Assert.Contains("BasePath", SDT.Get(model, new QualifiedName("GXtest.RestSettings")).SDTStructure.Root.Items.Select(i => i.Name));
        }
    }
}
