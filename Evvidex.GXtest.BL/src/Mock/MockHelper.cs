/*
 * Links a test object to its recorded mock-data file in the knowledge base. GetMockPropertiesNames
 * picks the pair of test properties for the model's generator: a flag saying mock data is used and
 * a reference to the file object. GetMockFileKBObject reads that pair to find the file object, and
 * GetMockFileName turns it into the path where the generator extracts it. SaveMockFile goes the
 * other way: it stores a recorded data file as a file object, marks it for extraction into the
 * output root, points the test's properties at it, and saves both objects.
 */
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Utils;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common.Properties;
using Artech.Genexus.Common.Entities;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Objects.Modules;
using Artech.Genexus.Common.Properties;
using Artech.Genexus.Common.Wiki;
using System;
using System.IO;
using static Evvidex.GXtest.BL.Package.Properties.Mocking;

namespace Evvidex.GXtest.BL.Mock
{
    public class MockHelper
    {
        /// <summary>
        /// Returns an empty string, never null, when the test has no mock file, the generator is
        /// none of the three handled kinds, or extraction is turned off for that generator.
        /// </summary>
        public static string GetMockFileName(KBObject testObject)
        {

            var wikiFile = GetMockFileKBObject(testObject);
            if (wikiFile == null)
            {
                return string.Empty;
            }
            // Each generator reads its own extraction flag and directory from the file object, so
            // a file saved for one generator gives no path under another.
            var generatorType = KBManager.GetGeneratorType(testObject.Model);
            string extractedFilePath = null;
            if (KBManager.IsDotNetGenerator(generatorType))
            {
                if (FILE.GetExtractForNetGenerator(wikiFile))
                {
                    extractedFilePath = Path.Combine(FILE.GetNetGeneratorExtractionDirectory(wikiFile).Location, FILE.GetExternalFileName(wikiFile));
                }
            }
            else if (KBManager.IsNetCoreGenerator(generatorType))
            {
                if (FILE.GetExtractForNetCoreGenerator(wikiFile))
                {
                    extractedFilePath = Path.Combine(FILE.GetNetCoreGeneratorExtractionDirectory(wikiFile).Location, FILE.GetExternalFileName(wikiFile));
                }
            }
            else if (KBManager.IsJavaGenerator(generatorType))
            {
                if (FILE.GetExtractForJavaGenerator(wikiFile))
                {
                    extractedFilePath = Path.Combine(FILE.GetJavaGeneratorExtractionDirectory(wikiFile).Location, FILE.GetExternalFileName(wikiFile));
                }
            }

            return extractedFilePath == null ? string.Empty : extractedFilePath;
        }

