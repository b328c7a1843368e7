/*
 * Wraps GeneXus services to run an object, import a file into a model and read generator settings.
 * GetWebRoot supplies the WebRoot property that Helper.GetRestBaseURL turns into a REST address.
 * The generator checks sort generator types into .NET, .NET Core and Java families, which
 * IsASupportedGenerator combines into one test.
 */
using System;
using System.IO;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.BL.Utils;
using Artech.Architecture.BL.Framework.Services;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common.Helpers;
using Artech.Common.Properties;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Entities;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Properties;
using Artech.Genexus.Common.Services;
using Artech.Udm.Framework;

namespace Evvidex.GXtest.BL.GeneXusWrapper
{
    public static class KBManager
    {
        public static bool RunObject(KBModel targetModel, GeneratorType generatorType, EntityKey objKey, string parameters)
        {
            // For the NETCore3 generator the execution environment is initialized before every
            // run. A null parameters string selects the Execute overload without arguments, and
            // the service's result is returned.
            if (generatorType == GeneratorType.NETCore3)
            {
                GenexusBLServices.Run.InitializeExecutionEnvironment(targetModel, null);
            }
            if (parameters == null)
                return GenexusBLServices.Run.Execute(targetModel, objKey);
            else
                return GenexusBLServices.Run.Execute(targetModel, objKey, parameters);
        }

        internal static bool IsASupportedGenerator(GeneratorType generatorType)
        {
            return IsJavaGenerator(generatorType) || IsDotNetGenerator(generatorType) || IsNetCoreGenerator(generatorType);
        }

        public static void Importfile(KBModel model, string pathToFile)
        {
            // A missing file is reported and nothing is imported. The model is saved only after a
            // successful import, and a failed import is reported as an error.
            if (!File.Exists(pathToFile))
            {
                ConsoleLog.AddErrorMessage(string.Format(Common.Messages.FileNotFound, pathToFile), true, true);
                return;
            }

            ImportOptions options = Artech.Architecture.Common.Services.ImportOptions.Default;

            if (BLServices.KnowledgeManager.ImportFile(pathToFile, model, options))
            {
                model.Save();
                ConsoleLog.AddInfoMessage(string.Format(Common.Messages.FileLoadSuccess, pathToFile), "");
            }
            else
            {
                ConsoleLog.AddErrorMessage(string.Format(Common.Messages.FileLoadFailed, pathToFile), true, true);
            }
        }

        internal static string GetWebRoot(KBModel model)
        {
            // Reads WebRoot from the generator of whichever model is passed, after viewing it as a
            // GxModel.
            GxModel gxModel = model.GetAs<GxModel>();
            GxGenerator gxGenerator = gxModel.Generator;
            return gxGenerator.Properties.GetPropertyValueString("WebRoot");
        }

        public static GeneratorType GetGeneratorType(KBModel designModel)
        {
            // The generator type comes from the target model of the design model's environment,
            // not from the design model itself.
            return (designModel?.Environment?.TargetModel.GetAs<GxModel>()).Generator.GeneratorType;
        }

        public static bool IsDotNetGenerator(GeneratorType generator)
        {
            if (generator == GeneratorType.NET || generator == GeneratorType.NET_Web_Optimized || generator == GeneratorType.NET_WebForm_Optimized)
                return true;

            return false;
        }
        public static bool IsNetCoreGenerator(GeneratorType generator)
        {
            if (generator == GeneratorType.NETCore3)
                return true;

            return false;
        }

        public static bool IsJavaGenerator(GeneratorType generator)
        {
            if (generator == GeneratorType.Java || generator == GeneratorType.JavaWeb)
                return true;
            
            return false;
        }

        internal static bool IsJavaSpringBoot(GxGenerator generator)
        {
            // An exact, case-sensitive comparison of the JAVA_FRAMEWORK property with the Spring
            // Boot value.
            return (generator.Properties.GetPropertyValue<string>("JAVA_FRAMEWORK") == "JAVA_FRAMEWORK_SPRINGBOOT");
        }
    }
}
