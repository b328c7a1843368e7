/*
 * Maps a task's type argument to the enabled tests that an ExecutionData loads from its own design
 * model. The value is matched case-insensitively. Each recognized type loads a tests selection,
 * appends names to SDTests, or does both.
 */
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.Common;
using System;
using System.Collections.Generic;

namespace Evvidex.GXtest.Tasks.Helpers
{
    static class ExecutionDataExtension
    {
        public static bool LoadTestsOfType(this ExecutionData data, string type)
        {
            // Null is treated as empty, so a missing type falls into the empty case and returns
            // true without loading anything. ToLower makes "UI" and "ui" equivalent.
            switch ((type ?? string.Empty).ToLower())
            {
                case "all":
                    data.LoadFromTestsSelection(TestsManager.GetAllEnabledTestsSelection(data.DesignModel));
                    return true;
                case "unit":
                    data.LoadFromTestsSelection(TestsManager.GetAllEnabledUnitTestsSelection(data.DesignModel));
                    return true;
                // "ui" is the union of the "sd" and "web" cases: SD test names go into SDTests and
                // web UI tests are loaded as a selection.
                case "ui":
                    data.SDTests.AddRange(TestsManager.GetAllEnabledSDUITestsNames(data.DesignModel));
                    data.LoadFromTestsSelection(TestsManager.GetAllEnabledWebUITestsSelection(data.DesignModel));
                    return true;
                case "web":
                    data.LoadFromTestsSelection(TestsManager.GetAllEnabledWebUITestsSelection(data.DesignModel));
                    return true;
                case "rest":
                    data.LoadFromTestsSelection(TestsManager.GetAllEnabledRestTestsSelection(data.DesignModel));
                    return true;
                case "sd":
                    data.SDTests.AddRange(TestsManager.GetAllEnabledSDUITestsNames(data.DesignModel));
                    return true;
                case "":
                    return true;
                // Unrecognized values such as "api" throw instead of returning false, so the
                // calling task's exception handling reports the message.
                default:
                    throw new Exception(Messages.InvalidTypeArgTaskExceptionMsg);
            }
        }
    }
}