        /// <summary>
        /// Returns null in three cases: the generator has no mock properties, the test's data-file
        /// flag is off, or the flag is on but no file is referenced; only the last case logs a
        /// warning, and only when warn is true.
        /// </summary>
        public static WikiFileKBObject GetMockFileKBObject(KBObject testObject, bool warn = true)
        {
            (string, string) propertiesNames = GetMockPropertiesNames(testObject);
            string datafilePropName = propertiesNames.Item1;
            string objectRefPropName = propertiesNames.Item2;
            // Both names come back null together for unsupported generators, so this check covers
            // that case.
            if (string.IsNullOrEmpty(datafilePropName) || string.IsNullOrEmpty(objectRefPropName))
            {
                return null;
            }
            if (testObject.GetPropertyValue<bool>(datafilePropName))
            {
                var filePropRef = testObject.GetPropertyValue<KBObjectReference>(objectRefPropName);
                if (filePropRef != null)
                {
                    // The referenced object is cast directly, so a reference to anything other
                    // than a wiki file throws here.
                    return (WikiFileKBObject)KBObject.Get(testObject.Model, filePropRef.EntityKey);
                }
                else
                {
                    if (warn)
                    {
                        ConsoleLog.AddWarningMessage(string.Format(Common.Messages.WarnNoMockFile, testObject.QualifiedNameString), "");
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the generator to its property pair: the .NET Framework check gives the NetFwk
        /// names, .NET Core gives the Net names, and Java gives the Java names; any other generator
        /// gives (null, null).
        /// </summary>
        public static (string, string) GetMockPropertiesNames(KBObject testObject)
        {
            string datafilePropName;
            string objectRefPropName;
            var generatorType = KBManager.GetGeneratorType(testObject.Model);

            if (KBManager.IsDotNetGenerator(generatorType))
            {
                datafilePropName = MockDataNetFwkPropertyName;
                objectRefPropName = MockDataNetFwkObjectPropertyName;
            }
            else if (KBManager.IsNetCoreGenerator(generatorType))
            {
                datafilePropName = MockDataNetPropertyName;
                objectRefPropName = MockDataNetObjectPropertyName;
            }
            else if (KBManager.IsJavaGenerator(generatorType))
            {
                datafilePropName = MockDataJavaPropertyName;
                objectRefPropName = MockDataJavaObjectPropertyName;
            }
            else
            {
                return (null, null);
            }
            return (datafilePropName, objectRefPropName);
        }

        /// <summary>
        /// Stores the recorded file at mockDataFilePath in the KB and returns the file object's
        /// qualified name. It reuses the file the test already references, then one found by a
        /// derived name, and only creates a new object when neither exists.
        /// </summary>
        public static string SaveMockFile(KBModel model, string testName, string mockDataFilePath)
        {
            var generatorType = KBManager.GetGeneratorType(model);
            var testObject = ProcedureHandler.GetProcedureObject(model, testName);
            // Passing false keeps a missing reference from logging a warning, since a missing
            // reference is handled here by looking up or creating the file.
            var mockFile = GetMockFileKBObject(testObject, false);
            string wikiFileName = string.Empty;
            if (mockFile == null)
            {
                // Builds the name from the test name with dots replaced: for example "Suite.Login"
                // under .NET Core becomes "Suite_Login_MockDataFileNet". Any generator that is
                // neither .NET Framework nor .NET Core gets the Java suffix.
                wikiFileName = testName.Replace(".", "_");
                if (KBManager.IsDotNetGenerator(generatorType))
                {
                    wikiFileName = wikiFileName + "_MockDataFileNetFrwk";
                }
                else if (KBManager.IsNetCoreGenerator(generatorType))
                {
                    wikiFileName = wikiFileName + "_MockDataFileNet";
                }
                else
                {
                    wikiFileName = wikiFileName + "_MockDataFileJava";
                }
                mockFile = WikiFileKBObject.Get(model, new QualifiedName(wikiFileName));
            }

            bool mockFileCreated = false;
            // Creation failure throws instead of returning, so mockFile is never null past this
            // block.
            if (mockFile == null)
            {
                mockFile = BlobKBObjectHelper.CreateFileObject(model, mockDataFilePath, wikiFileName);
                if (mockFile == null)
                    throw new Exception("Could not create mock file '" + wikiFileName + "' from file '" + mockDataFilePath + "'");
                mockFileCreated = mockFile != null;
            }
            else
            {
                // An existing object has its content replaced with the new recording instead of a
                // second object being created.
                BlobKBObjectHelper.UpdateImageObject(mockFile.BlobPart, mockDataFilePath, true);
            }
            // Extraction is switched on with directory "." and the test's flag and reference are
            // set for the current generator only; an unsupported generator leaves both the file
            // settings and the test untouched.
            if (KBManager.IsDotNetGenerator(generatorType))
            {
                FILE.SetExtractForNetGenerator(mockFile, true);
                FILE.SetNetGeneratorExtractionDirectory(mockFile, new Artech.Genexus.Common.CustomTypes.DirectoryType("."));
                testObject.SetPropertyValue(MockDataNetFwkPropertyName, true);
                testObject.SetPropertyValue(MockDataNetFwkObjectPropertyName, new KBObjectReference(mockFile));
            }
            else if (KBManager.IsNetCoreGenerator(generatorType))
            {
                FILE.SetExtractForNetCoreGenerator(mockFile, true);
                FILE.SetNetCoreGeneratorExtractionDirectory(mockFile, new Artech.Genexus.Common.CustomTypes.DirectoryType("."));
                testObject.SetPropertyValue(MockDataNetPropertyName, true);
                testObject.SetPropertyValue(MockDataNetObjectPropertyName, new KBObjectReference(mockFile));
            }
            else if (KBManager.IsJavaGenerator(generatorType))
            {
                FILE.SetExtractForJavaGenerator(mockFile, true);
                FILE.SetJavaGeneratorExtractionDirectory(mockFile, new Artech.Genexus.Common.CustomTypes.DirectoryType("."));
                testObject.SetPropertyValue(MockDataJavaPropertyName, true);
                testObject.SetPropertyValue(MockDataJavaObjectPropertyName, new KBObjectReference(mockFile));
            }
            // Both objects are saved so the file content and the test's reference to it are stored
            // together.
            mockFile.Save();
            testObject.Save();

            var mockFileName = mockFile.QualifiedNameString;
            // The message says "created" only when a new object was built above and "updated"
            // otherwise.
            ConsoleLog.AddInfoMessage(mockFileCreated? 
                                        string.Format(Common.Messages.MockFileCreated, mockFileName): 
                                        string.Format(Common.Messages.MockFileUpdated, mockFileName),
                                        ""
                                     );
            return mockFileName;
        }
    }
}
