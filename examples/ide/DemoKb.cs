using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Artech.Architecture.BL.Framework.Packages;
using Artech.Architecture.BL.Framework.Services;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Controls;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Types;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.TestGen;
using Evvidex.GXtest.BL.TestGen.DataTypes;
using GeneXus.Packages.ModuleManager;
using static Evvidex.GXtest.Common.Misc.Enums;
using Unit = Evvidex.GXtest.BL.Package.Properties.Unit;

namespace KbHost
{
    /// <summary>The host's part: starts the BL package, fills a stand-in KB, and hands the generator its data as the IDE's commands do.</summary>
    public static class DemoKb
    {
        /// <summary>The folder of the GXtest module package (modules/GXtest.xml beside this program).</summary>
        public static readonly string ModulesFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "modules");

        /// <summary>Loads PackageBL as the IDE does and offers the module server with the GXtest module package (once per process).</summary>
        public static void StartPackage()
        {
            lock (ModulesFolder)
            {
                if (!PackageLoader.Loaded.OfType<PackageBL>().Any())
                    PackageLoader.Load(new PackageBL());
                if (!BLServices.ModuleManager.ListServers().OfType<LocalFileSystemModuleManagerServer>().Any(s => s.Folder == ModulesFolder))
                    BLServices.ModuleManager.AddServer(new LocalFileSystemModuleManagerServer(ModulesFolder));
            }
        }

        /// <summary>A KB with the objects the jobs work on.</summary>
        public static KnowledgeBase Create(string folder)
        {
            var kb = new KnowledgeBase(folder, "Demo");
            KBModel model = kb.DesignModel;

            var customer = new SDT(model) { Name = "Customer" };
            customer.SDTStructure.Root.AddItem("Id", "Numeric(4.0)");
            customer.SDTStructure.Root.AddItem("Name", "Character(40)");
            customer.Save();

            // A procedure with in, out and inout parameters of several types
            var calc = new Procedure(model) { Name = "Calc" };
            calc.Variables.Add("Amount", "Numeric(10.2)");
            calc.Variables.Add("Label", "Character(20)");
            calc.Variables.Add("Day", "Date");
            calc.Variables.Add("Active", "Boolean");
            calc.Variables.Add("Cust", "Customer");
            calc.Variables.Add("Total", "Numeric(12.2)");
            calc.Rules.Source = "parm(in:&Amount, in:&Label, inout:&Day, in:&Active, out:&Cust, out:&Total);";
            calc.ProcedurePart.Source = "&Total = &Amount * 2\n&Cust.Name = &Label";
            calc.Save();

            var list = new DataProvider(model) { Name = "CustomerList" };
            list.Variables.Add("Max", "Numeric(4.0)");
            list.Variables.Add("Result", "Customer");
            list.Rules.Source = "parm(in:&Max, out:&Result);";
            list.DataProviderSource.Source = "Customer\n{\n\tId = &Max\n\tName = 'First'\n}";
            list.SetPropertyValue("OutputSDT", new Artech.Genexus.Common.CustomTypes.DataProviderOutputReference(customer));
            list.Save();

            var id = new Artech.Genexus.Common.Objects.Attribute(model) { Name = "ClientId", Type = eDBType.NUMERIC, Length = 4 };
            id.Save();
            var name = new Artech.Genexus.Common.Objects.Attribute(model) { Name = "ClientName", Type = eDBType.CHARACTER, Length = 40 };
            name.Save();
            var client = new Transaction(model) { Name = "Client", IsBusinessComponent = true };
            client.Structure.AddAttribute(id, true);
            client.Structure.AddAttribute(name, false);
            var clientTable = client.WebForm.Add(new GxControl(RuntimeControlType.Table, "Table1"));
            clientTable.Add(new GxControl(RuntimeControlType.Edit, "ClientName") { BasedOn = name });
            clientTable.Add(new GxControl(RuntimeControlType.Button, "BtnEnter") { Caption = "Confirm" });
            client.Save();

            // A procedure exposed as a REST service
            var price = new Procedure(model) { Name = "GetPrice" };
            price.Variables.Add("ProductId", "Numeric(6.0)");
            price.Variables.Add("Price", "Numeric(10.2)");
            price.Rules.Source = "parm(in:&ProductId, out:&Price);";
            price.SetPropertyValue("idISPRCWEBSERVICE", true);
            price.SetPropertyValue("REST", true);
            price.Save();

            var home = new WebPanel(model) { Name = "Home" };
            home.Variables.Add("Name", "Character(20)");
            var table = home.WebForm.Add(new GxControl(RuntimeControlType.Table, "Table1"));
            table.Add(new GxControl(RuntimeControlType.Edit, "vName") { BasedOn = home.Variables.Get("Name") });
            table.Add(new GxControl(RuntimeControlType.Button, "Enter") { Caption = "Confirm" });
            home.Save();

            // Not testable: a transaction that is not a business component
            new Transaction(model) { Name = "Invoice" }.Save();
            return kb;
        }

