/*
 * Obsolete task that runs the tests listed in an execution data file. It warns first, then checks
 * in order that a KB is open, that the path is non-empty, that the file exists, that the premium
 * license is valid and that extension initialization succeeds. The first failing check returns
 * false. On success it builds ExecutionData and runs Executor.RunTests.
 */
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Results;
using System;
using System.IO;

namespace Evvidex.GXtest.Tasks
{
    [Obsolete("This task is obsolete, use RunTests task instead combined with Test Suite objects", false)]
    public class RunTestsList : RunTestsBase
    {
        public string ExecutionDataFilePath
        {
            get;
            set;
        }
        protected override string TaskSectionName => Messages.RunTestsListTask;

        protected override bool ExecuteTests(out ExecutionResult results)
        {
            Artech.Architecture.Common.Services.CommonServices.Output.AddWarningLine("RunTestsList task is obsolete and will be removed in next versions, use RunTests task instead combined with Test Suite objects");
            // The results are assigned up front so the out parameter is set on every early return
            // below.
            results = new ExecutionResult(null);
            if (KB == null)
            {
                Artech.Architecture.Common.Services.CommonServices.Output.AddErrorLine(Messages.OpenKBFirst);
                return false;
            }

            if (string.IsNullOrEmpty(ExecutionDataFilePath))
            {
                Artech.Architecture.Common.Services.CommonServices.Output.AddErrorLine(Messages.ExecDataFilePathCannotBeEmpty);
                return false;
            }

            if (!File.Exists(ExecutionDataFilePath))
            {
                Artech.Architecture.Common.Services.CommonServices.Output.AddErrorLine(Messages.GivenFilePathIncorrect);
                return false;
            }

            if (!CheckLicense(LicenseLayer.PremiumLayerId, out string message))
            {
                Artech.Architecture.Common.Services.CommonServices.Output.AddErrorLine(message);
                return false;
            }

            // No error line is added here on failure, so any message must come from Initialize
            // itself.
            if (!ExtensionInitialization.Initialize(KB.DesignModel, true))
            {
                return false;
            }

            ExecutionData data = new ExecutionData(Context, KB.DesignModel, ExecutionDataFilePath);

            results = Executor.RunTests(data, "GXtest", false);

            // A run that completes but yields no results still counts as a failure.
            return results != null && results.ResultsCount > 0;
        }
    }
}
