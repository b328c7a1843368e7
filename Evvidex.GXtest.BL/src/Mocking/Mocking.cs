/*
 * Prepares a generated web application for data mocking. For a .NET generator it copies a cache
 * library from the "Mock" folder under the startup path into web/bin, and for a Java generator it
 * copies one into web/drivers. In both cases it overwrites CloudServices.dev.config in the web
 * directory with a template taken from the packages path. Recording mode also creates an empty
 * marker file in the web directory, and play mode deletes that marker. The config path that the
 * setup methods return through their out parameter is the path DisableCache expects when the cache
 * is switched off again.
 */
using Artech.Architecture.Common.Objects;
using Artech.Common.Helpers.IO;
using Artech.Udm.Framework;
using Artech.Udm.Framework.References;
using System;
using System.IO;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Misc;
using Artech.Common.Exceptions;
using Artech.Genexus.Common.Entities;
using Artech.Genexus.Common;
using Constants = Evvidex.GXtest.Common.Misc.Constants;
namespace Evvidex.GXtest.BL.Mocking
{
    public static class Mocking
    {
        private const string DotnetFileName = "Evvidex.GXtest.TestCache.dll";
        /// <summary>
        /// One name serves for both the template file under the packages path and the file written
        /// into the web directory, so EnableCache writes it and DisableCache removes it under the
        /// same name.
        /// </summary>
        private const string ConfigFileName = "CloudServices.dev.config";
        private const string JavaFileName = "Evvidex.GXtest.TestCache.jar";
        private const string MockingFolderName = "Mock";

