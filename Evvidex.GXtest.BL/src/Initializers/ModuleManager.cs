using System;
using System.Collections.Generic;
using Artech.Architecture.BL.Framework.Services;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;
using Artech.Common.Exceptions;
using Artech.Genexus.Common.Entities;
using System.Threading.Tasks;
using GeneXus.Packages.ModuleManager;
using Evvidex.GXtest.Common.Utils;

namespace Evvidex.GXtest.BL.Initializers
{
    public static class ModuleManager
    {
        /// <summary>
        /// Checks if the available GXtest module is newer than the version of the module that is currently installed or whether the module main files are present.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="gxtestModule"></param>
        /// <returns></returns>
        public static bool NewGXtestModuleVersionIsAvailable(KBModel model, out ModulePackage gxtestModule)
        {
            gxtestModule = null;
            if (!Checker.IsGeneratorSupportedInModule(model))
            {
                return false;
            }

            string strGXtest_InstalledVersion = GetInstalledGXtestModuleVersion(model);
            if (string.IsNullOrEmpty(strGXtest_InstalledVersion))
            {
                // No GXtest module installed.
                gxtestModule = GetGXtestModule(ConfigSettings.GXtestModuleVersion);
                return true;
            }
            else if (strGXtest_InstalledVersion.Equals(ConfigSettings.GXtestModuleVersion))
            {
                // The same GXtest module version is already installed.
                return false;
            }

            // The installed GXtest module version is different from the one from the extension. 
            // Then let's search for the GXtest module with the version from the extension.
            gxtestModule = GetGXtestModule(ConfigSettings.GXtestModuleVersion);
            if (gxtestModule == null)
            {
                return false; // The GXtest module with the version from the extension was not found in any repository.
            }

            if (VersionHelper.IsValidVersion(ConfigSettings.GXtestModuleVersion)) 
            {
                // If the GXtest module with the version required was found, let's update to it.
                return true;
            }

            // The "latest" version was requested, let's search for the "latest" GXtest module and verify if it's newer than the installed one.
            Version installedGXtestModuleVersion = new Version(strGXtest_InstalledVersion);
            Version GXtestModuleVersion_InRepository = string.IsNullOrEmpty(gxtestModule.Version) ? new Version() : new Version(gxtestModule.Version);
            return (GXtestModuleVersion_InRepository > installedGXtestModuleVersion);
        }

        /// <summary>
        /// Installs the provided Module Package.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="package"></param>
        /// <param name="inBackground"></param>
        public static void InstallModule(KBModel model, ModulePackage package, bool inBackground)
        {
            if (inBackground)
            {
                Task.Factory.StartNew(() => InstallModule(model, package));
            }
            else
            {
                InstallModule(model, package);
            }
        }

        private static void InstallModule(KBModel model, ModulePackage package)
        {
            if (package != null)
            {
                ConsoleLog.AddInfoMessage(Messages.InstallingGXtestModule);
                BLServices.ModuleManager.Install(model, package);
                ConsoleLog.AddInfoMessage(Messages.GXtestModuleInstalled);
            }
        }

        internal static string GetInstalledGXtestModuleVersion(KBModel designModel)
        {
            string strGXtest_InstalledVersion = string.Empty;
            try
            {
                ModulePackage gxtestModule = GetGXtestModule("any");
                if (gxtestModule != null)
                {
                    strGXtest_InstalledVersion = BLServices.ModuleManager.GetInstalledVersion(designModel, gxtestModule);
                }

            }
            catch (Exception e)
            {
                ExceptionManager.LogException(e);
            }

            return strGXtest_InstalledVersion;
        }
        /// <summary>
        /// Retrieves the installed GXtest module with the specified version.
        /// </summary>
        /// <param name="requestedVersionStr">A version can be specified with a specific value like "2.32.148376" or with one of this 2 conventions:<br></br>
        ///     "any": to retrieve any package that corresponds to GXtest, no matter the version.<br></br>
        ///     "latest": To retrieve the most recent version available.
        /// </param>
        /// <returns>The GXtest InstalledModule, if it is already installed.</returns>
        private static ModulePackage GetGXtestModule(string requestedVersionStr = "latest")
        {
            // Check input
            try
            {
                if (requestedVersionStr != "any" && requestedVersionStr != "latest")
                {
                    // This is to validate the value provide to the method is not empty or misformated. 
                    Version requestedVersion = new Version(requestedVersionStr);
                }
            }
            catch
            {
                ConsoleLog.AddErrorMessage(string.Format(Common.UntranslatedMsgs.InvalidGXtestModuleVersion, requestedVersionStr));
                requestedVersionStr = "latest"; // Continue retrieving the latest GXtest module, if an invalid version was provided.
            }

            // Retrieve GXtest module
            List<IModuleManagerServer> moduleServers = new List<IModuleManagerServer>(BLServices.ModuleManager.ListServers());
            moduleServers = moduleServers.FindAll(s => s is LocalFileSystemModuleManagerServer); // Only search installed modules locally.

            if (moduleServers == null || moduleServers.Count == 0)
            {
                ConsoleLog.AddErrorMessage(Common.UntranslatedMsgs.NoModuleServersFound);
                return null;
            }

            // Start searching through the collection of GXtest installed servers.
            ModulePackage latestGXtestPackage = null;
            string latestGXtestPackageVersionStr = string.Empty;
            foreach (IModuleManagerServer server in moduleServers)
            {
                List<ModulePackage> foundPackages = new List<ModulePackage>(server.List());
                List<ModulePackage> GXtestPackages = foundPackages.FindAll(m => m.ID == ConfigSettings.GXtestModuleId);

                // Iterate through a server modules version of GXtest installed to search for the specific version expected.
                foreach (ModulePackage package in GXtestPackages)
                {
                    if (requestedVersionStr == "any")
                    {
                        return package;
                    }
                    else if (requestedVersionStr.ToLower().Equals("latest"))
                    {
                        if (string.IsNullOrEmpty(latestGXtestPackageVersionStr) || new Version(package.Version) > new Version(latestGXtestPackageVersionStr))
                        {
                            // Store the newest GXtest package found in any module server involved.
                            latestGXtestPackage = package;
                            latestGXtestPackageVersionStr = package.Version;
                        }
                    }
                    else if (requestedVersionStr.Equals(package.Version))
                    {
                        return package;
                    }
                }
            }
            if (latestGXtestPackage == null)
            {
                ConsoleLog.AddWarningMessage(Messages.GXtestModuleNotFound + ((requestedVersionStr != "any" && requestedVersionStr != "latest") ? " (version " + requestedVersionStr + ")" : string.Empty));
            }
            return latestGXtestPackage;
        }
    }
}
