/*
 * Resolves the test runner or the SD tests and their main objects into entity keys and hands them
 * to the build or rebuild helpers, with the rebuild flag choosing between the two paths.
 */
using System;
using System.Collections.Generic;

using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Udm.Framework;

using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.Common;

namespace Evvidex.GXtest.UI.Utils
{
    internal static partial class Builder
    {
        /// <summary>
        /// Returns whether the build or rebuild was started. A missing runner procedure throws, so
        /// GXTestPackage.BuildRunner propagates the error to its caller.
        /// </summary>
        internal static bool BuildRunner(KBModel model, bool rebuild = false)
        {
            Procedure runner = ProcedureHandler.GetProcedureObject(model, ConfigSettings.TestsRunnerName);
            if (runner != null)
            {
                return rebuild ? RebuildObject(runner.Key) : BuildObject(runner.Key);
            }
            else
                throw new Exception(string.Format(Messages.ProcNotFound, ConfigSettings.TestsRunnerName));
        }

        /// <summary>
        /// A null or empty list does nothing. A non-empty list with no mains throws NoMainsFound.
        /// </summary>
        internal static void BuildSDObjects(KBModel model, List<string> sdTests, bool rebuild = false)
        {
            if (sdTests != null && sdTests.Count > 0)
            {
                List<KBObjectReference> targetObjectsReferences = new List<KBObjectReference>(TestsManager.GetMainObjectsForTests(model, sdTests).Keys);

                if (targetObjectsReferences.Count > 0)
                {
                    List<EntityKey> keysToBuild = new List<EntityKey>();

                    // Each test procedure key is added first, then each main object's key, so that
                    // the whole set is built together.
                    sdTests.ForEach((testName) => keysToBuild.Add(ProcedureHandler.GetProcedureObject(model, testName).Key));
                    targetObjectsReferences.ForEach((main) => keysToBuild.Add(main.EntityKey));

                    if (rebuild)
                        RebuildObjects(keysToBuild);
                    else
                        BuildObjects(keysToBuild);
                }
                else
                    throw new Exception(Messages.NoMainsFound);
            } // if (sdTests.Count > 0)
        } // BuildSDObjects

    } // Builder
}
