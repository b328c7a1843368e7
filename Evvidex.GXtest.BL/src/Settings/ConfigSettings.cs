/*
 * Reads string settings from the appSettings section of the configuration file belonging to the
 * executing assembly and memoizes each value by key for the life of the process. Every public
 * property goes through GetCachedSettingValue, which calls GetSettingValue only on the first
 * request for a key; GetSettingValue opens the configuration, and GetAppSetting pulls out the
 * value. A missing key, an empty value and a configuration that fails to open all come back as an
 * empty string, and that empty string is cached like any other value, so later reads do not retry.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using Evvidex.GXtest.BL.Utils;
using Artech.Common.Exceptions;

namespace Evvidex.GXtest.BL.Settings
{
    public static class ConfigSettings
    {
        #region Constant fields
        /// <summary>
        /// Maps an appSettings key to the value returned by its first lookup; entries are never
        /// removed, so a changed configuration file is not picked up while the process runs.
        /// </summary>
        private static readonly Dictionary<string, string> ConfigValueCache = new Dictionary<string, string>();
        #endregion

        #region Properties
        /// <summary>
        /// Key is "version", not the property name; several properties below use keys that differ
        /// from their names in case or wording.
        /// </summary>
        public static string UITestSDVersion
        {
            get
            {
                return GetCachedSettingValue("version");
            }
        }
        public static string UITestSD
        {
            get
            {
                return GetCachedSettingValue("UITestSD");
            }
        }
        public static string TestResultFileName
        {
            get
            {
                return GetCachedSettingValue("testResultFileName");
            }
        }
        public static string ExecutionDataFileName
        {
            get
            {
                return GetCachedSettingValue("executionDataFileName");
            }
        }
        public static string GXtestModuleVersion
        {
            get
            {
                return GetCachedSettingValue("gxtestModuleVersion");
            }
        }
        public static string RecorderExtensionURL
        {
            get
            {
                return GetCachedSettingValue("recorderExtensionURL");
            }
        }
        public static string RecorderHomeURL
        {
            get
            {
                return GetCachedSettingValue("recorderHomeURL");
            }
        }
        public static string RecorderToken
        {
            get
            {
                return GetCachedSettingValue("recorderToken");
            }
        }
        public static string GXtestModuleId
        {
            get
            {
                return GetCachedSettingValue("gxtestModuleId");
            }
        }
        public static string ApplicationsRegistryKey
        {
            get
            {
                return GetCachedSettingValue("applicationsRegistryKey");
            }
        }
        public static string BrowsersMainRegistryKey
        {
            get
            {
                return GetCachedSettingValue("browsersMainRegistryKey");
            }
        }
        public static string BrowsersSecondaryRegistryKey
        {
            get
            {
                return GetCachedSettingValue("browsersSecondaryRegistryKey");
            }
        }
        public static string TestsModuleName
        {
            get
            {
                return GetCachedSettingValue("testsModuleName");
            }
        }
        public static string HTMLReportTemplate
        {
            get
            {
                return GetCachedSettingValue("HTMLReportTemplate");
            }
        }
        /// <summary>
        /// Key is "webGenReadOnlyClasses", which differs from the property name, so renaming either
        /// side breaks the lookup.
        /// </summary>
        public static string WebTestGenReadOnlyClasses
        {
            get
            {
                return GetCachedSettingValue("webGenReadOnlyClasses");
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Stores whatever GetSettingValue returns, including an empty string, so repeated reads of
        /// a key after the first do not open the configuration again.
        /// </summary>
        private static string GetCachedSettingValue(string propName)
        {
            if (!ConfigValueCache.ContainsKey(propName))
            {
                ConfigValueCache[propName] = GetSettingValue(propName);
            }
            return ConfigValueCache[propName];
        }
        /// <summary>
        /// OpenExeConfiguration with a path loads the ".config" file beside that assembly. An
        /// exception while opening is logged to the console and the exception manager and becomes
        /// an empty string instead of propagating.
        /// </summary>
        private static string GetSettingValue(string key)
        {
            Configuration configuration = null;
            string execPath = Assembly.GetExecutingAssembly().Location;
            try
            {
                configuration = System.Configuration.ConfigurationManager.OpenExeConfiguration(execPath);
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.Message, true, true);
                ExceptionManager.LogException(e);
            }
            if (configuration == null)
                return string.Empty;
            return GetAppSetting(configuration, key);
        }

        /// <summary>
        /// Maps both an absent entry and a null or empty value to string.Empty, so callers never
        /// receive null.
        /// </summary>
        private static string GetAppSetting(Configuration config, string key)
        {
            KeyValueConfigurationElement element = config.AppSettings.Settings[key];
            if (element != null)
            {
                string value = element.Value;
                if (!string.IsNullOrEmpty(value))
                    return value;
            }
            return string.Empty;
        }
        #endregion
    }
}
