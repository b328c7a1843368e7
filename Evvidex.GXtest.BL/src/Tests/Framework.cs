/*
 * Keeps the test runner and tests-references procedures of a knowledge base model in step with the
 * packaged test framework. It checks whether the packaged framework version is newer than the one
 * recorded in the model, and deletes outdated runner objects when it is. It rebuilds the
 * references procedure source from a template file followed by one call line per test, and removes
 * single call lines. Most public methods catch exceptions, log them, and return false or nothing
 * instead of rethrowing. When IsNewVersionAvailable returns true, the old objects have already
 * been deleted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Artech.Common.Helpers.IO;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Misc;
using Evvidex.GXtest.Common.Utils;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Events;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;
using Artech.Common.Properties;
using Artech.Udm.Framework;
using Artech.Architecture.BL.Framework;
using Evvidex.GXtest.BL.Utils;


namespace Evvidex.GXtest.BL.Tests
{
    public static class Framework
    {
        /// <summary>
        /// Template file read from the packages source-code directory; its content always forms the
        /// fixed head of the references procedure source.
        /// </summary>
        private const string _testRefsGxcode = "TestsReferences.gxcode";
        /// <summary>
        /// Suffix for web test calls so that they receive the driver variable;
        /// RemoveTestCallFromTestRefsSourceCode matches this same text when it removes a web test
        /// line.
        /// </summary>
        private const string _webDriver = "(&Driver)";
        /// <summary>
        /// Returns true when the model should receive the packaged framework, meaning no version is
        /// recorded or the recorded one is older. Both out values stay empty when the package file
        /// is missing. Example: installed "2.5" and packaged "3.1" compare as -1, so the runner and
        /// references are deleted, along with the legacy "Runner" because major 2 &lt; 3, and the
        /// method returns true.
        /// </summary>
        public static bool IsNewVersionAvailable(KBModel model, out string installedVersion, out string newVersion)
        {
            installedVersion = "";
            newVersion = "";
            try
            {
                var file = Path.Combine(PathHelper.PackagesPath, ConfigSettings.FrameworkFile);
                // A missing package file throws into the catch below, which logs the error and
                // returns false, so the caller sees no update.
                if (File.Exists(file))
                {
                    installedVersion = model.GetPropertyValueString(Constants.VersionPropName);
                    newVersion = ConfigSettings.FrameworkVersion;
                    // A model with no recorded version is handled like a pre-3 install, so the
                    // legacy "Runner" procedure is deleted as well.
                    if (string.IsNullOrEmpty(installedVersion))
                    {
                        DeleteRunnerAndTestsRefs(model, true);
                        return true;
                    }
                    switch (VersionHelper.Compare(installedVersion, newVersion))
                    {
                        case -1:
                            // If Version cannot parse the recorded string, it throws before any
                            // delete runs, and the catch returns false.
                            DeleteRunnerAndTestsRefs(model, new Version(installedVersion).Major < 3);//Deletes the runner and TestsReferences in KB
                            return true;
                        case 0:
                            return false; // The installed version is the same as the current one, there is no new version
                        case 1:
                            ConsoleLog.AddWarningMessage(Messages.NewerKBtestingVersionthanGenexusVersion);
                            return false;//no update needed, the installed version is newer
                        default:
                            return false;
                    }
                }
                else
                {
                    throw new Exception(UntranslatedMsgs.FilesMissingFromPackageFolder);
                }
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(Messages.UpdatingTestsObjectsError + ex.Message);
                // Logs the exception besides the console message; the method then reports no
                // update rather than failing the caller.
                Artech.Common.Exceptions.ExceptionManager.LogException(ex);
                return false;
            }
        }
        /// <summary>
        /// Removes a test's call line, trying the plain "()" form first and then the driver form;
        /// only one form is removed per call. A line matches only when a newline sits on both
        /// sides, so a call on the first line of the source, or a last line without a trailing
        /// newline, is left in place. A missing procedure is a no-op.
        /// </summary>
        public static void RemoveTestCallFromTestRefsSourceCode(KBModel designModel, string testName)
        {
            var testRefsProcedure = ProcedureHandler.GetProcedureObject(designModel,ConfigSettings.TestsReferencesName);
            if (testRefsProcedure != null && testRefsProcedure.ProcedurePart.Source.Contains("\n" + testName + "()\n"))
            {
                // Replacing the whole line with one newline keeps the lines around it separated;
                // every exact match of the pattern is replaced.
                testRefsProcedure.ProcedurePart.Source = testRefsProcedure.ProcedurePart.Source.Replace("\n" + testName + "()\n", "\n");
                testRefsProcedure.Save();
            }
            else if (testRefsProcedure != null && testRefsProcedure.ProcedurePart.Source.Contains("\n" + testName + "(&Driver)\n"))
            {
                testRefsProcedure.ProcedurePart.Source = testRefsProcedure.ProcedurePart.Source.Replace("\n" + testName + "(&Driver)\n", "\n");
                testRefsProcedure.Save();
            }

        }

        /// <summary>
        /// Builds the call list one line each: unit tests, then setup and teardown objects, both
        /// with "()", then web tests with the driver argument. Null or empty lists add nothing, so
        /// with all of them empty the procedure is reset to just the template.
        /// </summary>
        internal static void UpdateTestsReferencesSourceCode(ExecutionData executionData)
        {
            StringBuilder sb = new StringBuilder();
            if (executionData.UnitTestsNames?.Count > 0)
            {
                foreach (var unitTestName in executionData.UnitTestsNames)
                {
                    sb.AppendLine(unitTestName + "()");
                }

            }
            if (executionData.TeardownAndSetupObjectsNames?.Count > 0)
            {
                foreach (var setupObjectName in executionData.TeardownAndSetupObjectsNames)
                {
                    sb.AppendLine(setupObjectName + "()");
                }

            }
            if (executionData.WebTestsNames?.Count > 0)
            {
                foreach (var webTestName in executionData.WebTestsNames)
                {
                    sb.AppendLine(webTestName + _webDriver);
                }
            }

            UpdateTestRefsSourceCode(executionData.DesignModel, sb.ToString());
        }

        /// <summary>
        /// Reads an older-format execution data file, converts it with the from-file flag set, and
        /// wraps it in a new ExecutionData for the model before rebuilding the call list.
        /// </summary>
        public static void UpdateTestsReferencesSourceCodeFromExecutionDataFile(KBModel designModel, string executionDataFileName)
        {
            var runnerExecData = OldRunnerData.LoadFromFile(executionDataFileName, designModel).ToNewRunnerExecData(designModel.KB.Location, true);
            UpdateTestsReferencesSourceCode(new ExecutionData(designModel) { RunnerExecData = runnerExecData });
        }
        /// <summary>
        /// Overwrites the entire source with the template plus the list, so earlier calls are
        /// dropped, not merged. Does nothing when the references procedure does not exist. Unlike
        /// CleanTestReferences, it saves as a new version.
        /// </summary>
        private static void UpdateTestRefsSourceCode(KBModel model, string testsListCode)
        {
            Procedure testRefsObjProcedure = ProcedureHandler.GetProcedureObject(model, ConfigSettings.TestsReferencesName);
            if (testRefsObjProcedure != null)
            {
                var contentFromFile = FileReaderUtils.GetContentFromFile(Path.Combine(PathHelper.PackagesPath, ConfigSettings.SourceCodesDirectoryPath), _testRefsGxcode);
                testRefsObjProcedure.ProcedurePart.Source = contentFromFile + testsListCode;

                using (BatchOperationManager.ScopedBatchOperation(model))
                {
                    testRefsObjProcedure.Save(new KBObjectSavePreferences() { CreateNewVersion = true });
                }
            }
        }

        /// <summary>
        /// Resets the references procedure to only the template; on failure it logs the stack trace
        /// rather than the message and does not rethrow.
        /// </summary>
        public static void CleanTestReferences(KBModel model)
        {
            try
            {
                Procedure testRefsObjProcedure = ProcedureHandler.GetProcedureObject(model, ConfigSettings.TestsReferencesName);
                if (testRefsObjProcedure != null)
                {
                    testRefsObjProcedure.ProcedurePart.Source = FileReaderUtils.GetContentFromFile(Path.Combine(PathHelper.PackagesPath, ConfigSettings.SourceCodesDirectoryPath), _testRefsGxcode);

                    using (BatchOperationManager.ScopedBatchOperation(model))
                    {
                        testRefsObjProcedure.Save(new KBObjectSavePreferences() { CreateNewVersion = false });
                    }
                }
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(Messages.CleanTestsReferencesError + ex.StackTrace);
                Artech.Common.Exceptions.ExceptionManager.LogException(ex);
            }
        }

        /// <summary>
        /// Deletes the runner and references procedures, plus the legacy "Runner" procedure when
        /// oldRunner is set, saving the model after each delete. An exception at any step skips the
        /// remaining deletes; it is logged, not rethrown.
        /// </summary>
        public static void DeleteRunnerAndTestsRefs(KBModel designModel, bool oldRunner = false)
        {
            try
            {
                if (oldRunner)
                {
                    var obj = Procedure.Get(designModel, new QualifiedName("Runner"));
                    if (obj != null)
                    {
                        obj.Delete();
                        designModel.Save();
                    }
                }
                var obj1 = Procedure.Get(designModel, new QualifiedName(ConfigSettings.TestsRunnerName));
                if (obj1 != null)
                {
                    obj1.Delete();
                    designModel.Save();
                }
                var obj2 = Procedure.Get(designModel, new QualifiedName(ConfigSettings.TestsReferencesName));
                if (obj2 != null)
                {
                    obj2.Delete();
                    designModel.Save();
                }
            }
            catch (Exception ex)
            {
                ConsoleLog.AddErrorMessage(Messages.DeleteTestsObjectsError + ex.Message);
                Artech.Common.Exceptions.ExceptionManager.LogException(ex);
            }
        }
        /// <summary>
        /// Sets the runner's IsMain property; returns true only when the runner was found and
        /// saved, false when it is absent or any step throws.
        /// </summary>
        public static bool SetRunnerMainProperty(KBModel model, bool isMain = true)
        {
            try
            {
                Procedure runnerProcedure = ProcedureHandler.GetProcedureObject(model, ConfigSettings.TestsRunnerName);
                if (runnerProcedure != null)
                {
                    runnerProcedure.SetPropertyValue("IsMain", isMain);
                    using (BatchOperationManager.ScopedBatchOperation(model))
                    {
                        runnerProcedure.Save(new KBObjectSavePreferences() { CreateNewVersion = false });
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Artech.Common.Exceptions.ExceptionManager.LogException($"Main = {isMain}", ex);
                return false;
            }
        }
        /// <summary>
        /// Moves the object under the "GXtest" folder when that folder exists and is not already
        /// its parent; a null object or a missing folder leaves everything unchanged. Exceptions
        /// from Save are not caught here.
        /// </summary>
        public static void PutObjectInGXtestFolder(KBObject kBObject, KBModel model)
        {
            if(kBObject != null)
            {
                var gxtestFolder = Folder.Get(model, new QualifiedName("GXtest"));
                if(gxtestFolder != null && kBObject.Parent != gxtestFolder)
                {
                    kBObject.Parent = gxtestFolder;
                    kBObject.Save();
                }
            }
        }
        /// <summary>
        /// Exact, case-sensitive name comparison against the two configured procedure names; a null
        /// object or name gives false.
        /// </summary>
        public static bool IsRunnerOrTestRefs(KBObject obj)
        {
            return obj != null && obj.Name != null && (obj.Name.Equals(ConfigSettings.TestsRunnerName)
                || obj.Name.Equals(ConfigSettings.TestsReferencesName));
        }
    }
}
