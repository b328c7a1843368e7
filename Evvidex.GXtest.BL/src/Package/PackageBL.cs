/*
 * Extends the host IDE with test support for knowledge bases. Initialize registers the TestSuite
 * object type and its structure part, attaches test-related property definitions to Procedure,
 * SDT, DataProvider, Transaction and Domain, and registers model-level test settings.
 * GetKBObjectDerivedDescriptors publishes four Procedure-based test kinds under one test category
 * and caches them in static fields, so the public descriptor getters stay null until that iterator
 * has been enumerated. Two event handlers prepare unit-test execution before a full build and
 * initialize the extension when a KB with tests opens. Dependency analysis is delegated to
 * DependencyAnalyzer, and no deployable build items are contributed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.XPath;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.Utils;
using static Evvidex.GXtest.Common.Misc.Enums;
using Artech.Architecture.BL.Framework;
using Artech.Architecture.BL.Framework.Packages;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Events;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using Artech.Common.Properties;
using Artech.Common.Diagnostics;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Helpers;
using Artech.Genexus.Common.Objects;
using Attribute = System.Attribute;
using Artech.GxClasses.Framework;
using Artech.Udm.Framework;
using Messages = Evvidex.GXtest.Common.Messages;
using static Evvidex.GXtest.Common.Messages;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace Evvidex.GXtest.BL.Package
{
    using Resources = Evvidex.GXtest.BL.Resources.Resources;

    /// <summary>
    /// The GXtest business package implementation
    /// </summary>
    [GuidAttribute("BF3B4EA1-EDAF-4D55-89AB-D7179790060F")]
	public class PackageBL : AbstractPackage, IGxPackageBL, IGxPackage, IDependencyAnalyzer, IDeployTypeProvider
    {
		#region Private fields
        /// <summary>
        /// Root property-grid category for model-level test settings. The Web, REST and generation
        /// categories below extend this path with one more backslash-separated segment.
        /// </summary>
        internal const string TestCat = "General\\Test";
        private const string TestGenCat = "General\\Test\\Unit Test Generation";
        private const string TestWebCat = "General\\Test\\Web";
        private const string TestRESTCat = "General\\Test\\REST";
        /// <summary>
        /// Static caches filled as a side effect of enumerating GetKBObjectDerivedDescriptors. Each
        /// stays null until the iterator reaches its assignment, and every new enumeration replaces
        /// the values shared by all instances.
        /// </summary>
        private static KBObjectDerivedDescriptor unitTestDescriptor, uiTestWebDescriptor, uiTestSDDescriptor, restTestDescriptor;
        /// <summary>
        /// Category id used both by GetCategories and, as a string, by each derived descriptor,
        /// which places the four test kinds under the one category this package declares.
        /// </summary>
        private static Guid testCategory = new Guid("53DBC15D-0102-4FB1-8C4E-AE4AB0DDF590");
        #endregion

        #region Public members
        /// <summary>
        /// Exposes the Unit Test Descriptor
        /// </summary>
        public static KBObjectDescriptor UnitTestDescriptor
        {
            // Returns the cached field directly, so callers get null if descriptor enumeration has
            // not yet reached the unit test entry; the three getters below behave the same way.
            get { return unitTestDescriptor; }
        }
        /// <summary>
        /// Exposes the UI Test Descriptor
        /// </summary>
        public static KBObjectDescriptor UITestWebDescriptor
        {
            get { return uiTestWebDescriptor; }
        }
        /// <summary>
        /// Exposes the UI Test SD Descriptor
        /// </summary>
        public static KBObjectDescriptor UITestSDDescriptor
        {
            get { return uiTestSDDescriptor; }
        }

        /// <summary>
        /// Exposes Rest Test Descriptor
        /// </summary>
        public static KBObjectDescriptor RestTestDescriptor
        {
            get { return restTestDescriptor; }
        }
        #endregion

        #region IGxPackage Members

        /// <summary>
        /// gets the name of the package
        /// </summary>
        public override string Name
        {
            // This name is also written into the "PackageName" property of every dependency
            // yielded by GetDependencies.
            get { return "GXtestBL"; }
        }
        #endregion

        #region Initialize
        /// <summary>
        /// used by the platform to initialize the package
        /// </summary>
        /// <param name="services">service provider</param>
        public override void Initialize(IGxServiceProvider services)
        {
            // Base initialization runs first. The registrations that follow go through base
            // members such as AddObjectType, AddPart and AddPropertiesDefinition.
            base.Initialize(services);
            // Registers TestSuite together with its structure part; ReadPart below acts only on
            // parts of that part type.
            this.AddObjectType<TestSuite>();
            this.AddPart<GXObjects.TestSuiteStructurePart>();
            // Object-type property definitions are registered before the model-level test
            // settings. Each call ends in AddPropertiesDefinition on this package.
            LoadObjectTypes();
            LoadTestKBProperties();
        }

        /// <summary>
        /// Import hook for object parts. Only a TestSuiteStructurePart gets any handling: its
        /// optional "Properties" child is read into the part's properties, and then the whole part
        /// node is deserialized into the suite structure. Every other part type returns without
        /// doing anything.
        /// </summary>
        public override void ReadPart(KBObjectPart part, XPathNavigator partData, ImportOptions options, IReferenceResolver resolver, OutputMessages output)
        {
            // The "as" cast yields null for any other part type, so those parts fall through the
            // check below untouched.
            GXObjects.TestSuiteStructurePart testSuiteStructurePart = part as GXObjects.TestSuiteStructurePart;
            if (testSuiteStructurePart != null)
            {
                // SelectSingleNode returns null when the part XML has no Properties child. In that
                // case property reading is skipped, but the structure is still deserialized.
                XPathNavigator propertiesData = partData.SelectSingleNode("Properties");
                if (propertiesData != null)
                    KmwProperties.Read(part, propertiesData.OuterXml, output);
                // Receives the full part node rather than the Properties child, so the converter
                // works from the same XML the properties were read from.
                TestSuiteDefinitionConverter.DeserializeFromKMW(testSuiteStructurePart, partData, output);
            }
        }

        /// <summary>
        /// Adds nine web UI test settings under TestWebCat. Seven use the Prototype resolver and
        /// set the export, import and model-ini flags to "false". Default browser and web arguments
        /// use the Design resolver and set only the model-ini flag.
        /// </summary>
        private void LoadWebUITestProperties(PropertiesDefinition modelProps)
        {
            // Typed by the Browser enum with ChromeHeadless as the default; DisplayName comes from
            // the same Properties.Web holder as the property name.
            PropDefinition defaultBrowserPropDefinition = new PropDefinition(
                Properties.Web.DefaultBrowserPropertyName,
                typeof(Browser),
                TestWebCat,
                DefaultBrowserDescr,
                Common.Misc.Enums.Browser.ChromeHeadless) { DisplayName = Properties.Web.DefaultBrowserPropertyDisplayName };
            // Unlike most web settings, this one takes the Design resolver and only the
            // "ModelIniIfApply" flag, leaving out the export/import flag pair.
            defaultBrowserPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Design);
            defaultBrowserPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(defaultBrowserPropDefinition);

            PropDefinition fullPageScreenshotPropDefinition = new PropDefinition(
                Properties.Web.FullPageScreenshotPropertyName,
                typeof(bool),
                TestWebCat,
                FullScreenshotPropDescr,
                false) { DisplayName = Properties.Web.FullPageScreenshotPropertyDisplayName };
            fullPageScreenshotPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Prototype);
            // Same three "false" flags as most definitions in this file; only the browser and web
            // arguments settings omit FlagExport and FlagImport.
            fullPageScreenshotPropDefinition.AddFlag("FlagExport", "false");
            fullPageScreenshotPropDefinition.AddFlag("FlagImport", "false");
            fullPageScreenshotPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(fullPageScreenshotPropDefinition);

            // Base URL defaults to an empty string; nothing in this class validates or reads it.
            PropDefinition baseURLPropDefinition = new PropDefinition(
                Properties.Web.BaseURLPropertyName,
                typeof(string),
                TestWebCat,
                BaseURLDescr,
                string.Empty) { DisplayName = Properties.Web.BaseURLPropertyDisplayName };
            baseURLPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Prototype);
            baseURLPropDefinition.AddFlag("FlagExport", "false");
            baseURLPropDefinition.AddFlag("FlagImport", "false");
            baseURLPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(baseURLPropDefinition);

            // Boolean that defaults to true, unlike the screenshot setting above, which defaults
            // to false.
            PropDefinition verifyStopsExecPropDefinition = new PropDefinition(
                Properties.Web.VerifyStopsExecutionPropertyName,
                typeof(bool),
                TestWebCat,
                VerifyStopsExecPropDescr,
                true) { DisplayName = Properties.Web.VerifyStopsExecutionPropertyDisplayName };
            verifyStopsExecPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Prototype);
            verifyStopsExecPropDefinition.AddFlag("FlagExport", "false");
            verifyStopsExecPropDefinition.AddFlag("FlagImport", "false");
            verifyStopsExecPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(verifyStopsExecPropDefinition);

            // Screenshot and HTML capture share the CommandsSaveMode enum, and both default to
            // Failure.
            PropDefinition screenshotModePropDefinition = new PropDefinition(
                Properties.Web.ScreenshotModePropertyName,
                typeof(CommandsSaveMode),
                TestWebCat,
                ScreenshotSaveModePropDescr,
                CommandsSaveMode.Failure) { DisplayName = Properties.Web.ScreenshotModePropertyDisplayName };
            screenshotModePropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Prototype);
            screenshotModePropDefinition.AddFlag("FlagExport", "false");
            screenshotModePropDefinition.AddFlag("FlagImport", "false");
            screenshotModePropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(screenshotModePropDefinition);

            PropDefinition htmlModePropDefinition = new PropDefinition(
                Properties.Web.HtmlModePropertyName,
                typeof(CommandsSaveMode),
                TestWebCat,
                HTMLSaveModePropDescr,
                CommandsSaveMode.Failure) { DisplayName = Properties.Web.HtmlModePropertyDisplayName };
            htmlModePropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Prototype);
            htmlModePropDefinition.AddFlag("FlagExport", "false");
            htmlModePropDefinition.AddFlag("FlagImport", "false");
            htmlModePropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(htmlModePropDefinition);

            // Web log level defaults to WebLogLevel.Error.
            PropDefinition webLogLevelPropDefinition = new PropDefinition(
                Properties.Web.WebLogLevelPropertyName,
                typeof(WebLogLevel),
                TestWebCat,
                WebLogLevelPropDescr,
                WebLogLevel.Error) { DisplayName = Properties.Web.WebLogLevelPropertyDisplayName };
            webLogLevelPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Prototype);
            webLogLevelPropDefinition.AddFlag("FlagExport", "false");
            webLogLevelPropDefinition.AddFlag("FlagImport", "false");
            webLogLevelPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(webLogLevelPropDefinition);

            // File upload base path is a free string with an empty default, registered with the
            // same Prototype resolver and three flags as its neighbours.
            PropDefinition fileUploadBasePathPropDefinition = new PropDefinition(
                Properties.Web.FileUploadBasePathPropertyName,
                typeof(string),
                TestWebCat,
                FileUploadBasePathDescr,
                string.Empty) { DisplayName = Properties.Web.FileUploadBasePathPropertyDisplayName };
            fileUploadBasePathPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Prototype);
            fileUploadBasePathPropDefinition.AddFlag("FlagExport", "false");
            fileUploadBasePathPropDefinition.AddFlag("FlagImport", "false");
            fileUploadBasePathPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(fileUploadBasePathPropDefinition);

            // Web arguments use a string type with an empty default, like the base URL, but follow
            // the Design resolver and flag pattern of the default browser setting.
            PropDefinition webArgsPropDefinition = new PropDefinition(
                Properties.Web.WebArgsPropertyName,
                typeof(string),
                TestWebCat,
                WebArgsPropDescr,
                string.Empty) { DisplayName = Properties.Web.WebArgsPropertyDisplayName };

            webArgsPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Design);
            webArgsPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(webArgsPropDefinition);
        }

        /// <summary>
        /// Adds the single REST setting, a base URL string with an empty default under TestRESTCat,
        /// using the Prototype resolver and the three "false" flags.
        /// </summary>
        private void LoadRestTestProperties(PropertiesDefinition modelProps)
        {            
            PropDefinition restBaseUrlPropDefinition = new PropDefinition(
                Properties.Rest.RESTBaseURLPropertyName,
                typeof(string),
                TestRESTCat,
                RestBaseURLDescr,
                string.Empty) 
            { 
                DisplayName = Properties.Rest.RESTBaseURLPropertyDisplayName 
            };
            restBaseUrlPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Prototype);
            restBaseUrlPropDefinition.AddFlag("FlagExport", "false");
            restBaseUrlPropDefinition.AddFlag("FlagImport", "false");
            restBaseUrlPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(restBaseUrlPropDefinition);
        }

        /// <summary>
        /// Adds six settings under the root TestCat: mocking enabled, use mock data, run tree
        /// level, show tests as children, run tests after build, and a hidden build type. Resolvers
        /// vary per setting: use mock data and run after build take Prototype, and the rest take
        /// Design.
        /// </summary>
        private void LoadGenericTestProperties(PropertiesDefinition modelProps)
        {
            // Mocking defaults to enabled (true) and takes the Design resolver, while the related
            // use mock data setting below takes Prototype.
            PropDefinition isMockingEnabledPropDefinition = new PropDefinition(
                Properties.Mocking.IsMockingEnabledPropName,
                typeof(bool),
                TestCat,
                IsMockingEnabledPropDescr,
                true) { DisplayName = Properties.Mocking.IsMockingEnabledPropDisplayName };
            isMockingEnabledPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Design);
            isMockingEnabledPropDefinition.AddFlag("FlagExport", "false");
            isMockingEnabledPropDefinition.AddFlag("FlagImport", "false");
            isMockingEnabledPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(isMockingEnabledPropDefinition);

            PropDefinition useMockDataPropDefinition = new PropDefinition(
                Properties.Mocking.UseMockDataPropertyName,
                typeof(bool),
                TestCat,
                UseMockDataPropDescr,
                true) { DisplayName = Properties.Mocking.UseMockDataPropDisplay };
            useMockDataPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Prototype);
            useMockDataPropDefinition.AddFlag("FlagExport", "false");
            useMockDataPropDefinition.AddFlag("FlagImport", "false");
            useMockDataPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(useMockDataPropDefinition);

            // Tree level setting typed as ushort with a default of 1.
            PropDefinition runTestsTreeLevelPropDefinition = new PropDefinition(
                Properties.Unit.RunUnitTestsTreeLevelPropName,
                typeof(ushort),
                TestCat,
                RunUnitTestsLevelDescr,
                1) { DisplayName = Properties.Unit.RunUnitTestsTreeLevelPropDisplayName };
            runTestsTreeLevelPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Design);
            runTestsTreeLevelPropDefinition.AddFlag("FlagExport", "false");
            runTestsTreeLevelPropDefinition.AddFlag("FlagImport", "false");
            runTestsTreeLevelPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(runTestsTreeLevelPropDefinition);

            // Defaults to false, so tests are not shown as children of objects unless the model
            // changes it.
            PropDefinition showTestsAsChildrenPropDefinition = new PropDefinition(
                Properties.Unit.ShowTestsAsObjectsChildrenPropertyName,
                typeof(bool),
                TestCat,
                ShowTestsAsObjectsChildrenDescr,
                false) { DisplayName = Properties.Unit.ShowTestsAsObjectsChildrenDisplayName };
            showTestsAsChildrenPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Design);
            showTestsAsChildrenPropDefinition.AddFlag("FlagExport", "false");
            showTestsAsChildrenPropDefinition.AddFlag("FlagImport", "false");
            showTestsAsChildrenPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(showTestsAsChildrenPropDefinition);

            // Model property for the feature "Run Tests After Build"
            PropDefinition runTestsAfterBuildPropDefinition = new PropDefinition(
                Properties.General.RunTestsAfterBuildPropertyName,
                typeof(bool),
                TestCat,
                RunTestAfterBuildDescr,
                false) { DisplayName = Properties.General.RunTestsAfterBuildPropertyDisplayName };
            runTestsAfterBuildPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Prototype);
            runTestsAfterBuildPropDefinition.AddFlag("FlagExport", "false");
            runTestsAfterBuildPropDefinition.AddFlag("FlagImport", "false");
            runTestsAfterBuildPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(runTestsAfterBuildPropDefinition);

            // Tests build type has an empty description and a literal display name instead of one
            // from Properties.General, and defaults to TestsBuildType.Build.
            PropDefinition testsBuildType = new PropDefinition(
                Properties.General.TestsBuildTypePropertyName,
                typeof(TestsBuildType),
                TestCat,
                string.Empty,
                TestsBuildType.Build)
            { DisplayName = "Tests Build Type" };
            testsBuildType.Resolvers.Add(TestPropertiesApplyResolver.Design);
            testsBuildType.AddFlag("FlagExport", "false");
            testsBuildType.AddFlag("FlagImport", "false");
            testsBuildType.AddFlag("ModelIniIfApply", "false");
            // BrowsableAttribute.No keeps the setting out of the property grid while it stays
            // readable through code.
            testsBuildType.Attributes = new Attribute[] { BrowsableAttribute.No };
            modelProps.Add(testsBuildType);
        }

        /// <summary>
        /// Adds the three unit test generation settings under TestGenCat: Pairwise combination
        /// algorithm, Automatic parameter value source, and five data sets, all with the Design
        /// resolver.
        /// </summary>
        private void LoadUnitTestProperties(PropertiesDefinition modelProps)
        {
            PropDefinition generationAlgorithmPropDefinition = new PropDefinition(
                Properties.Unit.Generation.GenerationAlgorithmPropertyName,
                typeof(CombinationAlgorithm),
                TestGenCat,
                GenerationAlgorithmDescr,
                CombinationAlgorithm.Pairwise) { DisplayName = Properties.Unit.Generation.GenerationAlgorithmPropertyDisplayName };
            generationAlgorithmPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Design);
            generationAlgorithmPropDefinition.AddFlag("FlagExport", "false");
            generationAlgorithmPropDefinition.AddFlag("FlagImport", "false");
            generationAlgorithmPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(generationAlgorithmPropDefinition);

            PropDefinition parameterValuesSourcePropDefinition = new PropDefinition(
                Properties.Unit.Generation.ParameterValuesSourcePropertyName,
                typeof(TestGenSource),
                TestGenCat,
                ParameterValuesSourceDescr,
                TestGenSource.Automatic) { DisplayName = Properties.Unit.Generation.ParameterValuesSourcePropertyDisplayName };
            parameterValuesSourcePropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Design);
            parameterValuesSourcePropDefinition.AddFlag("FlagExport", "false");
            parameterValuesSourcePropDefinition.AddFlag("FlagImport", "false");
            parameterValuesSourcePropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(parameterValuesSourcePropDefinition);

            // Data set count is typed as ushort with a default of 5.
            PropDefinition dataSetsCountPropDefinition = new PropDefinition(
                Properties.Unit.Generation.DataSetsCountPropertyName,
                typeof(ushort),
                TestGenCat,
                DataSetsCountDescr,
                5) { DisplayName = Properties.Unit.Generation.DataSetsCountPropertyDisplayName };
            dataSetsCountPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Design);
            dataSetsCountPropDefinition.AddFlag("FlagExport", "false");
            dataSetsCountPropDefinition.AddFlag("FlagImport", "false");
            dataSetsCountPropDefinition.AddFlag("ModelIniIfApply", "false");
            modelProps.Add(dataSetsCountPropDefinition);
        }

        /// <summary>
        /// Registers one hidden string setting for the SD UI test version, with empty description
        /// and default and no DisplayName. The Browsable(false) attribute keeps it out of the
        /// property grid.
        /// </summary>
        private void LoadSDUITestProperties(PropertiesDefinition modelProps)
        {
            PropDefinition uiTestSDVersionPropDefinition = new PropDefinition(
                Properties.Mobile.UITestSDVersionPropertyName,
            typeof(string),
                TestCat,
                string.Empty,
                string.Empty);
            uiTestSDVersionPropDefinition.Resolvers.Add(TestPropertiesApplyResolver.Design);
            uiTestSDVersionPropDefinition.AddFlag("FlagExport", "false");
            uiTestSDVersionPropDefinition.AddFlag("FlagImport", "false");
            uiTestSDVersionPropDefinition.AddFlag("ModelIniIfApply", "false");
            uiTestSDVersionPropDefinition.Attributes = new Attribute[] { BrowsableAttribute.No };
            modelProps.Add(uiTestSDVersionPropDefinition);
        }

        /// <summary>
        /// Builds a single definition keyed on KBModel, fills it through the five loaders in turn,
        /// and registers it once. All model-level test settings therefore share one key and one
        /// AddPropertiesDefinition call.
        /// </summary>
        private void LoadTestKBProperties()
        {
            string key = DefinitionsHelper.GetPropertiesDefinitionKey<Artech.Architecture.Common.Objects.KBModel>();
            var modelProps = new PropertiesDefinition(key);
            LoadGenericTestProperties(modelProps);
            LoadUnitTestProperties(modelProps);
            LoadWebUITestProperties(modelProps);
            LoadRestTestProperties(modelProps);
            LoadSDUITestProperties(modelProps);
            AddPropertiesDefinition(key, modelProps);
        }

        /// <summary>
        /// Declares exactly one category, the test category, whose id is reused by every derived
        /// descriptor below.
        /// </summary>
        public override IEnumerable<KBObjectCategoryDescriptor> GetCategories()
        {
            yield return new KBObjectCategoryDescriptor(testCategory, Messages.CategoryTest);
        }

        /// <summary>
        /// Lazy iterator yielding four Procedure-derived descriptors in the test category: unit,
        /// web UI, SD UI and REST. Each is stored in its static field just before it is yielded. A
        /// partial enumeration therefore leaves the later fields null, and a repeat enumeration
        /// replaces them with new instances.
        /// </summary>
        public override IEnumerable<KBObjectDerivedDescriptor> GetKBObjectDerivedDescriptors()
        {
            // Every test kind derives from the Procedure descriptor, so test objects are
            // procedures distinguished by the marker property set on each descriptor.
            KBObjectDescriptor procDescriptor = KBObjectDescriptor.Get<Procedure>();
            unitTestDescriptor = new KBObjectDerivedDescriptor(procDescriptor, testCategory.ToString(), "UnitTest", "UnitTest")
            {
                Description = Messages.UnitTestDescription,
                DefaultName = "UnitTest",
                HelpString = Messages.UnitTestHelpStr,
                Icon = Resources.unit_test
            };
            // Marker property set to true; TestObjectsHelper supplies the key, and each kind below
            // uses its own key in the same way.
            unitTestDescriptor.Properties[TestObjectsHelper.UnitTestProperty] = true;
            yield return unitTestDescriptor;

            // The web variant uses "WebUITest" as its default name, while the SD variant below
            // takes the plain "UITest" default name.
            uiTestWebDescriptor = new KBObjectDerivedDescriptor(procDescriptor, testCategory.ToString(), "UITest", "WebUITest")
            {
                Description = Messages.UITestWebDescription,
                DefaultName = "WebUITest",
                HelpString = Messages.UITestWebHelpStr,
                Icon = Resources.ui_test_web
            };
            uiTestWebDescriptor.Properties[TestObjectsHelper.UITestWebProperty] = true;
            yield return uiTestWebDescriptor;

            //Create the child Procedure for SDs so it appears in the site structure.
            uiTestSDDescriptor = new KBObjectDerivedDescriptor(procDescriptor, testCategory.ToString(), "UITestSD", "UITest")
            {
                Description = Messages.UITestSDDescription,
                DefaultName = "UITest",
                HelpString = Messages.UITestSDHelpStr,
                Icon = Resources.ui_test_sd
            };
            uiTestSDDescriptor.Properties[TestObjectsHelper.UITestSDProperty] = true;
            yield return uiTestSDDescriptor;

            //Create the REST Test procedure descriptor
            restTestDescriptor = new KBObjectDerivedDescriptor(procDescriptor, testCategory.ToString(), "RestTest", "RestTest")
            {
                Description = "Rest Test",
                DefaultName = "RestTest",
                HelpString = RestTestHelpStr,
                Icon = Resources.service_test
            };
            restTestDescriptor.Properties[TestObjectsHelper.RestTestProperty] = true;
            yield return restTestDescriptor;
        }

        //To be able to filter the test properties in the common properties. 
        private void LoadObjectTypes()
        {                       
            // Definition keys for four object types; the Domain key is obtained separately further
            // down.
            string procPropDefKey = DefinitionsHelper.GetPropertiesDefinitionKey<Procedure>();
            string sdtPropDefKey = DefinitionsHelper.GetPropertiesDefinitionKey<SDT>();
            string dataProviderPropDefKey = DefinitionsHelper.GetPropertiesDefinitionKey<DataProvider>();
            string transactionPropDefKey = DefinitionsHelper.GetPropertiesDefinitionKey<Transaction>();

            PropertiesDefinition testProcPropsDef = TestObjectsHelper.GetTestPropertyDefinition();
            PropertiesDefinition enabledProcPropsDef = TestObjectsHelper.GetEnabledTestPropertiesDefinition();
            PropertiesDefinition unitTestProcPropsDef = TestObjectsHelper.GetUnitTestPropertyDefinition();
            PropertiesDefinition restTestProcPropsDef = TestObjectsHelper.GetRestTestPropertyDefinition();
            PropertiesDefinition uiTestProcPropsDef = TestObjectsHelper.GetUITestPropertyDefinition();
            PropertiesDefinition uiTestWebProcPropsDef = TestObjectsHelper.GetUITestWebPropertyDefinition();
            PropertiesDefinition uiTestSDProcPropsDef = TestObjectsHelper.GetUITestSDPropertyDefinition();
            PropertiesDefinition uiTestSDTargetPropsDef = TestObjectsHelper.GetUITestSDTargetPropertyDefinition();
            PropertiesDefinition unitTestMockEnabledNetPropsDef = TestObjectsHelper.GetUnitTestMockEnabledNetPropertyDefinition();
            PropertiesDefinition unitTestMockFileNetPropsDef = TestObjectsHelper.GetUnitTestMockFileNetPropertyDefinition();
            PropertiesDefinition unitTestMockEnabledNetFwkPropsDef = TestObjectsHelper.GetUnitTestMockEnabledNetFwkPropertyDefinition();
            PropertiesDefinition unitTestMockFileNetFwkPropsDef = TestObjectsHelper.GetUnitTestMockFileNetFwkPropertyDefinition();
            PropertiesDefinition unitTestMockEnabledJavaPropsDef = TestObjectsHelper.GetUnitTestMockEnabledJavaPropertyDefinition();
            PropertiesDefinition unitTestMockFileJavaPropsDef = TestObjectsHelper.GetUnitTestMockFileJavaPropertyDefinition();
            PropertiesDefinition ignoredForTestCoverageProcPropsDef = TestObjectsHelper.ProcedureGetIgnoredForTestCoveragePropertiesDefinition();
            PropertiesDefinition isIgnoredForTestCoverageDataProviderPropsDef =
                TestObjectsHelper.DataProviderGetIgnoredForTestCoveragePropertiesDefinition();
            PropertiesDefinition isIgnoredForTestCoverageTransPropsDef =
                TestObjectsHelper.TransactionGetIgnoredForTestCoveragePropertiesDefinition();

            // SDT and DataProvider get new definitions holding only the hidden GeneratedObject
            // flag, defaulting to false.
            PropertiesDefinition isGeneratedPropsDef = new PropertiesDefinition(sdtPropDefKey);
            isGeneratedPropsDef.AddDefinition(Properties.General.GeneratedObjectPropertyName, typeof(bool), false,
                BrowsableAttribute.No);

            PropertiesDefinition isGeneratedDataProviderPropsDef = new PropertiesDefinition(dataProviderPropDefKey);
            isGeneratedDataProviderPropsDef.AddDefinition(Properties.General.GeneratedObjectPropertyName, typeof(bool), false,
                BrowsableAttribute.No);
            // Procedures receive GeneratedObject through the test procedure definition, and
            // transactions through the coverage definition, instead of separate definitions.
            testProcPropsDef.AddDefinition(Properties.General.GeneratedObjectPropertyName, typeof(bool), false,
                BrowsableAttribute.No);
            isIgnoredForTestCoverageTransPropsDef.AddDefinition(Properties.General.GeneratedObjectPropertyName, typeof(bool), false,
                BrowsableAttribute.No);

            string domainPropDefKey = DefinitionsHelper.GetPropertiesDefinitionKey<Domain>();
            var domainPropsDef = new PropertiesDefinition(domainPropDefKey);
            // Domain test values are a browsable string with an empty default.
            domainPropsDef.AddDefinition(Properties.Domain.DomainTestValuesPropertyName, typeof(string),
                (object)string.Empty, BrowsableAttribute.Yes);
            // Its description is set afterwards by looking the definition up by name.
            domainPropsDef.GetPropDefinition(Properties.Domain.DomainTestValuesPropertyName).Description = Messages.DomainTestValuesPropertyDescription;
            AddPropertiesDefinition(domainPropDefKey, domainPropsDef);

            // The procedure key is passed fifteen times, once for each definition, so each
            // procedure-related group is registered separately under the same key.
            AddPropertiesDefinition(procPropDefKey, testProcPropsDef);
            AddPropertiesDefinition(procPropDefKey, enabledProcPropsDef);
            AddPropertiesDefinition(procPropDefKey, unitTestProcPropsDef);
            AddPropertiesDefinition(procPropDefKey, restTestProcPropsDef);
            AddPropertiesDefinition(procPropDefKey, uiTestProcPropsDef);
            AddPropertiesDefinition(procPropDefKey, uiTestWebProcPropsDef);
            AddPropertiesDefinition(procPropDefKey, uiTestSDProcPropsDef);
            AddPropertiesDefinition(procPropDefKey, uiTestSDTargetPropsDef);
            AddPropertiesDefinition(procPropDefKey, unitTestMockEnabledNetFwkPropsDef);
            AddPropertiesDefinition(procPropDefKey, unitTestMockFileNetFwkPropsDef);
            AddPropertiesDefinition(procPropDefKey, unitTestMockEnabledNetPropsDef);
            AddPropertiesDefinition(procPropDefKey, unitTestMockFileNetPropsDef);
            AddPropertiesDefinition(procPropDefKey, unitTestMockEnabledJavaPropsDef);
            AddPropertiesDefinition(procPropDefKey, unitTestMockFileJavaPropsDef);
            AddPropertiesDefinition(procPropDefKey, ignoredForTestCoverageProcPropsDef);
            // Each of the remaining definitions is registered under its own object type's key,
            // with two definitions under the DataProvider key.
            AddPropertiesDefinition(sdtPropDefKey, isGeneratedPropsDef);
            AddPropertiesDefinition(dataProviderPropDefKey, isGeneratedDataProviderPropsDef);
            AddPropertiesDefinition(dataProviderPropDefKey, isIgnoredForTestCoverageDataProviderPropsDef);
            AddPropertiesDefinition(transactionPropDefKey, isIgnoredForTestCoverageTransPropsDef);
        }

        /// <summary>
        /// Before a full build, sets up the execution of all enabled unit tests
        /// when the target model has the "Run Tests After Build" option enabled.
        /// </summary>
        /// <param name="sender">Event data.</param>
        /// <param name="args">Event parameters.</param>
        [EventSubscription("event://Genexus/BeforeBuild")]
        public void BeforeBuild(object sender, BuildEventArgs args)
        {
            // A null MainObject marks a build with no single main object, the full build the
            // summary refers to. Builds of one object skip test setup entirely.
            if (args.MainObject == null)
            {
                // The && short-circuits, so the target model property is read only after enabled
                // unit tests are found in the design model. The (bool) cast relies on the bool
                // type declared for the setting.
                if (TestObjectsHelper.ThereAreAnyEnabledUnitTests(args.DesignModel) && (bool)args.TargetModel.GetPropertyValue(Properties.General.RunTestsAfterBuildPropertyName))
                {
                    // The selection covers every enabled unit test in the design model, not only
                    // tests related to built objects.
                    TestsSelection testsSelection = TestsManager.GetAllEnabledUnitTestsSelection(args.DesignModel);
                    Executor testExecutor = new Executor(new ExecutionData(args.DesignModel, testsSelection));

                    // Only SetUp runs here; this handler does not run the tests themselves.
                    testExecutor.SetUp();
                }
            }
        }

        /// <summary>
        /// Runs on KB open. Hosted KBs are skipped, and extension initialization runs only when the
        /// design model already contains tests.
        /// </summary>
        [EventSubscription("event://KnowledgeBase/KBOpened")]
        public void AfterOpenKB(object sender, KBEventArgs args)
        {
            if (!KBPropertiesHelper.IsHostedKB(args.KB) && TestObjectsHelper.ThereAreAnyTests(args.KB.DesignModel))
            {
                ExtensionInitialization.Initialize(args.KB.DesignModel);
            }
        }
		#endregion

		#region IDependencyAnalyzer Members
		/// <summary>
		/// Lazy wrapper over DependencyAnalyzer.GetDependencies that writes this package's Name
		/// into each dependency's "PackageName" property before yielding it. The write happens only
		/// as the caller enumerates, so unenumerated dependencies are not tagged.
		/// </summary>
		public IEnumerable<KBObjectDependency> GetDependencies(KBObject kbObject)
		{
            // Get base dependencies.
            foreach (KBObjectDependency dependency in DependencyAnalyzer.GetDependencies(kbObject))
            {
                dependency.Properties["PackageName"] = Name;
                yield return dependency;
            }
		}

		/// <summary>
		/// Delegates to the license dependency check; the result and the out message come straight
		/// from DependencyAnalyzer.
		/// </summary>
		public bool Check(KBModel model, KBObjectDependency dependency, out string message)
		{
            return DependencyAnalyzer.CheckLicenseDependency(model, dependency, out message);
		}

		#endregion	
		#region IDeployableElementProvider

		/// <summary>
		/// Contributes no deployable items for any object, and returns an empty sequence rather
		/// than null.
		/// </summary>
		public IEnumerable<BuildItem> GetItems(KBObject obj)
		{
			return Enumerable.Empty<BuildItem>();
        }
        #endregion
    }
}
