/*
 * Converts a test suite's step list to and from XML. Binary persistence writes a UTF-8 document
 * with a root "Steps" element and one "Step" element per step, and reads it back through
 * FromStream. KMW import runs the first child of the part's XPath node through the same
 * DeserializeDefinition, using KMString storage instead of StringStorage. Each step's test object
 * is turned into text, and back, by the TypeConverter registered for KBObjectReference, called
 * with a context that carries the structure part. Deserializing clears the existing steps first,
 * so a load replaces the list rather than merging into it.
 */
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Artech.Architecture.Common.Objects;
using Artech.Common;
using Artech.Common.Diagnostics;
using Artech.Common.Properties;
using Artech.Genexus.Common.KMW;
using Artech.Genexus.Common.Resources;

namespace Evvidex.GXtest.BL.GXObjects
{
   internal static class TestSuiteDefinitionConverter
   {
      /// <summary>
      /// The usings close in order: XmlWriter, then StreamWriter, then the memory stream. That
      /// order flushes all buffered XML into memoryStream before it is read.
      /// </summary>
      public static byte[] ToByteArray(this TestSuiteStructurePart definition)
      {
         using (MemoryStream memoryStream = new MemoryStream())
         {
            using (TextWriter textWriter = new StreamWriter(memoryStream, Encoding.UTF8))
            {
               using (XmlWriter writer = XmlWriter.Create(textWriter))
               {
                  SerializeDefinition<StringStorage>(definition, writer);
               }
            }

            // At this point the StreamWriter has already closed memoryStream, but
            // MemoryStream.ToArray still returns the content of a closed stream.
            return memoryStream.ToArray();
         }
      }

      /// <summary>
      /// Null or zero-length data returns without touching the definition, so its current steps are
      /// kept rather than cleared.
      /// </summary>
      public static void FromBinaryStream(this TestSuiteStructurePart definition, BinaryStream data)
      {
         if (data != null && data.Length > 0)
         {
            using (Stream dataStream = data.GetStream())
            {
               FromStream(definition, dataStream);
            }
         }
      }

      public static void FromByteArray(this TestSuiteStructurePart definition, byte[] data)
      {
         if (data != null && data.Length > 0)
         {
            using (Stream dataStream = new MemoryStream(data))
            {
               FromStream(definition, dataStream);
            }
         }
      }

      /// <summary>
      /// Unresolvable tests are reported into a local OutputMessages that is never returned. A
      /// binary load therefore drops such steps without the caller seeing any message.
      /// </summary>
      private static void FromStream(TestSuiteStructurePart definition, Stream stream)
      {
         using (TextReader textReader = new StreamReader(stream, Encoding.UTF8))
         {
            using (XmlReader reader = XmlReader.Create(textReader))
            {
               OutputMessages messages = new OutputMessages();
               DeserializeDefinition<StringStorage>(definition, reader, messages);
            }
         }
      }

      /// <summary>
      /// If partData has no child, nothing is read and the existing steps stay. Otherwise the
      /// child's subtree becomes the document root, so it must be the "Steps" element for the step
      /// XPath to match.
      /// </summary>
      public static void DeserializeFromKMW(TestSuiteStructurePart definition, XPathNavigator partData, OutputMessages output)
      {
         if (partData.MoveToFirstChild())
         {
            DeserializeDefinition<KMString>(definition, partData.ReadSubtree(), output);
         }
      }

