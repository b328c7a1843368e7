/*
 * Runs GeneXus build commands for tests. Build returns false at once for NoBuild. Otherwise it
 * checks the test property on each listed key that is a test, maps the build type to BuildOptions,
 * and builds those keys against the environment's target model. For RegenerateSD it narrows the
 * command to the GeneratorStart scope. BuildSDObjects gathers the named SD tests plus the main
 * objects found for them and builds all of them in one call.
 */
using System;
using System.Collections.Generic;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Commands;
using Artech.Genexus.Common.Helpers;
using Artech.Udm.Framework;
using Artech.Udm.Framework.References;

namespace Evvidex.GXtest.BL.GeneXusWrapper
{
   public class Builder
   {
      public static bool Build(KBModel design, IEnumerable<EntityKey> keys, TestsBuildType buildType)
      {
         if (buildType == TestsBuildType.NoBuild)
            return false;
         // Tests are inspected in the design model, but the build itself runs on the environment's
         // target model.
         KBModel targetModel = design.Environment.TargetModel;

         foreach (EntityKey key in keys)
         {
            // Only keys whose object IsATest gets the property check; all keys are still passed to
            // the build.
            if (TestObjectsHelper.IsATest(design.Objects.Get(key)))
               TestObjectsHelper.CheckTestPropertySet(design, key);
         }

         // Mapping: GenerateOnly gives Generate, Build gives Build, and RegenerateSD gives
         // Generate plus Reorganize. Any other value falls through to Generate.
         BuildOptions options = ParseBuildTypeToOptions(buildType);
         if(buildType ==  TestsBuildType.RegenerateSD)
         {
            BuildCommandFilter.CommandSet customBuild = new BuildCommandFilter.CommandSet()
            {
               Scope = BuildCommandFilter.Scope.GeneratorStart
            };
            // RegenerateSD is the only build type that attaches a custom command set, limited to
            // GeneratorStart.
            return BuildCommandFactory.Factory.Create(new BuildArgs(new DevelopmentWorkingSet(targetModel), options, keys) { CustomBuild = customBuild }).Do();
         }

         return BuildCommandFactory.Factory.Create(new BuildArgs(new DevelopmentWorkingSet(targetModel), options, keys)).Do();
      }

      private static BuildOptions ParseBuildTypeToOptions(TestsBuildType buildType)
      {
         switch (buildType)
         {
            case TestsBuildType.NoBuild: break;
            case TestsBuildType.GenerateOnly: return BuildOptions.Generate;
            case TestsBuildType.Build: return BuildOptions.Build;
            case TestsBuildType.RegenerateSD: return BuildOptions.Generate | BuildOptions.Reorganize;
         }
         //Default
         return BuildOptions.Generate;
      }

      /// <summary>
      /// A null or empty test list does nothing. If tests are given but no main objects are found,
      /// an exception carrying NoMainsFound is thrown.
      /// </summary>
      public static void BuildSDObjects(KBModel model, List<string> sdTests, TestsBuildType buildType)
      {
         if (sdTests != null && sdTests.Count > 0)
         {
            List<KBObjectReference> mains = new List<KBObjectReference>(TestsManager.GetMainObjectsForTests(model, sdTests).Keys);
            //We need to check wether there are actually main programs to test or not
            if (mains.Count > 0)
            {
               List<EntityKey> keysToBuild = new List<EntityKey>();
               // The key list holds each test's procedure key first, then each main object's key.
               // The boolean result of Build is discarded.
               sdTests.ForEach(testName => keysToBuild.Add(ProcedureHandler.GetProcedureObject(model, testName).Key ));
               mains.ForEach(main => keysToBuild.Add(main.EntityKey));
               Builder.Build(model,keysToBuild, buildType);
               return;
            }
            throw new Exception(Evvidex.GXtest.Common.Messages.NoMainsFound);
         }
      }

   }
}
