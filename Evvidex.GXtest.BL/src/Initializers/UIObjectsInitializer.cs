/*
 * Copies the GXtest UI test support files into the web folder of a generated target.
 * InitializeUIObjectsFiles picks the subfolders from the generator type. It first deletes stale
 * assemblies and the version file from the shared UIObjects package folder. It then copies from
 * that folder and from the folder for the generator, and only overwrites files that differ. A
 * supported generator and an unsupported one both return true; false means an exception occurred.
 */
using System;
using System.IO;
using Artech.Genexus.Common.Entities;
using Artech.Architecture.Common.Objects;
using Artech.Common.Exceptions;
using Artech.Common.Helpers.IO;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Utils;
using System.Collections.Generic;

namespace Evvidex.GXtest.BL.Initializers
{
    public class UIObjectsInitializer
    {
        /// <summary>
        /// This is computed once from PathHelper.PackagesPath, when the type is first used.
        /// </summary>
        private readonly static string UIObjectsFolder = Path.Combine(PathHelper.PackagesPath, "GXtestFiles", "UIObjects");


        public static bool InitializeUIObjectsFiles(KBModel kbModel, KBModel targetModel)
        {
            try
            {
                GeneratorType generatorType = KBManager.GetGeneratorType(kbModel);

                // For example, a KB at KBDir with target path Target1 gives KBDir/Target1/web, and
                // .NET then adds bin to make KBDir/Target1/web/bin.
                string targetFolder = Path.Combine(kbModel.KB.Location, targetModel.TargetPath, "web");
               
                if (KBManager.IsASupportedGenerator(generatorType))
                {
                    // Copy UI objects
                    string addOnFilesPath = string.Empty;
                    // Java leaves addOnFilesPath empty, so its files go straight into web. If a
                    // supported generator matches none of the three checks, both values stay empty
                    // and the generator-specific copy is skipped.
                    string GXtestFilesPath = string.Empty;
                    if (KBManager.IsDotNetGenerator(generatorType))
                    {
                        addOnFilesPath = "bin";
                        GXtestFilesPath = "dotnet";
                    }
                    else if (KBManager.IsNetCoreGenerator(generatorType))
                    {
                        addOnFilesPath = "bin";
                        GXtestFilesPath = "netcore";
                    }
                    else if (KBManager.IsJavaGenerator(generatorType))
                    {
                        addOnFilesPath = string.Empty;
                        GXtestFilesPath = "java";
                    }

                    // This cleans the package source folder, not the target, before copying. A
                    // failure here is only logged and the copy still runs.
                    RemoveOldGXtestFilesFromPackagesFolder(UIObjectsFolder);

                    // UIObjectsFolder files
                    string generatorJSFilesFolder = Path.Combine(targetFolder, addOnFilesPath);
                    CopyUIObjectsFiles(UIObjectsFolder, generatorJSFilesFolder, generatorType);

                    // GeneratorFilesFolder files
                    if (!string.IsNullOrEmpty(GXtestFilesPath))
                    {
                        CopyUIObjectsFiles(Path.Combine(PathHelper.PackagesPath, "GXtestFiles", GXtestFilesPath), generatorJSFilesFolder, generatorType);
                    }
                }
                else
                {
                    ConsoleLog.AddErrorMessage(Messages.GeneratorTypeNotSupported);
                }

                return true;
            }
            catch (Exception e)
            {
                ConsoleLog.AddWarningMessage(UntranslatedMsgs.ErrorInitializingUIObjFiles + ": " + e.Message);
                ExceptionManager.LogException(e);
                return false;
            }
        }
        