      public static void DeserializeDefinition<TStorage>(TestSuiteStructurePart definition, XmlReader reader, OutputMessages output) where TStorage : StringStorage, new()
      {
         TypeConverter converter = TypeDescriptor.GetConverter(typeof(KBObjectReference));
         ITypeDescriptorContext ctx = new TypeDescriptorContext(null, definition);

         // Clearing before reading makes the loaded XML the whole step list.
         definition.Steps.Clear();
         XmlDocument doc = new XmlDocument();
         doc.Load(reader);

         // In KMW format, Steps are called Members.
         foreach (XmlElement step in doc.SelectNodes("Steps/Step | Steps/Member"))
         {
            TStorage testStorage = new TStorage() { Data = step.GetAttribute("test") };
            // A value that does not convert to a KBObjectReference skips the step and adds an
            // error naming the test.
            if (converter.ConvertFrom(ctx, CultureInfo.InvariantCulture, testStorage) is KBObjectReference testRef)
            {
               // Missing or unparsable attributes fall back to the same defaults TestSuiteStep
               // declares. For example, iterations="-1" fails the uint parse and becomes 1. A
               // missing continueOnError becomes true and a missing retriesOnError becomes 0.
               if (!uint.TryParse(step.GetAttribute("iterations"), out uint iterations))
                  iterations = 1;

               if (!bool.TryParse(step.GetAttribute("continueOnError"), out bool continueOnError))
                  continueOnError = true;

               if (!uint.TryParse(step.GetAttribute("retriesOnError"), out uint retriesOnError))
                  retriesOnError = 0;

               definition.Steps.Add(new TestSuiteStep(definition)
               {
                  Test = testRef.GetKBObject(definition.Model),
                  Iterations = iterations,
                  ContinueOnError = continueOnError,
                  RetriesOnError = retriesOnError
               });

            }
            else
               output.Add(new OutputError(Messages.FormatObjectDoesNotExist("Test", KmwHelper.GetNameFromObjectReference(testStorage.ToString()))));
         }
      }

      /// <summary>
      /// Writes the layout DeserializeDefinition reads back. Attribute order differs from the
      /// reading side, but the lookup is by name. bool.ToString writes "True" or "False", which
      /// bool.TryParse accepts.
      /// </summary>
      public static void SerializeDefinition<TStorage>(TestSuiteStructurePart definition, XmlWriter writer) where TStorage : StringStorage
      {
         TypeConverter converter = TypeDescriptor.GetConverter(typeof(KBObjectReference));
         ITypeDescriptorContext ctx = new TypeDescriptorContext(null, definition);

         writer.WriteStartElement("Steps");
         foreach (TestSuiteStep step in definition.Steps)
         {
            writer.WriteStartElement("Step");
            TStorage testSerialized = SerializeStepTest<TStorage>(step, converter, ctx);
            writer.WriteAttributeString("test", testSerialized.Data);
            writer.WriteAttributeString("iterations", step.Iterations.ToString());
            writer.WriteAttributeString("retriesOnError", step.RetriesOnError.ToString());
            writer.WriteAttributeString("continueOnError", step.ContinueOnError.ToString());

            writer.WriteEndElement();
         }
         writer.WriteEndElement();
      }

      /// <summary>
      /// ConvertTo returns object, so the cast throws if the converter yields anything other than
      /// TStorage.
      /// </summary>
      private static TStorage SerializeStepTest<TStorage>(TestSuiteStep step, TypeConverter objRefConverter, ITypeDescriptorContext ctx) where TStorage : StringStorage
      {
         KBObjectReference objReference = new KBObjectReference(step.Test);
         TStorage storageTest = (TStorage)objRefConverter.ConvertTo(ctx, CultureInfo.InvariantCulture, objReference, typeof(TStorage));
         return storageTest;
      }

      /// <summary>
      /// Builds its own converter and context from step.Definition, for callers that serialize one
      /// step at a time, such as the KMW step serializer.
      /// </summary>
      public static TStorage SerializeStepTest<TStorage>(TestSuiteStep step) where TStorage : StringStorage
      {
         TypeConverter converter = TypeDescriptor.GetConverter(typeof(KBObjectReference));
         ITypeDescriptorContext ctx = new TypeDescriptorContext(null, step.Definition);
         return SerializeStepTest<TStorage>(step, converter, ctx);
      }
   }
}
