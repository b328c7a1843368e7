/*
 * Switches a generated web application between recording and playing back database mock data.
 * Before a run, SetUpRecordingMode or SetUpPlayMode finds the model's web folder, creates or
 * removes the recording flag file there, and copies the generator's cache config file in through
 * EnableCache; CopyMockFiles places the mock library next to the application. After a run,
 * DisableCache deletes the config file, and ProcessMockResults reads how many statements were
 * recorded and hands the recorded file to MockHelper to store in the KB.
 */
using System;
using System.IO;

using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Utils;

using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common.Exceptions;
using Artech.Common.Helpers.IO;
using Artech.Genexus.Common.Entities;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.Common;
using static Evvidex.GXtest.BL.Package.Properties.Mocking;

namespace Evvidex.GXtest.BL.Mock
{
	public static class Mocking
	{
        /// <summary>
        /// Folder holding the mock libraries, with a dotnet and a netcore subfolder for the DLL and
        /// the JAR at its root.
        /// </summary>
        internal static string MockFolderPath = Path.Combine(PathHelper.StartupPath, "Mock");
        /// <summary>
        /// ConfigFileName is a constant, so it is already available when this static path is built.
        /// </summary>
        internal static string JavaMockConfigFilePath = Path.Combine(PathHelper.PackagesPath, "GXtestFiles", "Cache", "java", ConfigFileName);

        const string ConfigFileName = "CloudServices.dev.config";
        const string NetFileName = "Evvidex.GXtest.Mock.dll";
        const string JavaFileName = "Evvidex.GXtest.Mock.jar";