        /// <summary>
        /// Unit tests for coverage (examples/coverage holds their run's results and trace): CalcTest calls Calc and Log,
        /// CustomerListTest calls CustomerList, PriceTest (disabled) calls GetPrice; Log is ignored for test coverage.
        /// </summary>
        public static void AddCoverageTests(KBModel model)
        {
            var log = new Procedure(model) { Name = "Log" };
            log.SetPropertyValue(Properties.KBObjects.IgnoreForTestCoveragePropertyName, true);
            log.Save();
            foreach (var (name, source, enabled) in new[] { ("CalcTest", "Calc(10, 'A', &Day, true, &Cust, &Total)\nLog()", true),
                                                            ("CustomerListTest", "&Cust = CustomerList(3)", true),
                                                            ("PriceTest", "GetPrice(1, &Total)", false) })
            {
                var test = new Procedure(model) { Name = name };
                test.Variables.Add("Day", "Date");
                test.Variables.Add("Cust", "Customer");
                test.Variables.Add("Total", "Numeric(12.2)");
                test.ProcedurePart.Source = source;
                test.SetPropertyValue(TestObjectsHelper.UnitTestProperty, true);
                test.SetPropertyValue(TestObjectsHelper.TestEnabledProperty, enabled);
                test.Save();
            }
        }

        /// <summary>The generator's data as the IDE's "Create unit test" and "Create REST test" commands build it, from the model's properties.</summary>
        public static TestGenData GenData(KBModel model, string target, bool rest = false)
        {
            Enum.TryParse(model.GetPropertyValueString(Unit.Generation.GenerationAlgorithmPropertyName), out CombinationAlgorithm algorithm);
            Enum.TryParse(model.GetPropertyValueString(Unit.Generation.ParameterValuesSourcePropertyName), out TestGenSource source);
            return new TestGenData
            {
                Model = model,
                Target = ObjectHandler.ResolveObjectName(model, null, target),
                Algorithm = algorithm,
                ValuesSource = source,
                TestCasesCount = (uint)ushort.Parse(model.GetPropertyValueString(Unit.Generation.DataSetsCountPropertyName)),
                Rest = rest
            };
        }

        /// <summary>
        /// Generator.Generate refuses unless the licence check passes, and no licence can pass here. This runs the steps
        /// Generate runs after its check, in its order (they are private, so through reflection).
        /// </summary>
        public static void GenerateBehindLicenceCheck(TestGenData data)
        {
            var generator = new Generator(new OperationContext(data.Model), data);
            Type type = typeof(Generator), objectHandler = typeof(ObjectHandler), folderHandler = typeof(FolderHandler);
            type.GetProperty("TestName", Flags).SetValue(generator, Step(objectHandler, "GetAvailableNameFrom", data, ""));
            type.GetProperty("Parent", Flags).SetValue(generator, Step(folderHandler, "MirrorPathInTestsModule", data.Target));
            object testDTO = Step(generator, data.Rest ? "CreateRestTestDTO" : "CreateUnitTestDTO");
            if (data.Rest)
                Step(generator, "CheckDefinedAndSetDefaultBaseURL");
            Step(generator, "SaveGeneratedSource", testDTO);
            Step(generator, "PlaceGeneratedFiles");
        }

        private const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        private static object Step(object target, string name, params object[] args)
        {
            MethodInfo method = (target as Type ?? target.GetType()).GetMethods(Flags).Single(m => m.Name == name && m.GetParameters().Length == args.Length
                && (args.Length == 0 || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])));
            try { return method.Invoke(target is Type ? null : target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
    }
}
