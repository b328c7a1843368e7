/*
 * Holds a test suite's ordered step collection as a KB object part, and marks the part modified
 * whenever the collection raises DataChanged. Binary persistence delegates to
 * TestSuiteDefinitionConverter. KMW export writes each step as a "Member" element through the
 * nested serializer, which is the element name DeserializeDefinition also accepts on import.
 * GetPartReferences publishes each step's test as a call reference from this part's object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Artech.Architecture.Common.Objects;
using Artech.Common.Collections;
using Artech.Common.Diagnostics;
using Artech.Common.Helpers.Kmw;
using Artech.Common.Properties;
using Artech.Genexus.Common.Objects;
using Artech.Common;
using Artech.Architecture.Common.Descriptors;
using Artech.Udm.Framework;
using Artech.Udm.Framework.References;

namespace Evvidex.GXtest.BL.GXObjects
{
   /// <summary>
   /// The constructor passes typeof(TestSuiteStructurePart).GUID, which is read from this
   /// attribute. Changing the value changes the part type identifier.
   /// </summary>
   [Guid("C641D99E-AD22-4ABD-AADC-1CE43D35B8F9")]
   [KBObjectPartDescriptor("TestSuiteStructure", Description = "Definition")]
   public class TestSuiteStructurePart : KBObjectPart
   {
      public TestSuiteStructurePart(KBObject kbObject)
         : base(typeof(TestSuiteStructurePart).GUID, kbObject)
      {
         BaseCollection<TestSuiteStep> steps = new BaseCollection<TestSuiteStep>();
         // The handler is attached before the collection is exposed, so every reported change to
         // Steps flags the part.
         steps.DataChanged += StepsChanged;
         this.Steps = steps;
      }

      [Browsable(false)]
      public TestSuite TestSuite => (TestSuite)KBObject;

      [KmwCollection(CollectionName = nameof(Steps), CustomSerializerType = typeof(KmwSuiteStepsSerializer))]
      public BaseCollection<TestSuiteStep> Steps { get; }

      private void StepsChanged(object sender, EventArgs args)
      {
         // Flags the part as updated, so the owning object registers the step edit as a
         // modification.
         SetModeModified(Modification.Update, null);
      }

      /// <summary>
      /// Reports success even when data was null or empty and the current steps were left
      /// unchanged.
      /// </summary>
      protected override bool DeserializeData(BinaryStream data)
      {
         TestSuiteDefinitionConverter.FromBinaryStream(this, data);
         return true;
      }

      protected override void DeserializeData(byte[] data)
      {
         TestSuiteDefinitionConverter.FromByteArray(this, data);
      }

      protected override byte[] SerializeData()
      {
         return TestSuiteDefinitionConverter.ToByteArray(this);
      }

      public override IEnumerable<EntityReference> GetPartReferences()
      {
         // Appends one Call reference per step, from this part's key to the step's test key. A
         // step without a test yields a reference whose target key is null.
         return base.GetPartReferences().Concat(Steps.Select(step => new EntityReference(base.Model, base.Key, step.TestKey, 1, ReferenceType.Call)));
      }

      private class KmwSuiteStepsSerializer : KmwElementSerializer
      {
         public override bool Serialize(object container, string property, Type type, object value, IKmwWriter writer, KmwElementAttribute options, SerializationContext context)
         {
            if (value is TestSuiteStep step)
            {
               writer.WriteStartElement("Member");
               KMString objectRef;
               // Guid serialization mode writes the test reference in KMGuidString form; otherwise
               // KMString form is used.
               if (KmwObjectSerialization.HasOption(context, SerializationMode.Guid))
                  objectRef = TestSuiteDefinitionConverter.SerializeStepTest<KMGuidString>(step);
               else
                  objectRef = TestSuiteDefinitionConverter.SerializeStepTest<KMString>(step);

               // The attribute names match the binary XML, so an exported Member reads back
               // through the same parsing code.
               writer.WriteValue(KmwElementType.Attribute, "test", objectRef.Data);
               writer.WriteValue(KmwElementType.Attribute, "iterations", step.Iterations);
               writer.WriteValue(KmwElementType.Attribute, "retriesOnError", step.RetriesOnError);
               writer.WriteValue(KmwElementType.Attribute, "continueOnError", step.ContinueOnError);
               writer.WriteEndElement();
               return true;
            }

            // Values that are not TestSuiteStep fall back to the base serializer.
            return base.Serialize(container, property, type, value, writer, options, context);
         }
      }
   }
}
