/*
 * Reads generic result XML and turns it into the specific result types through Converter.
 * ReadFromXML and ReadFromXmlString only deserialize. ReadResultsFromXML adds the conversion step,
 * which throws on test or step types the converter does not handle.
 */
using Evvidex.GXtest.Common.Results.Generic;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using System.IO;
using System.Xml.Serialization;

namespace Evvidex.GXtest.Common.Results
{    public static class TestResultsReader
    {
        public static GenericExecutionResult ReadFromXML(string filePath)
        {
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open)) {
               return (GenericExecutionResult)new XmlSerializer(typeof(GenericExecutionResult)).Deserialize(fileStream);
            }
        }

        /// <summary>
        /// Deserializes a single test result rather than a whole execution, from an in-memory
        /// string.
        /// </summary>
        public static GenericTestResult ReadFromXmlString(string xml)
        {
            using (TextReader reader = new StringReader(xml)) {
                return (GenericTestResult)new XmlSerializer(typeof(GenericTestResult)).Deserialize(reader);
            }
        }
       
        public static ExecutionResult ReadResultsFromXML(string filePath)
        {
            return Converter.ConvertToSpecificResult(ReadFromXML(filePath));
        }
    }
}
