/*
 * Defines a task that keeps its name but does no work: Execute initializes the task, writes a
 * warning that it is no longer required, unsubscribes output and returns true. Result counts stay
 * at zero.
 */
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.TestExecution;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using Artech.Architecture.Common.Services;

namespace Evvidex.GXtest.Tasks
{
    public class UpdateTestRefs : RunTestsBase
    {
        protected override string TaskSectionName => "Update Test References Task";

        public override bool Execute()
        {
            bool success = true;

            InitializeTask();

            CommonServices.Output.AddWarningLine("UpdateTestRefs task was removed since it is no longer required for this version");

            OutputUnsubscribe();

            return success;
        }

        /// <summary>
        /// Required by the base class, but this class's Execute does not call it.
        /// </summary>
        protected override bool ExecuteTests(out ExecutionResult results)
        {
            results = new ExecutionResult();
            return true;
        }
    }
}