        private static void RemoveOldGXtestFilesFromPackagesFolder(string dir)
        {
            try
            {
                DirectoryInfo GXtestFilesDirectory = new DirectoryInfo(dir);

                // GetFiles throws if the folder is missing, and the catch below turns that into an
                // error message.
                foreach (FileInfo file in GXtestFilesDirectory.GetFiles("*.jar")){
                    file.Delete();
                }

                string uiEOfile = Path.Combine(dir, "UITest_EO.dll");
                if (File.Exists(uiEOfile))
                {
                    File.Delete(uiEOfile);
                }

                foreach (FileInfo file in GXtestFilesDirectory.GetFiles("Evvidex.GXtest.Webdriver*.dll"))
                {
                    file.Delete();
                }

                string uiAddOnMainVersionFile = Path.Combine(dir, "UI_Version.txt");
                if (File.Exists(uiAddOnMainVersionFile))
                {
                    File.Delete(uiAddOnMainVersionFile);
                }
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(Messages.ErrorDeletingOldFiles + e.Message);
            }

        }

        /// <summary>
        /// Both calls in InitializeUIObjectsFiles leave minimal false, so they take the full copy
        /// branch.
        /// </summary>
        private static void CopyUIObjectsFiles(string sourceDir, string targetDir, GeneratorType generatorType, bool minimal = false)
        {
            if (!Directory.Exists(targetDir))
            {
                // The target is created first because the web or bin folder may not exist before
                // the first generation.
                Directory.CreateDirectory(targetDir);
            }
            DirectoryInfo sourceDirInfo = new DirectoryInfo(sourceDir);

            if (minimal)
            {
                if (KBManager.IsDotNetGenerator(generatorType) || KBManager.IsNetCoreGenerator(generatorType))
                {
                    CopyFiles(sourceDir, targetDir, "Evvidex*Webdriver*.dll", "Evvidex*ObjectMock*.dll");
                }
                else if (KBManager.IsJavaGenerator(generatorType))
                {
                    CopyFiles(sourceDir, targetDir, "Evvidex*Webdriver*.jar", "Evvidex*ObjectMock*.jar");
                }

            }
            else
            {
                // Full mode always copies *.js files, then adds *.dll for .NET and .NET Core or
                // *.jar for Java. Each pattern is paired with the same targetDir.
                List<KeyValuePair<string, string>> filesToCopyList = new List<KeyValuePair<string, string>>() {
                    new KeyValuePair<string, string>("*.js", targetDir) };

                if (KBManager.IsDotNetGenerator(generatorType) || KBManager.IsNetCoreGenerator(generatorType))
                {
                    filesToCopyList.Add(new KeyValuePair<string, string>("*.dll", targetDir));
                }
                else if (KBManager.IsJavaGenerator(generatorType))
                {
                    filesToCopyList.Add(new KeyValuePair<string, string>("*.jar", targetDir));
                }


                foreach (var pair in filesToCopyList)
                {
                    DirectoryInfo targetDirInfo = new DirectoryInfo(pair.Value);
                    var fileInfos = sourceDirInfo.GetFiles(pair.Key);
                    foreach (FileInfo fileInfo in fileInfos)
                    {
                        // targetDirInfo.FullName is absolute, so Path.Combine at the next step
                        // returns this path unchanged. The logged "relative" path is therefore the
                        // full target path.
                        string fileRelativePath = Path.Combine(targetDirInfo.FullName, fileInfo.Name);
                        string fileTargetFullPath = Path.Combine(targetDir, fileRelativePath);
                        // A message is logged only when CopyIfNotEqual returns true.
                        if (FileReaderUtils.CopyIfNotEqual(fileInfo.FullName, fileTargetFullPath))
                        {
                            ConsoleLog.AddInfoMessage(string.Format(Messages.FileXUpdated, fileRelativePath));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies every match of each pattern into targetDir, which the caller must already have
        /// created, and logs nothing per file.
        /// </summary>
        private static void CopyFiles(string sourceDir, string targetDir, params string[] searchPatterns)
        {
            DirectoryInfo sourceDirInfo = new DirectoryInfo(sourceDir);

            foreach (string searchPattern in searchPatterns)
            {
                var fileInfos = sourceDirInfo.GetFiles(searchPattern);
                foreach (FileInfo fileInfo in fileInfos)
                {
                    FileReaderUtils.CopyIfNotEqual(fileInfo.FullName, Path.Combine(targetDir, fileInfo.Name));
                }
            }
        }
    }
}