        /// <summary>
        /// On success webDir and devConfigFilePath are set for the caller to pass on later; on an
        /// unsupported generator or any exception both come back empty and the method returns
        /// false.
        /// </summary>
        public static bool SetUpRecordingMode(KBModel model, ref string webDir, ref string devConfigFilePath)
        {
            try
            {
                var env = model.Environment;
                var targetPath = env.TargetModel.TargetPath;
                // The web folder is the KB location, then the target model path, then "web".
                webDir = Path.Combine(model.KB.Location, targetPath, "web");
                // create mock record indicator file
                File.Create(Path.Combine(webDir, Constants.MockRecFlagFileName)).Close();

                var generatorType = KBManager.GetGeneratorType(model);
                // The .NET and Java branches do the same steps; EnableCache picks the config
                // source by generator.
                if (KBManager.IsDotNetGenerator(generatorType) || (KBManager.IsNetCoreGenerator(generatorType)))
                {                    
                    devConfigFilePath = Path.Combine(webDir, ConfigFileName);
                    EnableCache(devConfigFilePath, generatorType);
                    return true;
                }
                else if (KBManager.IsJavaGenerator(generatorType))
                { 
                    devConfigFilePath = Path.Combine(webDir, ConfigFileName);
                    EnableCache(devConfigFilePath, generatorType);
                    return true;
                }
                else
                {
                    // Unsupported generators are reported as an error; exceptions in the catch
                    // below are only logged as warnings.
                    webDir = string.Empty;
                    devConfigFilePath = string.Empty;
                    ConsoleLog.AddErrorMessage(string.Format(Messages.GeneratorTypeNotSupportedForDataMocking, generatorType.ToString()), true, true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                webDir = string.Empty;
                devConfigFilePath = string.Empty;
                ConsoleLog.AddWarningMessage(UntranslatedMsgs.ErrorConfiguringRecordingMode + " " + ex.Message, "");
                ExceptionManager.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Mirrors recording setup but removes the flag file instead of creating it, and returns
        /// false without logging for an unsupported generator.
        /// </summary>
        internal static bool SetUpPlayMode(string kbLocation, string targetModelPath, GeneratorType generatorType, out string devConfigFilePath)
        {
            try
            {
                var webDir = Path.Combine(kbLocation, targetModelPath, "web");
                // Deleting the flag left by an earlier recording run takes the application out of
                // recording mode.
                if (File.Exists(Path.Combine(webDir, Constants.MockRecFlagFileName)))
                    File.Delete(Path.Combine(webDir, Constants.MockRecFlagFileName));

                if (KBManager.IsDotNetGenerator(generatorType) || KBManager.IsNetCoreGenerator(generatorType))
                {
                    devConfigFilePath = Path.Combine(webDir, ConfigFileName);
                    EnableCache(devConfigFilePath, generatorType);
                }
                else if (KBManager.IsJavaGenerator(generatorType))
                {
                    devConfigFilePath = Path.Combine(webDir, ConfigFileName);
                    EnableCache(devConfigFilePath, generatorType);
                }
                else
                {
                    webDir = string.Empty;
                    devConfigFilePath = string.Empty;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                devConfigFilePath = string.Empty;
                ConsoleLog.AddWarningMessage(UntranslatedMsgs.ErrorConfiguringPlayMode + ex.Message, "");
                ExceptionManager.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// For the .NET generators the DLL goes into web/bin, which must already exist because only
        /// the Java branch creates its target folder; the JAR goes into the web folder itself.
        /// Existing files are overwritten, and other generators copy nothing.
        /// </summary>
        public static void CopyMockFiles(string webDir, GeneratorType generatorType)
        {
            if (KBManager.IsDotNetGenerator(generatorType))
            {
                File.Copy(Path.Combine(MockFolderPath, "dotnet", NetFileName), Path.Combine(webDir, "bin", NetFileName), true);
            }
            else if (KBManager.IsNetCoreGenerator(generatorType))
            {
                File.Copy(Path.Combine(MockFolderPath, "netcore", NetFileName), Path.Combine(webDir, "bin", NetFileName), true);
            }
            else if (KBManager.IsJavaGenerator(generatorType))
            {
                Directory.CreateDirectory(webDir);
                File.Copy(Path.Combine(MockFolderPath, JavaFileName), Path.Combine(webDir, JavaFileName), true);
            }
        }

        /// <summary>
        /// .NET Framework and .NET Core share one config source under the packages cache "net"
        /// folder, while Java uses JavaMockConfigFilePath; the destination is overwritten.
        /// </summary>
        private static void EnableCache(string devConfigFilePath, GeneratorType generatorType) 
        {
            if (KBManager.IsDotNetGenerator(generatorType) || KBManager.IsNetCoreGenerator(generatorType))
            {
                File.Copy(Path.Combine(PathHelper.PackagesPath, "GXtestFiles", "Cache", "net", ConfigFileName), devConfigFilePath, true);
            }
            else if (KBManager.IsJavaGenerator(generatorType))
            {
                File.Copy(JavaMockConfigFilePath, devConfigFilePath, true);
            }
        }

        /// <summary>
        /// A missing file is ignored, so calling this twice or after a failed setup does no harm.
        /// </summary>
        public static void DisableCache(string devConfigFilePath)
        {
            if (File.Exists(devConfigFilePath))
            {
                File.Delete(devConfigFilePath);
            }
        }

        public static bool IsMockingAvailable(GeneratorType generatorType)
        {
            return KBManager.IsASupportedGenerator(generatorType);
        }

        /// <summary>
        /// Returns the stored mock file's qualified name, or null when nothing was recorded, and
        /// sets mockDataFilePath only when something was recorded.
        /// </summary>
        public static string ProcessMockResults(KBModel model, string testName, string webDir, out string mockDataFilePath)
        {
            mockDataFilePath = null;
            int numSent = 0;
            // evaluate generated sql commands count
            var countFilePath = Path.Combine(webDir, Constants.MockCountFileName);
            if (File.Exists(countFilePath))
            {
                // Unparsable text leaves numSent at 0, so for example a count file holding "12"
                // gives 12 but an empty file counts as no activity; the count file is deleted
                // either way.
                int.TryParse(File.ReadAllText(countFilePath), out numSent);
                File.Delete(countFilePath);
            }

            if (numSent > 0)
            {
                CommonServices.Output.AddLine(string.Format(Messages.XSentencesRecorded, numSent));
                mockDataFilePath = Path.Combine(webDir, StringUtils.GetMockFileName(testName));
                // A positive count with no data file throws FileNotFoundException instead of
                // saving an empty mock.
                if (!File.Exists(mockDataFilePath))
                {
                    throw new FileNotFoundException(mockDataFilePath);
                }

                return MockHelper.SaveMockFile(model, testName, mockDataFilePath);
            }
            else
            {
                CommonServices.Output.AddWarningLine(Messages.NoDBActivity);
                return null;
            }
        }

	}
}