        /// <summary>
        /// Returns true only when the target generator is .NET or Java. For any other generator it
        /// logs an error, sets both out values to empty strings and returns false. Any exception
        /// thrown during setup is logged as a warning and recorded, and the method returns false
        /// with empty out values.
        /// </summary>
        public static bool SetUpRecordingMode(KBModel model, out string webDir, out string devConfigFilePath)
        {
            try
            {
                var currentLocation = Path.Combine(PathHelper.StartupPath, MockingFolderName);
                // The web directory is built as KB location + this target path + "web".
                var targetPath = ((Model)model.Environment.TargetModel).TargetPath;
                var generatorType = model.Environment.TargetModel.GetAs<GxModel>().Generator.GeneratorType;

                if (KBManager.IsNetGenerator(generatorType))
                {
                    webDir = Path.Combine(model.KB.Location, targetPath, "web");
                    var binDir = Path.Combine(webDir, "bin");
                    // File.Create creates the marker, or truncates it if it already exists, and
                    // Close releases the handle so the file is not left open. This is the same
                    // marker constant that the Java branch reaches through the Constants alias.
                    File.Create(Path.Combine(webDir, Evvidex.GXtest.Common.Misc.Constants.MockingSetFileName)).Close();
                    // Overwrite is true, so repeating the setup replaces an earlier copy. If the
                    // bin directory does not exist, File.Copy throws, and the catch below turns
                    // that into a false result.
                    File.Copy(Path.Combine(currentLocation, DotnetFileName), Path.Combine(binDir, DotnetFileName), true);
                    devConfigFilePath = Path.Combine(webDir, ConfigFileName);
                    EnableCache(devConfigFilePath, generatorType);
                    return true;
                }

                // Mirrors the .NET branch, except that the library is a jar copied into
                // web/drivers instead of web/bin.
                if (KBManager.IsJavaGenerator(generatorType))
                {
                    webDir = Path.Combine(model.KB.Location, targetPath, "web");
                    File.Create(Path.Combine(webDir, Constants.MockingSetFileName)).Close();
                    var driversDir = Path.Combine(webDir, "drivers");
                    File.Copy(Path.Combine(currentLocation, JavaFileName), Path.Combine(driversDir, JavaFileName), true);
                    devConfigFilePath = Path.Combine(webDir, ConfigFileName);
                    EnableCache(devConfigFilePath, generatorType);
                    return true;
                }

                webDir = string.Empty;
                devConfigFilePath = string.Empty;
                ConsoleLog.AddErrorMessage(String.Format(Messages.GeneratorTypeNotSupportedForDataMocking,
                    generatorType.ToString()), false);
                return false;
            }
            catch (Exception e)
            {
                webDir = string.Empty;
                devConfigFilePath = string.Empty;
                ConsoleLog.AddWarningMessage(UntranslatedMsgs.ErrorConfiguringRecordingMode + e.Message, "");
                ExceptionManager.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Does the same work as SetUpRecordingMode from explicit KB location and target path
        /// values, but removes the recording marker instead of creating it. An unsupported
        /// generator returns false with an empty config path and logs nothing. An exception is
        /// logged as a warning and returns false.
        /// </summary>
        internal static bool SetUpPlayMode(string KBLocation, string targetModelPath, GeneratorType generatorType,
            out string devConfigFilePath)
        {
            try
            {
                var webDir = string.Empty;
                var currentLocation = Path.Combine(PathHelper.StartupPath, MockingFolderName);
                if (KBManager.IsNetGenerator(generatorType))
                {
                    webDir = Path.Combine(KBLocation, targetModelPath, "web");
                    var binDir = Path.Combine(webDir, "bin");
                    // The marker left by SetUpRecordingMode is deleted, so after play-mode setup
                    // the web directory no longer carries it.
                    if (File.Exists(Path.Combine(webDir, Constants.MockingSetFileName)))
                    {
                        File.Delete(Path.Combine(webDir, Constants.MockingSetFileName));
                    }

                    File.Copy(Path.Combine(currentLocation, DotnetFileName), Path.Combine(binDir, DotnetFileName), true);
                    devConfigFilePath = Path.Combine(webDir, ConfigFileName);
                    EnableCache(devConfigFilePath, generatorType);
                }
                else if (KBManager.IsJavaGenerator(generatorType))
                {
                    webDir = Path.Combine(KBLocation, targetModelPath, "web");
                    if (File.Exists(Path.Combine(webDir, Constants.MockingSetFileName)))
                    {
                        File.Delete(Path.Combine(webDir, Constants.MockingSetFileName));
                    }

                    var driversDir = Path.Combine(webDir, "drivers");
                    // Overwrite is true here as well, so an existing jar from recording mode is
                    // replaced.
                    File.Copy(Path.Combine(currentLocation, JavaFileName), Path.Combine(driversDir, JavaFileName),
                        true);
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
            catch (Exception e)
            {
                devConfigFilePath = string.Empty;
                ConsoleLog.AddWarningMessage(UntranslatedMsgs.ErrorConfiguringPlayMode + e.Message, "");
                ExceptionManager.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Selects the "net" or "java" template subfolder under PackagesPath\GXtestFiles\Cache and
        /// overwrites the web directory's config with it. Any other generator type leaves the file
        /// system untouched.
        /// </summary>
        private static void EnableCache(string devConfigFilePath, GeneratorType generatorType)
        {
            if (KBManager.IsNetGenerator(generatorType))
            {
                File.Copy(
                    Path.Combine(PathHelper.PackagesPath, "GXtestFiles\\Cache\\net", ConfigFileName),
                    devConfigFilePath,
                    true);
            }
            else if (KBManager.IsJavaGenerator(generatorType))
            {
                File.Copy(
                    Path.Combine(PathHelper.PackagesPath, "GXtestFiles\\Cache\\java", ConfigFileName),
                    devConfigFilePath,
                    true);
            }
        }

        /// <summary>
        /// Only the config file is removed; the copied library and any marker file stay in place. A
        /// missing file is a no-op.
        /// </summary>
        public static void DisableCache(string devConfigFilePath)
        {
            if (File.Exists(devConfigFilePath))
            {
                File.Delete(devConfigFilePath);
            }
        }

        /// <summary>
        /// Uses the same generator test as the setup methods, so a true result means both setup
        /// methods will take a supported branch.
        /// </summary>
        public static bool IsMockingAvailable(GeneratorType generatorType)
        {
            return KBManager.IsNetGenerator(generatorType) || KBManager.IsJavaGenerator(generatorType);
        }
    }
}
