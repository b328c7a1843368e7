/*
 * Decides whether knowledge-base objects are tests by reading boolean flags from their property
 * bags, queries a KBModel for procedures that carry those flags, and builds the
 * PropertiesDefinition objects that register the flags and the related enabled, coverage, target
 * and mock properties. Flag names are string constants exposed through read-only properties, and
 * every check, query and definition builder goes through them, so renaming one changes both the
 * stored key and each lookup. The classification methods test flags in a fixed order, so an object
 * with several flags set reports only the first match. Each definition builder returns a new
 * PropertiesDefinition keyed to one object type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Artech.Architecture.Common.Collections;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Entities;
using Artech.Architecture.Common.Objects;
using Evvidex.GXtest.BL.Mock;
using Evvidex.GXtest.BL.GXObjects;
using Artech.Common.Properties;
using Artech.Udm.Framework;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common;
using Artech.Common.Properties.Categories;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Udm.Framework.References;
using GeneXus.Storage;

namespace Evvidex.GXtest.BL.Package
{
    public class TestObjectsHelper
    {
        /// <summary>
        /// Definition keys for the three object types; each builder below passes one of them to the
        /// PropertiesDefinition constructor, which decides which object type the new properties
        /// belong to.
        /// </summary>
        private static readonly string ProcProps = DefinitionsHelper.GetPropertiesDefinitionKey<Procedure>();
        private static readonly string TransactionProps = DefinitionsHelper.GetPropertiesDefinitionKey<Transaction>();
        private static readonly string DataProviderProps = DefinitionsHelper.GetPropertiesDefinitionKey<DataProvider>();


        /// <summary>
        /// The four kind-specific flags, the same set IsATest checks; IS_A_TEST and IS_UI_TEST_GRAL
        /// are not included. The initializer reads properties that return constants, so the field
        /// declaration order does not affect its contents.
        /// </summary>
        internal static readonly string[] TestProperties = new string[]
        {
            UITestSDProperty,
            UITestWebProperty,
            UnitTestProperty,
            RestTestProperty
        };

        /// <summary>
        /// Generic flag read by GetTestObjects and GetEnabledTestObjects and written by
        /// CheckTestPropertySet. IsATest does not read it; it checks only the four kind-specific
        /// flags.
        /// </summary>
        private const String TestPropertyName = "IS_A_TEST";
        public static String TestProperty { get { return TestPropertyName; } }

        private const String UnitTestPropertyName = "IS_UNIT_TEST";
        public static String UnitTestProperty { get { return UnitTestPropertyName; } }

        private const String RestTestPropertyName = "IS_REST_TEST";
        public static String RestTestProperty { get { return RestTestPropertyName; } }

        /// <summary>
        /// Read only by IsUITest and GetUITestObjects. It is not checked by IsATest,
        /// ThereAreAnyTests, GetTestType or GetTestTypeExtended.
        /// </summary>
        private const String UITestPropertyName = "IS_UI_TEST_GRAL";
        public static String UITestProperty { get { return UITestPropertyName; } }

        private const String UITestWebPropertyName = "IS_UI_TEST";
        public static String UITestWebProperty { get { return UITestWebPropertyName; } }

        private const String UITestSDPropertyName = "IS_UI_TEST_SD";
        public static String UITestSDProperty { get { return UITestSDPropertyName; } }

        /// <summary>
        /// Unlike the other flags, this property holds a KBObjectReference and not a bool; see
        /// GetUITestSDTargetPropertyDefinition.
        /// </summary>
        private const String SDTestTargetPropertyName = "SD_TEST_TARGET";
        public static String SDTestTargetProperty { get { return SDTestTargetPropertyName; } }

               
        /// <summary>
        /// Declared with a default of true in GetEnabledTestPropertiesDefinition; the GetEnabled*
        /// queries filter on it.
        /// </summary>
        private const string TestEnabledPropName = "TEST_ENABLED";
        public static string TestEnabledProperty => TestEnabledPropName;

        /// <summary>
        /// Requires a procedure before looking at flags. A null object returns false through
        /// short-circuiting, and any other object type returns false even if a flag is stored on
        /// it.
        /// </summary>
        public static bool IsATest(IKBObject obj)
        {
            return obj != null &&
                   obj.Type == ObjClass.Procedure &&
                   IsATest((IPropertyBag)obj);
        }

        /// <summary>
        /// True when at least one of the four kind flags is true; evaluation stops at the first
        /// true. For example, a bag with only IS_REST_TEST true returns true. TEST_ENABLED is not
        /// considered, so disabled tests still count.
        /// </summary>
        public static bool IsATest(IPropertyBag bag)
        {
            return bag != null &&
                   (
                       bag.GetPropertyValue<bool>(UITestSDProperty)
                       || bag.GetPropertyValue<bool>(UITestWebProperty)
                       || bag.GetPropertyValue<bool>(UnitTestProperty)
                       || bag.GetPropertyValue<bool>(RestTestProperty)
                   );
        }

        /// <summary>
        /// Any() stops at the first match, so only one object with the SD flag has to be found.
        /// </summary>
        internal static bool ThereAreSDTests(KBModel model)
        {
            return model.Objects.GetByPropertyValue(UITestSDProperty, true).Any();
        }

        /// <summary>
        /// Checks the same four flags as IsATest, but across the whole model and without a
        /// procedure type check, so any object type that holds a flag counts.
        /// </summary>
        public static bool ThereAreAnyTests(KBModel model)
        {
            return ThereAreSDTests(model)
                   || model.Objects.GetByPropertyValue(UITestWebProperty, true).Any()
                   || model.Objects.GetByPropertyValue(UnitTestProperty, true).Any()
                   || model.Objects.GetByPropertyValue(RestTestProperty, true).Any();
        }

        /// <summary>
        /// Unlike the GetEnabled* queries, this does not narrow to Procedure; any object with the
        /// unit flag and TEST_ENABLED true is enough.
        /// </summary>
        public static bool ThereAreAnyEnabledUnitTests(KBModel model)
        {
            return model.Objects.GetByPropertyValue(UnitTestProperty, true).Any(unitTest => unitTest.GetPropertyValue<bool>(TestEnabledProperty));
        }

        /// <summary>
        /// The `as` cast yields null for non-procedures, so those fall through to false.
        /// IsRestTest, IsUITest, IsUITestWeb and IsUITestSD below follow the same pattern, each
        /// with its own flag.
        /// </summary>
        public static bool IsUnitTest(KBObject obj)
        {
            if (obj != null)
            {
                Procedure proc = obj as Procedure;

                if (proc != null)
                {
                    return proc.GetPropertyValue<bool>(UnitTestProperty);
                }
            }

            return false;
        }

        public static bool IsRestTest(KBObject obj)
        {
            if (obj != null)
            {
                Procedure proc = obj as Procedure;

                if (proc != null)
                {
                    return proc.GetPropertyValue<bool>(RestTestProperty);
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the general IS_UI_TEST_GRAL flag, not IS_UI_TEST. GetTestType therefore uses
        /// IsUITestWeb and IsUITestSD instead of this method.
        /// </summary>
        public static bool IsUITest(KBObject obj)
        {
            if (obj != null)
            {
                Procedure proc = obj as Procedure;

                if (proc != null)
                {
                    return proc.GetPropertyValue<bool>(UITestProperty);
                }
            }

            return false;
        }

        public static bool IsUITestWeb(KBObject obj)
        {
            if (obj != null)
            {
                Procedure proc = obj as Procedure;

                if (proc != null)
                {
                    return proc.GetPropertyValue<bool>(UITestWebProperty);
                }
            }

            return false;
        }

        public static bool IsUITestSD(KBObject obj)
        {
            if (obj != null)
            {
                Procedure proc = obj as Procedure;

                if (proc != null)
                {
                    return proc.GetPropertyValue<bool>(UITestSDProperty);
                }
            }

            return false;
        }

        /// <summary>
        /// Filters on the generic IS_A_TEST flag, not the kind flags. OfType drops non-procedure
        /// matches and runs only when the result is enumerated.
        /// </summary>
        public static IEnumerable<Procedure> GetTestObjects(KBModel model)
        {
            return model.Objects.GetByPropertyValue(TestProperty, true).OfType<Procedure>();
        }

        public static IEnumerable<Procedure> GetUnitTestObjects(KBModel model)
        {
            return model.Objects.GetByPropertyValue(UnitTestProperty, true).OfType<Procedure>();
        }

        public static IEnumerable<Procedure> GetEnabledUnitTestObjects(KBModel model)
        {
            return model.Objects.GetByPropertyValue(UnitTestProperty, true).OfType<Procedure>()
                .Where(x => x.GetPropertyValue<bool>(TestEnabledProperty));
        }

        /// <summary>
        /// Queries the whole model and then keeps only procedures under the given module that are
        /// enabled. For example, an enabled test stored in a sibling module is dropped by
        /// IsDescendant.
        /// </summary>
        public static IEnumerable<Procedure> GetEnabledTestObjects(Module module)
        {
            return module.Model.Objects.GetByPropertyValue(TestProperty, true).OfType<Procedure>()
                .Where(x => module.IsDescendant(x) && x.GetPropertyValue<bool>(TestEnabledProperty));
        }

        public static IEnumerable<Procedure> GetRestTestObjects(KBModel model)
        {
            return model.Objects.GetByPropertyValue(RestTestProperty, true).OfType<Procedure>();
        }

        public static IEnumerable<Procedure> GetEnabledRestTestObjects(KBModel model)
        {
            return model.Objects.GetByPropertyValue(RestTestProperty, true).OfType<Procedure>()
                .Where(x => x.GetPropertyValue<bool>(TestEnabledProperty));
        }

        public static IEnumerable<Procedure> GetUITestObjects(KBModel model)
        {
            return model.Objects.GetByPropertyValue(UITestProperty, true).OfType<Procedure>();
        }

        public static IEnumerable<Procedure> GetWebUITestObjects(KBModel model)
        {
            return model.Objects.GetByPropertyValue(UITestWebProperty, true).OfType<Procedure>();
        }

        public static IEnumerable<Procedure> GetEnabledWebUITestObjects(KBModel model)
        {
            return model.Objects.GetByPropertyValue(UITestWebProperty, true).OfType<Procedure>()
                .Where(x => x.GetPropertyValue<bool>(TestEnabledProperty));
        }

        public static IEnumerable<Procedure> GetSDUITestObjects(KBModel model)
        {
            return model.Objects.GetByPropertyValue(UITestSDProperty, true).OfType<Procedure>();
        }

        public static IEnumerable<Procedure> GetEnabledSDUITestObjects(KBModel model)
        {
            return model.Objects.GetByPropertyValue(UITestSDProperty, true).OfType<Procedure>()
                .Where(x => x.GetPropertyValue<bool>(TestEnabledProperty));
        }

        /// <summary>
        /// Returns TestSuite.GetAll directly; test suites are not found through flags like
        /// procedure tests are.
        /// </summary>
        public static IEnumerable<TestSuite> GetTestSuiteObjects(KBModel model)
        {
            return TestSuite.GetAll(model);
        }

        /// <summary>
        /// The TEST_ENABLED definition, added with a default of true and a display name of
        /// "Enabled". Its TestEnabledApplyResolver is attached to this single property.
        /// </summary>
        internal static Artech.Common.Properties.PropertiesDefinition GetEnabledTestPropertiesDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);
            propertiesDefinition.AddDefinition(TestEnabledProperty, typeof(bool), true);
            PropDefinition definition = propertiesDefinition.GetPropDefinition(TestEnabledProperty);

            definition.DisplayName = "Enabled";
            definition.Description = Messages.TestEnabledPropDescription;
            definition.Resolvers.Add(new TestEnabledApplyResolver());
            return propertiesDefinition;
        }

        /// <summary>
        /// Builds the coverage-exclusion property for procedures. The DataProvider and Transaction
        /// builders below are identical apart from the definition key, so a change here must be
        /// repeated in both. The apply resolver is added before the default resolver, and that
        /// order is kept in all three.
        /// </summary>
        internal static Artech.Common.Properties.PropertiesDefinition ProcedureGetIgnoredForTestCoveragePropertiesDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);
            propertiesDefinition.AddDefinition(Properties.KBObjects.IgnoreForTestCoveragePropertyName, typeof (bool), false);
            PropDefinition definition = propertiesDefinition.GetPropDefinition(Properties.KBObjects.IgnoreForTestCoveragePropertyName);

            definition.DisplayName = Properties.KBObjects.IgnoreForTestCoverageDisplayName;
            definition.Description = Messages.IgnoreForCoveragePropDescr;
            definition.Resolvers.Add(new IgnoreForCoverageApplyResolver());
            definition.Resolvers.Add(new IgnoredCoverageDefaultResolver());
            definition.Category = PackageBL.TestCat;
            return propertiesDefinition;
        }

        internal static Artech.Common.Properties.PropertiesDefinition DataProviderGetIgnoredForTestCoveragePropertiesDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(DataProviderProps);
            propertiesDefinition.AddDefinition(Properties.KBObjects.IgnoreForTestCoveragePropertyName, typeof(bool), false);
            PropDefinition definition = propertiesDefinition.GetPropDefinition(Properties.KBObjects.IgnoreForTestCoveragePropertyName);

            definition.DisplayName = Properties.KBObjects.IgnoreForTestCoverageDisplayName;
            definition.Description = Messages.IgnoreForCoveragePropDescr;
            definition.Resolvers.Add(new IgnoreForCoverageApplyResolver());
            definition.Resolvers.Add(new IgnoredCoverageDefaultResolver());
            definition.Category = PackageBL.TestCat;
            return propertiesDefinition;
        }

        internal static Artech.Common.Properties.PropertiesDefinition TransactionGetIgnoredForTestCoveragePropertiesDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(TransactionProps);
            propertiesDefinition.AddDefinition(Properties.KBObjects.IgnoreForTestCoveragePropertyName, typeof(bool), false);
            PropDefinition definition = propertiesDefinition.GetPropDefinition(Properties.KBObjects.IgnoreForTestCoveragePropertyName);

            definition.DisplayName = Properties.KBObjects.IgnoreForTestCoverageDisplayName;
            definition.Description = Messages.IgnoreForCoveragePropDescr;
            definition.Resolvers.Add(new IgnoreForCoverageApplyResolver());
            definition.Resolvers.Add(new IgnoredCoverageDefaultResolver());
            definition.Category = PackageBL.TestCat;
            return propertiesDefinition;
        }

        /// <summary>
        /// IS_A_TEST is hidden (BrowsableAttribute.No), defaults to false and gets
        /// TestDefaultResolver. The "OnlyDefault" and "RedundantValue" flags are attached by name
        /// with empty values, and their effect is left to the property framework.
        /// </summary>
        internal static Artech.Common.Properties.PropertiesDefinition GetTestPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);
            propertiesDefinition.AddDefinition(TestProperty, typeof(bool), false, BrowsableAttribute.No);
            PropDefinition definition = propertiesDefinition.GetPropDefinition(TestProperty);

            definition.Resolvers.Add(new TestDefaultResolver());
            definition.AddFlag("OnlyDefault", string.Empty);
            definition.AddFlag("RedundantValue", string.Empty);
            return propertiesDefinition;
        }

        /// <summary>
        /// Kind flags are hidden booleans with a default of false and no resolvers. This builder
        /// and the next four differ only in the flag name.
        /// </summary>
        internal static Artech.Common.Properties.PropertiesDefinition GetUnitTestPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);
            propertiesDefinition.AddDefinition(UnitTestProperty, typeof(bool), false, BrowsableAttribute.No);
            return propertiesDefinition;
        }

        internal static Artech.Common.Properties.PropertiesDefinition GetRestTestPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);
            propertiesDefinition.AddDefinition(RestTestProperty, typeof(bool), false, BrowsableAttribute.No);
            return propertiesDefinition;
        }

        internal static Artech.Common.Properties.PropertiesDefinition GetUITestPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);
            propertiesDefinition.AddDefinition(UITestProperty, typeof(bool), false, BrowsableAttribute.No);
            return propertiesDefinition;
        }

        internal static Artech.Common.Properties.PropertiesDefinition GetUITestWebPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);
            propertiesDefinition.AddDefinition(UITestWebProperty, typeof(bool), false, BrowsableAttribute.No);
            return propertiesDefinition;
        }

        internal static Artech.Common.Properties.PropertiesDefinition GetUITestSDPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);
            propertiesDefinition.AddDefinition(UITestSDProperty, typeof(bool), false, BrowsableAttribute.No);
            return propertiesDefinition;
        }

        /// <summary>
        /// The SD test target may reference only WorkWithDevices, SDPanel or Dashboard objects.
        /// AllowNone lets it stay empty, matching the null default. DeclareReferences = None means
        /// choosing a target adds no reference between the objects.
        /// </summary>
        internal static Artech.Common.Properties.PropertiesDefinition GetUITestSDTargetPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);

            KBObjectReferenceSettingsAttribute settings = new KBObjectReferenceSettingsAttribute(
                new Guid[]
                {
                    ObjClass.WorkWithDevices,
                    ObjClass.SDPanel,
                    ObjClass.Dashboard
                })
            {
                DeclareReferences = ReferenceType.None,
                AllowNone = true,
                DefaultCategory = "Main Programs"
            };

            propertiesDefinition.AddDefinition(
                SDTestTargetProperty,
                typeof(KBObjectReference),
                null,
                settings);

            PropDefinition definition = propertiesDefinition.GetPropDefinition(SDTestTargetProperty);
            definition.DisplayName = "Test Target";
            definition.Resolvers.Add(new SDTargetApplyResolver());            

            return propertiesDefinition;
        }

        /// <summary>
        /// Checks kinds in the order Unit, Rest, Web, SD. For example, a procedure with both
        /// IS_UNIT_TEST and IS_REST_TEST returns Unit. A null object or a non-procedure passes
        /// every check and returns None.
        /// </summary>
        public static TestType GetTestType(KBObject obj)
        {
            if (IsUnitTest(obj))
            {
                return TestType.Unit;
            }

            if (IsRestTest(obj))
            {
                return TestType.Rest;
            }

            if (IsUITestWeb(obj))
            {
                return TestType.Web;
            }

            if (IsUITestSD(obj))
            {
                return TestType.SD;
            }

            return TestType.None;
        }

        /// <summary>
        /// A TestSuite is recognized before any flag is read. The remaining order matches
        /// GetTestType(KBObject).
        /// </summary>
        public static TestTypeExtended GetTestTypeExtended(KBObject obj)
        {
            if (obj is TestSuite)
            {
                return TestTypeExtended.TESTSUITE;
            }

            if (IsUnitTest(obj))
            {
                return TestTypeExtended.UNIT;
            }

            if (IsRestTest(obj))
            {
                return TestTypeExtended.REST;
            }

            if (IsUITestWeb(obj))
            {
                return TestTypeExtended.WEB;
            }

            if (IsUITestSD(obj))
            {
                return TestTypeExtended.SD;
            }

            return TestTypeExtended.NONE;
        }

        /// <summary>
        /// Looks up the object by a case-sensitive, ordinal comparison on its qualified name,
        /// scanning the model's objects until the first match. When no name matches, obj is null
        /// and every check returns false, giving NONE. In this overload the TestSuite check comes
        /// after Web, not first.
        /// </summary>
        public static TestTypeExtended GetTestType(KBModel model, String objName)
        {
            KBObject obj = model.Objects.FirstOrDefault(delegate (KBObject candidate) { return candidate.QualifiedNameString.Equals(objName); });
            if (IsUnitTest(obj))
            {
                return TestTypeExtended.UNIT;
            }

            if (IsRestTest(obj))
            {
                return TestTypeExtended.REST;
            }

            if (IsUITestWeb(obj))
            {
                return TestTypeExtended.WEB;
            }

            if (obj is TestSuite)
            {
                return TestTypeExtended.TESTSUITE;
            }

            if (IsUITestSD(obj))
            {
                return TestTypeExtended.SD;
            }

            return TestTypeExtended.NONE;
        }

        /// <summary>
        /// A lazy iterator that yields four descriptors in this order; the general UI test kind has
        /// no descriptor here.
        /// </summary>
        public static IEnumerable<KBObjectDescriptor> GetTestDescriptors()
        {
            yield return PackageBL.UnitTestDescriptor;
            yield return PackageBL.UITestWebDescriptor;

            yield return PackageBL.UITestSDDescriptor;
            yield return PackageBL.RestTestDescriptor;
        }

        /// <summary>
        /// Stores IS_A_TEST = true only when no value is stored yet; an existing value, including
        /// false, is left unchanged.
        /// </summary>
        public static void CheckTestPropertySet(KBModel model, EntityKey testKey)
        {
            bool isTest;
            // The return value reports whether a value exists; isTest, the value itself, is not
            // used.
            bool setted = model.Objects.GetPropertyValue(testKey, TestProperty, out isTest);

            if (!setted)
            {
                model.Objects.Get(testKey).SetStoredPropertyValue(TestProperty, true);
            }
        }

        #region Mock definition
        /// <summary>
        /// Each platform (Net Framework, Net, Java) gets a pair of properties: a "Mock Data"
        /// boolean defaulting to false, and a "File" reference. Both members of a pair use the same
        /// category path so they group together. This builder passes the path to the PropDefinition
        /// constructor, while the file builder sets Category afterwards, so the two strings must be
        /// kept equal by hand.
        /// </summary>
        internal static Artech.Common.Properties.PropertiesDefinition GetUnitTestMockEnabledNetFwkPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);
            PropDefinition propertyDefinition = new PropDefinition(
                Properties.Mocking.MockDataNetFwkPropertyName,
                typeof(bool),
                "General\\Mock\\Net Framework",
                Messages.MockPropDescr, false);

            propertyDefinition.DisplayName = "Mock Data";
            propertyDefinition.Resolvers.Add(new MockDataApplyResolver());

            propertiesDefinition.Add(propertyDefinition);
            return propertiesDefinition;
        }

        internal static Artech.Common.Properties.PropertiesDefinition GetUnitTestMockFileNetFwkPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);

            // The mock file may reference only WikiFileKBObject objects. It can be left empty, and
            // selecting a file declares no reference.
            KBObjectReferenceSettingsAttribute settings = new KBObjectReferenceSettingsAttribute(
                new Guid[]
                {
                    ObjClass.WikiFileKBObject
                })
            {
                DeclareReferences = ReferenceType.None,
                AllowNone = true,
                DefaultCategory = "File"
            };

            propertiesDefinition.AddDefinition(
                Properties.Mocking.MockDataNetFwkObjectPropertyName,
                typeof(KBObjectReference),
                null,
                settings);

            PropDefinition definition = propertiesDefinition.GetPropDefinition(Properties.Mocking.MockDataNetFwkObjectPropertyName);
            definition.DisplayName = "File";
            definition.Category = "General\\Mock\\Net Framework";
            definition.Description = Messages.MockFilePropDescr;
            // Each platform's file property has its own apply resolver, whereas all three "Mock
            // Data" booleans share MockDataApplyResolver.
            definition.Resolvers.Add(new MockDataFileNetFwkApplyResolver());
            return propertiesDefinition;
        }

        internal static Artech.Common.Properties.PropertiesDefinition GetUnitTestMockEnabledNetPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);
            PropDefinition propertyDefinition = new PropDefinition(
                Properties.Mocking.MockDataNetPropertyName,
                typeof(bool),
                "General\\Mock\\Net",
                Messages.MockPropDescr, false);

            propertyDefinition.DisplayName = "Mock Data";
            propertyDefinition.Resolvers.Add(new MockDataApplyResolver());

            propertiesDefinition.Add(propertyDefinition);
            return propertiesDefinition;
        }

        internal static Artech.Common.Properties.PropertiesDefinition GetUnitTestMockFileNetPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);

            KBObjectReferenceSettingsAttribute settings = new KBObjectReferenceSettingsAttribute(
                new Guid[]
                {
                    ObjClass.WikiFileKBObject
                })
            {
                DeclareReferences = ReferenceType.None,
                AllowNone = true,
                DefaultCategory = "File"
            };

            propertiesDefinition.AddDefinition(
                Properties.Mocking.MockDataNetObjectPropertyName,
                typeof(KBObjectReference),
                null,
                settings);

            PropDefinition definition = propertiesDefinition.GetPropDefinition(Properties.Mocking.MockDataNetObjectPropertyName);
            definition.DisplayName = "File";
            definition.Category = "General\\Mock\\Net";
            definition.Description = Messages.MockFilePropDescr;
            definition.Resolvers.Add(new MockDataFileNetApplyResolver());
            return propertiesDefinition;
        }

        internal static Artech.Common.Properties.PropertiesDefinition GetUnitTestMockEnabledJavaPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);
            PropDefinition propertyDefinition = new PropDefinition(
                Properties.Mocking.MockDataJavaPropertyName,
                typeof(bool),
                "General\\Mock\\Java",
                Messages.MockPropDescr, false);

            propertyDefinition.DisplayName = "Mock Data";
            propertyDefinition.Resolvers.Add(new MockDataApplyResolver());

            propertiesDefinition.Add(propertyDefinition);
            return propertiesDefinition;
        }

        internal static Artech.Common.Properties.PropertiesDefinition GetUnitTestMockFileJavaPropertyDefinition()
        {
            PropertiesDefinition propertiesDefinition = new PropertiesDefinition(ProcProps);

            KBObjectReferenceSettingsAttribute settings = new KBObjectReferenceSettingsAttribute(
                new Guid[]
                {
                    ObjClass.WikiFileKBObject
                })
            {
                DeclareReferences = ReferenceType.None,
                AllowNone = true,
                DefaultCategory = "File"
            };

            propertiesDefinition.AddDefinition(
                Properties.Mocking.MockDataJavaObjectPropertyName,
                typeof(KBObjectReference),
                null,
                settings);

            PropDefinition definition = propertiesDefinition.GetPropDefinition(Properties.Mocking.MockDataJavaObjectPropertyName);
            definition.DisplayName = "File";
            definition.Category = "General\\Mock\\Java";
            definition.Description = Messages.MockFilePropDescr;
            definition.Resolvers.Add(new MockDataFileJavaApplyResolver());
            return propertiesDefinition;
        }
      
        #endregion
    }

    /// <summary>
    /// Extension wrapper so callers can write obj.IsATest(); it contains no logic and delegates to
    /// TestObjectsHelper.IsATest.
    /// </summary>
    public static class TestObjectsExtensions
    {
        public static bool IsATest(this KBObject obj)
        {
            return TestObjectsHelper.IsATest(obj);
        }
    }
}
