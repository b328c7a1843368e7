/*
 * Defines the TestSuite knowledge base object, which holds a structure part and a documentation
 * part and four settings: setup object, teardown object, continue on error and retries on error.
 * Each property is read and written by its name string, which must match the name of a definition
 * registered in ExtendObjectPropertyDefinition. The same definitions give the display names, the
 * descriptions and the defaults of true and 0u. The setup and teardown references accept only
 * procedures that TestObjectsHelper does not flag as tests. The static helpers look up suites in
 * the model's TestSuite collection by id, by name or by Guid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Artech.Architecture.Common;
using Artech.Architecture.Common.Collections;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;
using Artech.Udm.Framework;
using Artech.Genexus.Common.Parts;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.Common;

namespace Evvidex.GXtest.BL.GXObjects
{
    /// <summary>
    /// typeof(TestSuite).GUID returns this attribute's value, so the constructor and every
    /// qualified-name lookup below depend on it staying fixed.
    /// </summary>
    [Guid("46BBEACF-1169-41A2-A1FC-BAC48E66CA35")]
    [KBObjectDescriptor(
    "53DBC15D-0102-4FB1-8C4E-AE4AB0DDF590",
    "TestSuite",
    "TestSuite",
    "Evvidex.GXtest.BL.Resources.Resources, test_suite",
    ObjectTypeFlags.None,
    ModuleAssociation                   = ModuleAssociation.None
    )]
    [KBObjectComposition(true, new[] { typeof(TestSuiteStructurePart), typeof(DocumentationPart) } )]
    public class TestSuite : KBObject
    {
        private const string CONTINUE_ON_ERROR = "ContinueOnError";
        private const string RETRIES_ON_ERROR = "RetriesOnError";
        private const string SETUP_OBJECT = "SetupObject";
        private const string TEARDOWN_OBJECT = "TeardownObject";

        public TestSuite(KBModel model)
            : base(model, typeof(TestSuite).GUID)
        {
        }
        #region Properties
        public bool ContinueOnError
        {
            get { return GetPropertyValue<Boolean>(CONTINUE_ON_ERROR); }
            set { SetPropertyValue(CONTINUE_ON_ERROR, value); }
        }
        public uint RetriesOnError
        {
            // The cast expects the stored value to be a uint, which matches the uint type and the
            // 0u default declared for RETRIES_ON_ERROR.
            get { return (uint)GetPropertyValue(RETRIES_ON_ERROR); }
            set { SetPropertyValue(RETRIES_ON_ERROR, value); }
        }

        /// <summary>
        /// Executes once, before all the tests in a test suite are executed
        /// </summary>
        public KBObjectReference SetupObject
        {
            get { return GetPropertyValue<KBObjectReference>(SETUP_OBJECT); }
            set { SetPropertyValue(SETUP_OBJECT, value); }
        }

        /// <summary>
        /// Executes once after all the tests in a test suite are executed
        /// </summary>
        public KBObjectReference TeardownObject
        {
            get { return GetPropertyValue<KBObjectReference>(TEARDOWN_OBJECT); }
            set { SetPropertyValue(TEARDOWN_OBJECT, value); }
        }
        #endregion

        // Each read takes the base descriptor and sets its HelpString to the suite help message
        // before returning it.
        public override KBObjectDescriptor TypeDescriptor => GetDescriptor();

        public TestSuiteStructurePart Definition => Parts.Get<TestSuiteStructurePart>();
        public DocumentationPart Documentation => Parts.Get<DocumentationPart>();

        #region Static methods for creation and retrieval
        public static TestSuite Create(KBModel model)
        {
            return Create<TestSuite>(model);
        }

        public static TestSuite Get(KBModel model, int id)
        {
            return model.GetObjects<TestSuite>().Get(id);
        }

        public static TestSuite Get(KBModel model, string name)
        {
            // The qualified name pairs the TestSuite type Guid with the name, so an object of
            // another type with the same name does not match.
            return model.GetObjects<TestSuite>().Get(new QualifiedName(typeof(TestSuite).GUID, name));
        }

        public static EntityKey GetKey(KBModel model, string name)
        {
            return model.GetObjects<TestSuite>().GetKey(new QualifiedName(typeof(TestSuite).GUID, name));
        }

        public static TestSuite Get(KBModel model, Guid guid)
        {
            return model.GetObjects<TestSuite>().Get(guid);
        }

        public static IEnumerable<EntityKey> GetKeys(KBModel model)
        {
            return model.GetObjects<TestSuite>().GetKeys();
        }

        public static IEnumerable<TestSuite> GetAll(KBModel model)
        {
            return model.GetObjects<TestSuite>();
        }

        /// <summary>
        /// Descriptors can include additional logic beyond what is expressed in the class itself, 
        /// such as additional properties, hooks for settings up help, designer types, file extensions
        /// and logic for determining how the object can be viewed and edited.
        /// </summary>
        /// <returns></returns>
        private KBObjectDescriptor GetDescriptor()
        {
            var descriptor = base.TypeDescriptor;
            descriptor.HelpString = Messages.SuiteObjectHelpString;
            return descriptor;
        }
        #endregion

        /// <summary>
        /// Define the object's properties.
        /// These propDefinitions are used for display as well as serialization.
        /// </summary>
        protected override void ExtendObjectPropertyDefinition(PropertiesDefinition props)
        {
            base.ExtendObjectPropertyDefinition(props);

            PropDefinition setupObjectDef = new PropDefinition(SETUP_OBJECT, typeof(KBObjectReference));
            setupObjectDef.DisplayName = SETUP_OBJECT;
            setupObjectDef.Description = Messages.SetupObjectDescr;
            
            // The reference picker offers only objects that ProcedureOnlyDescriptor accepts, so
            // any non-test procedure can be chosen as the setup object.
            setupObjectDef.Attributes = new Attribute[] 
            { 
                new KBObjectReferenceSettingsAttribute(new[] { new ProcedureOnlyDescriptor() }) 
            };

            props.Add(setupObjectDef);

            PropDefinition teardownObjectDef = new PropDefinition(TEARDOWN_OBJECT, typeof(KBObjectReference));
            teardownObjectDef.DisplayName = TEARDOWN_OBJECT;
            teardownObjectDef.Description = Messages.TearDownObjectDescription;
            
            // Teardown reuses the setup attribute array, so both references are filtered by the
            // same procedure-only rule.
            teardownObjectDef.Attributes = setupObjectDef.Attributes;
            props.Add(teardownObjectDef);

            PropDefinition continueOnErrorDef = new PropDefinition(CONTINUE_ON_ERROR, typeof(bool));
            continueOnErrorDef.DisplayName = CONTINUE_ON_ERROR;
            continueOnErrorDef.Description = Messages.ContinueOnErrorSuitePropDescription;
            // With this default, a suite that never set the value reads as continuing on error.
            continueOnErrorDef.DefaultValue = true;
            props.Add(continueOnErrorDef);

            PropDefinition retriesOnErrorDef = new PropDefinition(RETRIES_ON_ERROR, typeof(uint));
            retriesOnErrorDef.DisplayName = RETRIES_ON_ERROR;
            retriesOnErrorDef.Description = Messages.RetriesOnErrorSuitePropDescription;
            retriesOnErrorDef.DefaultValue = 0u;
            props.Add(retriesOnErrorDef);

        }

        private class ProcedureOnlyDescriptor : KBObjectDerivedDescriptor
        {
            public ProcedureOnlyDescriptor()
                : base(KBObjectDescriptor.Get<Artech.Genexus.Common.Objects.Procedure>(), "Procedure", string.Empty)
            {
            }

            /// <summary>
            /// This rejects any object that TestObjectsHelper.IsATest identifies as a test, which
            /// keeps test procedures out of the setup and teardown choices.
            /// </summary>
            public override bool IsObject(IKBObject kbObject)
            {
                return !TestObjectsHelper.IsATest(kbObject);
            }
        }
    }
}
