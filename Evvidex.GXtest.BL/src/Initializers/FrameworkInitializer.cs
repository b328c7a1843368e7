/*
 * Makes sure the design model holds the test runner and test references procedures, and imports
 * the framework package file from the packages folder when either one is missing.
 * AllFrameworkObjectsArePresent looks up both procedures by their configured names. If one is
 * absent, it runs Initialize once and then checks again with initialization turned off, so a
 * failed or incomplete import returns false instead of retrying. Initialize writes import errors
 * to the console log and returns false rather than throwing. CreateKBObjects hands a tree of
 * object descriptions to the object handler.
 */
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Objects;
using Artech.Architecture.Common.Objects;
using Artech.Common.Diagnostics;
using Artech.Common.Exceptions;
using Artech.Common.Helpers.IO;
using Artech.Udm.Framework;
using System;
using System.IO;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.BL.Settings;

namespace Evvidex.GXtest.BL.Initializers
{
    public static class FrameworkInitializer
    {
        internal static bool AllFrameworkObjectsArePresent(KBModel designModel, bool initialize = true)
        {
            var procRunnerObject = ProcedureHandler.GetProcedureObject(designModel, ConfigSettings.TestsRunnerName);
            var procReferencesObject = ProcedureHandler.GetProcedureObject(designModel, ConfigSettings.TestsReferencesName);

            if (procRunnerObject == null || procReferencesObject == null)
            {
                if (initialize)
                {
                    // The second check passes false, so a knowledge base that still lacks either
                    // procedure after the import gives false instead of starting another import.
                    return Initialize(designModel) && AllFrameworkObjectsArePresent(designModel, false);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        internal static bool Initialize(KBModel model)
        {
            var filePath = Path.Combine(PathHelper.PackagesPath, ConfigSettings.FrameworkFile);

            bool initOk = false;

            try
            {
                // initOk becomes true only if the import returns without an exception.
                KBManager.Importfile(model, filePath);

                initOk = true;
            }
            catch (ValidationException e)
            {
                // A validation failure logs its full message but, unlike the general case, is not
                // passed to the exception manager.
                ConsoleLog.AddErrorMessage(e.FullMessage, false);
            }
            catch (Exception e)
            {
                ConsoleLog.AddErrorMessage(e.Message, false);

                ExceptionManager.LogException(e);
            }

            return initOk;
        }

        internal static TreeNode<KBObject> CreateKBObjects(TreeNode<KBObjectDTO> objects, KBModel designModel)
        {
            return ObjectHandler.CreateKBObjectsFromTree(objects, designModel);
        }
    }
}
