/*
 * Shared base for test tasks. It resolves TestObjects into a TestsSelection, wraps the subclass's
 * ExecuteTests in an output section with exception handling, and publishes result counts as
 * MSBuild outputs. Execute resets the counts, calls ExecuteTests, and only on a true return
 * totalizes the results and decides success. A return of false from ExecuteTests or any exception
 * makes the task fail. The output section is always closed and output unsubscribed.
 */
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.Common;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Suite;
using Artech.Architecture.Common.Services;
using Artech.Genexus.Common.Objects;
using Artech.Udm.Framework;
using Microsoft.Build.Framework;
using System;
using System.Collections.Generic;
using Evvidex.GXtest.Common.Utils;
using Artech.Common.Exceptions;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.Common.Results.Tests;

namespace Evvidex.GXtest.Tasks
{
    public abstract class RunTestsBase : GXtestLicensedTask
    {
        protected abstract string TaskSectionName { get; }

        protected abstract bool ExecuteTests(out ExecutionResult results);

        public bool DetailedResults { get; set; }
        
        public bool AllowFailedTests { get; set; }
        
        public string Type { get; set; }

        /// <summary>
        /// Starts as an empty array, so GetTestsSelection loops zero times when no items are
        /// passed.
        /// </summary>
        public ITaskItem[] TestObjects { get; set; } = new ITaskItem[0];

        [Output]
        public int ExecutedCount { get; set; }

        [Output]
        public int SuccessCount { get; set; }

        [Output]
        public int ErrorCount { get; set; }

        [Output]
        public int WarningCount { get; set; }

        [Output]
        public int SkippedCount { get; set; }

        /// <summary>
        /// Needs a non-null KB. Suites and mobile tests are added by name without a lookup. Unit,
        /// REST and web tests must resolve to a procedure, whose key is also collected in AllKeys.
        /// </summary>
        public TestsSelection GetTestsSelection()
        {
            var selection = new TestsSelection();

            foreach (var item in TestObjects)
            {
                switch (TestObjectsHelper.GetTestType(KB.DesignModel, item.ItemSpec))
                {
                    case TestTypeExtended.TestSuite:
                        selection.Suites.Add(item.ItemSpec);
                        break;
                    case TestTypeExtended.UnitTest:
                        var proc = ProcedureHandler.GetProcedureObject(KB.DesignModel, item.ItemSpec);
                        // A test whose procedure cannot be found is silently skipped. `continue`
                        // moves straight to the next item without writing an error.
                        if (proc is null) continue;
                        selection.RunnerTests.Add(new Evvidex.GXtest.Common.Execution.Test(item.ItemSpec, TestType.Unit));
                        selection.AllKeys.Add(proc.Key.ToString());
                        break;
                    case TestTypeExtended.RestTest:
                        var restTest = ProcedureHandler.GetProcedureObject(KB.DesignModel, item.ItemSpec);
                        if (restTest is null) continue;
                        selection.RunnerTests.Add(new Evvidex.GXtest.Common.Execution.Test(item.ItemSpec, TestType.RestTest));
                        selection.AllKeys.Add(restTest.Key.ToString());
                        break;
                    case TestTypeExtended.WebTest:
                        var webTest = ProcedureHandler.GetProcedureObject(KB.DesignModel, item.ItemSpec);
                        if (webTest is null) continue;
                        selection.RunnerTests.Add(new Evvidex.GXtest.Common.Execution.Test(item.ItemSpec, TestType.WebTest));
                        selection.AllKeys.Add(webTest.Key.ToString());
                        break;
                    case TestTypeExtended.MobileTest:
                        selection.MobileTestsNames.Add(item.ItemSpec);
                        break;
                    // Unrecognized objects are reported but do not stop the loop or fail the task.
                    default:
                        CommonServices.Output.AddErrorLine("Invalid KB object: " + item.ItemSpec);
                        break;
                }
            }

            return selection;
        }

        private void InitializeResultCounts()
        {
            ErrorCount = WarningCount = SkippedCount = SuccessCount = ExecutedCount = 0;
        }

        public override bool Execute()
        {
            var success = false;

            try
            {
                InitializeTask();

                InitializeResultCounts();

                CommonServices.Output.StartSection(TaskSectionName);

                // When ExecuteTests returns false, success stays false and nothing is printed or
                // counted.
                if (ExecuteTests(out var results))
                {
                    TotalizeResults(results);

                    // With AllowFailedTests set, the task succeeds even when tests fail. Otherwise
                    // a single error fails it.
                    success = AllowFailedTests || ErrorCount < 1;

                    CommonServices.Output.AddLine(ResultsHandler.GetStringFromResults(results, DetailedResults));
                }
            }
            catch (Exception e)
            {
                // Exceptions, including the one LoadTestsOfType throws for an invalid type, fail
                // the task instead of propagating to MSBuild.
                CommonServices.Output.AddErrorLine(e.Message);
                CommonServices.Output.AddErrorLine(e.StackTrace);
                ExceptionManager.LogException(e);
                success = false;
            }
            finally
            {
                // Runs on every path, so the section is always closed with the final verdict.
                CommonServices.Output.EndSection(TaskSectionName, success);
                OutputUnsubscribe();
            }

            return success;
        }

        /// <summary>
        /// Counts the top-level tests and every suite's tests. Warnings are added into
        /// SuccessCount, and skipped tests are left out of ExecutedCount. Example: 3 pass, 1
        /// warning, 2 skipped and 1 fail give Success 4, Warning 1, Skipped 2, Error 1 and Executed
        /// 5.
        /// </summary>
        private void TotalizeResults(ExecutionResult results)
        {
            // The reset keeps the totals correct if this is called more than once.
            InitializeResultCounts();

            TotalizeResults(results.TestResults);

            foreach (var suteResult in results.SuiteResults)
            {
                TotalizeResults(suteResult.Tests);
            }

            SuccessCount += WarningCount;
            ExecutedCount = SuccessCount + ErrorCount;
        }

        private void TotalizeResults(IEnumerable<TestResult> tests)
        {
            foreach (var testResult in tests)
            {
                switch (testResult.Result)
                {
                    case ResultType.Pass:
                        SuccessCount++;
                        break;
                    case ResultType.Warning:
                        WarningCount++;
                        break;
                    case ResultType.Skipped:
                        SkippedCount++;
                        break;
                    // Any result other than Pass, Warning or Skipped counts as an error.
                    default:
                        ErrorCount++;
                        break;

                }
            }
        }
    }
}
