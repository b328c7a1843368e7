/*
 * Saves and loads ExecutionResult objects as XML and lists stored result files. Every serializer
 * is built with resultTypes, the extra types XmlSerializer must know to handle concrete tests and
 * items held through base-class references. The same list serves writing and reading, so a new
 * result or item subclass must be added there or serializing a graph that contains it throws.
 */
using Evvidex.GXtest.Common.Results.Generic;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Evvidex.GXtest.Common.Results
{
    public static class ResultsUtils
    {
        public static void SaveExecutionResultToFile(ExecutionResult result, string filePath)
        {
            XmlSerializer ser = new XmlSerializer(typeof(ExecutionResult), resultTypes);
            // Overwrites any existing file, since append is false, and writes UTF-8.
            TextWriter writer = new StreamWriter(filePath, false, Encoding.UTF8);
            ser.Serialize(writer, result);
            writer.Close();
        }

        public static string ExecutionResultToXMLString(ExecutionResult result)
        {
            XmlSerializer ser = new XmlSerializer(typeof(ExecutionResult), resultTypes);
            // StringWriter reports UTF-16, so the XML declaration in the returned string names
            // utf-16.
            StringWriter writer = new StringWriter();
            ser.Serialize(writer, result);
            writer.Close();
            return writer.ToString();
        }

        public static ExecutionResult ReadExecutionResultFile(string filePath)
        {
            // FileMode.Open throws if the file does not exist.
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
            {
                return (ExecutionResult)new XmlSerializer(typeof(ExecutionResult), resultTypes).Deserialize(fileStream);
            }
        }

        public static List<string> GetFileNamesSortedByNameDescendant(string baseFolder)
        {
            // A missing folder yields an empty list instead of an exception.
            if (!Directory.Exists(baseFolder))
            {
                return new List<string>();
            }

            // Only files matching TestResults*.xml, returned as bare names without folder or
            // extension.
            List<string> fileNames = new List<string>(Directory.GetFiles(baseFolder, "TestResults*.xml").Select(Path.GetFileNameWithoutExtension));
            // Sort then Reverse gives descending order by text, not number: TestResults9 and
            // TestResults10 come out as TestResults9, TestResults10.
            fileNames.Sort();
            fileNames.Reverse();
            return fileNames;
        }

        internal static readonly Type[] resultTypes = new Type[] {
            typeof(UnitTestResult),
            typeof(WebTestResult),
            typeof(SDTestResult),
            typeof(RestTestResult),
            typeof(UnitTestResult),
            typeof(Assertion),
            typeof(Command),
            typeof(ExceptionItem),
            typeof(SuiteResult)
        };
    }
}
