/*
 * Prepares a model for GXtest when its generator is supported. It first installs a newer GXtest
 * module and waits for the install to finish. If the model has smart device tests and a newer UI
 * test file is packaged, it imports that file and records its version in a model property. Any
 * exception stops the work, gets logged, and makes Initialize return false. IsNewVersionAvailable
 * handles its own errors and returns false.
 */
using System;
using System.IO;
using Artech.Architecture.Common.Collections;
using Artech.Architecture.Common.Objects;
using Artech.Common.Exceptions;
using Artech.Common.Helpers.IO;
using Artech.Common.Properties;
using Artech.Udm.Framework;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.BL.License;

namespace Evvidex.GXtest.BL.Initializers
{
    public static class ExtensionInitialization
    {
        public static bool Initialize(KBModel model){
            if (!Checker.IsGeneratorSupportedInModule(model))
            {
                return false;
            }

            bool result = true;
            try {
                if (ModuleManager.NewGXtestModuleVersionIsAvailable(model, out Artech.Architecture.Common.Services.ModulePackage gxtestModule))
                {
                    // Passing false runs the install on the calling thread, so it completes before
                    // the smart device check.
                    ModuleManager.InstallModule(model, gxtestModule, false);
                }

                // Short-circuit order means the version check runs only when smart device tests
                // exist, so a missing package file is reported only in that case.
                if (TestObjectsHelper.ThereAreSDTests(model) && IsNewVersionAvailable(model, out string newSdFileVer))
                {              
                    //only for Smart Device
                    KBManager.Importfile(model, Path.Combine(PathHelper.PackagesPath, ConfigSettings.UITestSD));
                    // Storing the imported version gives the next run a value to compare against,
                    // and Save persists it.
                    model.SetPropertyValue(Properties.Mobile.UITestSDVersionPropertyName, newSdFileVer);
                    model.Save();
                }
            }
            catch (Exception e){
                result = false;
                ConsoleLog.AddErrorMessage(UntranslatedMsgs.ErrorInitializingTestsObj + System.Environment.NewLine + e.Message);
                ExceptionManager.LogException(e);
            }
            return result;
        }

        public static bool IsNewVersionAvailable(KBModel model, out string newVersion)
        {
            newVersion = string.Empty;
            try
            {
                if (File.Exists(Path.Combine(PathHelper.PackagesPath, ConfigSettings.UITestSD)))
                {
                    string installedFileVer = model.GetPropertyValueString(Properties.Mobile.UITestSDVersionPropertyName);
                    // newVersion is set before the comparison, so it carries the packaged version
                    // even on the false branches.
                    newVersion = ConfigSettings.UITestSDVersion;
                    // A model with no recorded version counts as needing the import.
                    if (string.IsNullOrEmpty(installedFileVer))
                    {
                        return true;
                    }
                    switch (VersionHelper.Compare(installedFileVer, newVersion))
                    {
                        case VersionCompareResult.NewVersionAvailable: return true;
                        case VersionCompareResult.InstalledVersionIsTheNewest:
                            ConsoleLog.AddWarningMessage(Messages.NewerKBtestingVersionthanGenexusVersion);
                            return false;
                        default: return false;
                    }
                }
                // The throw lands in this method's own catch, so a missing package file is logged
                // and returns false.
                throw (new Exception(UntranslatedMsgs.FilesMissingFromPackageFolder));
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.Message);
                ExceptionManager.LogException(e);
                return false;
            }
        }
    }
}
