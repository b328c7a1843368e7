/*
 * Represents one step of a test suite: a test object plus iteration, continue-on-error and retry
 * settings. These values live in the PropertiesObject property bag declared in
 * ExtendObjectPropertyDefinition. The step reaches its owning structure part only through a weak
 * reference, and resolves Test, Model and IsReadOnly through it. The setters for the three numeric
 * and boolean settings reset the property when given its declared default, so default values are
 * not stored explicitly.
 */
using System;
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.BL.Package;
using Artech.Common;
using Artech.Udm.Framework;

namespace Evvidex.GXtest.BL.GXObjects
{
   public class TestSuiteStep : PropertiesObject, IModelable, IDescriptive
   {
      private static class Props
      {
         public const string TEST_OBJECT = "Test";
         public const string ITERATIONS = "Iterations";
         public const uint ITERATIONS_DEFAULT = 1;

         public const string CONTINUE_ON_ERROR = "ContinueOnError";
         public const bool CONTINUE_ON_ERROR_DEFAULT = true;

         public const string RETRIES_ON_ERROR = "RetriesOnError";
         public const uint RETRIES_ON_ERROR_DEFAULT = 0;
      }

      /// <summary>
      /// The step does not keep its owning part alive. Model tolerates a null Definition through
      /// ?., but Test and IsReadOnly dereference it directly.
      /// </summary>
      private readonly WeakReference<TestSuiteStructurePart> part;

      public TestSuiteStep(TestSuiteStructurePart part)
      {
         this.part = new WeakReference<TestSuiteStructurePart>(part);
      }

      public TestSuiteStructurePart Definition => part.GetTarget();

      public KBObject Test
      {
         get
         {
            // Only a KBObjectReference is stored. It is resolved against the part's model on every
            // read, and the result is null when no test is set.
            KBObjectReference testRef = GetPropertyValue<KBObjectReference>(Props.TEST_OBJECT);
            return testRef?.GetKBObject(Definition.Model);
         }
         // Assigning null stores a null reference instead of wrapping one.
         set => SetPropertyValue(Props.TEST_OBJECT, value == null ? null : new KBObjectReference(value));
      }

      /// <summary>
      /// Null when no test is set. GetPartReferences passes this key as the target of each step's
      /// call reference.
      /// </summary>
      public EntityKey TestKey => Test?.Key;

      public KBModel Model => Definition?.Model;

      public uint Iterations
      {
         get => GetPropertyValue<uint>(Props.ITERATIONS);
         set => CheckedAssignment(Props.ITERATIONS, value, Props.ITERATIONS_DEFAULT);
      }

      public bool ContinueOnError
      {
         get => GetPropertyValue<bool>(Props.CONTINUE_ON_ERROR);
         set => CheckedAssignment(Props.CONTINUE_ON_ERROR, value, Props.CONTINUE_ON_ERROR_DEFAULT);
      }

      public uint RetriesOnError
      {
         get => GetPropertyValue<uint>(Props.RETRIES_ON_ERROR);
         set => CheckedAssignment(Props.RETRIES_ON_ERROR, value, Props.RETRIES_ON_ERROR_DEFAULT);
      }

      /// <summary>
      /// Compares against the default with Equals on the boxed value. For example, Iterations = 1
      /// resets the property, while Iterations = 3 stores 3. The same applies to ContinueOnError =
      /// true and RetriesOnError = 0.
      /// </summary>
      private void CheckedAssignment<T>(string propName, T value, T defaultValue)
      {
         if (defaultValue.Equals(value))
            ResetProperty(propName);
         else
            SetPropertyValue(propName, value);
      }

      public string Type => "Step";

      public string Description => "TestSuiteStep";

      /// <summary>
      /// A step is read-only exactly when the KB object owning its part is.
      /// </summary>
      public bool IsReadOnly => Definition.KBObject.IsReadOnly;

      /// <summary>
      /// Declares the four bag entries read and written above. The DefaultValue of each matches the
      /// constant CheckedAssignment treats as the default.
      /// </summary>
      protected override void ExtendObjectPropertyDefinition(PropertiesDefinition props)
      {
         base.ExtendObjectPropertyDefinition(props);
         // The reference settings attribute receives the test descriptors from TestObjectsHelper.
         props.Add(new PropDefinition(Props.TEST_OBJECT, typeof(KBObjectReference)) { DisplayName = Props.TEST_OBJECT, Description = Messages.TestObjectPropDescription, Attributes = new Attribute[] { new KBObjectReferenceSettingsAttribute(Evvidex.GXtest.BL.Package.TestObjectsHelper.GetTestDescriptors()) } });
         props.Add(new PropDefinition(Props.ITERATIONS, typeof(uint)) { DefaultValue = Props.ITERATIONS_DEFAULT, DisplayName = Props.ITERATIONS, Description = Messages.IterationsDescription });
         props.Add(new PropDefinition(Props.CONTINUE_ON_ERROR, typeof(bool)) { DefaultValue = Props.CONTINUE_ON_ERROR_DEFAULT, DisplayName = Props.CONTINUE_ON_ERROR, Description = Messages.ContinueOnErrorTestPropDescription });
         props.Add(new PropDefinition(Props.RETRIES_ON_ERROR, typeof(uint)) { DefaultValue = Props.RETRIES_ON_ERROR_DEFAULT, DisplayName = Props.RETRIES_ON_ERROR, Description = Messages.RetriesOnErrorTestPropDescription });
      }
   }
}
