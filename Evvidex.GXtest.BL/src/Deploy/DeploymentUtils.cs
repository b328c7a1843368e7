/*
 * Chooses the command line that starts the test runner inside a deployment unit, based on the
 * model's generator type. The .NET Core and .NET generators run the runner assembly or executable
 * with the execution data JSON file name. For Java, the command is "java" followed by parameters
 * built from the target model's generator, its coverage setting and its Spring Boot flag.
 */
namespace Evvidex.GXtest.BL.Deploy
{
    using System;
    using Evvidex.GXtest.BL.GeneXusWrapper;
    using Artech.Architecture.Common.Objects;
    using Artech.Genexus.Common;
    using Artech.Genexus.Common.Entities;
    using Artech.Genexus.Common.Objects;

    // Must be public because is used by the SendReport core
    public class DeploymentUtils
    {
        #region DU generator

        internal static string GetDeploymentUnitExecutionScript(KBModel model)
        {
            GeneratorType generatorType = KBManager.GetGeneratorType(model);

            if (KBManager.IsNetCoreGenerator(generatorType))
            {
                return $"dotnet GXtestRunner.dll {Settings.ConfigSettings.ExecutionDataFileName}.json";
            }
            else if (KBManager.IsDotNetGenerator(generatorType))
            {
                // The old way
                return $"GXtestRunner.exe {Settings.ConfigSettings.ExecutionDataFileName}.json";
            }
            else if (KBManager.IsJavaGenerator(generatorType))
            {
                // Only the Java branch reads the target model's generator, because the Java
                // parameters depend on it.
                GxGenerator javaGenerator = model.Environment.TargetModel.GetAs<GxModel>().Generator;
                return "java " + TestExecution.ExecutionUtils.GetJavaExecutionCommandParameters(
                    javaGenerator,
                    GeneXusWrapper.Helper.IsCoverageEnabled(model.Environment.TargetModel),
                    $"{Settings.ConfigSettings.ExecutionDataFileName}.json",
                    KBManager.IsJavaSpringBoot(javaGenerator));
            }
            else
            {
                // Any other generator type gets no script; the exception message includes the
                // type.
                throw new Exception(string.Format(Common.Messages.UnsupportedGenerator, generatorType));
            }
        }

        #endregion
    }
}
