/*
 * Records mocking data for one unit test by running it in recording mode, then turns the recording
 * into a mocking-data file whose path is the output. Checks run in this order: premium license,
 * open KB, a test name, and a procedure with that name. Each failure is thrown and reported by the
 * catch with its stack trace. Mocking.SetUpRecordingMode supplies the temporary and cache file
 * paths. The test then runs through an Executor, the cache is disabled, and the recording is
 * processed.
 */
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Mock;
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.Tests;
using Artech.Architecture.Common.Services;
using Artech.Common.Exceptions;
using Artech.MsBuild.Common;
using Microsoft.Build.Framework;
using Evvidex.GXtest.Common;
using System;
using Evvidex.GXtest.BL.License;

namespace Evvidex.GXtest.Tasks
{
    public class RecordMockingData : GXtestLicensedTask
    {
        public string TestName { get; set; }
        [Output]
        public string MockDataFilePath { get; set; }

        public override bool Execute()
        {
            bool retVal = true;
            
            // Reports an error and marks the task failed without throwing; it serves the
            // non-exception failure path below.
            void LogErrorMessage(string message)
            {
                retVal = false;
                CommonServices.Output.AddErrorLine(message);
            }
            
            try
            {
                InitializeTask();
                
                CommonServices.Output.StartSection(Messages.RecordMockingDataTask);

                string message = string.Empty;
                if (!CheckLicense(LicenseLayer.PremiumLayerId, out message))
                {
                    throw new Exception(message);
                }
                
                if (KB == null)
                {
                    throw new Exception(Messages.OpenKBFirst);
                }
                
                if (string.IsNullOrEmpty(TestName))
                {
                    throw new ArgumentException(Messages.TestNameRequired);
                }
                
                // The test is looked up by name as a procedure in the design model, so a name that
                // does not resolve to a procedure stops the task.
                var objTest = ProcedureHandler.GetProcedureObject(KB.DesignModel, TestName);
                
                if (objTest == null)
                {
                    throw new ArgumentException(string.Format(Messages.TestNotFound, TestName));
                }
                
                string tempFile = string.Empty;
                string cacheFile = string.Empty;
                // Both paths start empty and are filled by SetUpRecordingMode. When it returns
                // false nothing runs, and MockDataFilePath is not set.
                if (Mocking.SetUpRecordingMode(KB.DesignModel, ref tempFile, ref cacheFile))
                {
                    TestsSelection selection = new TestsSelection(objTest);
                    ExecutionData execData = new ExecutionData(Context, KB.DesignModel, selection);
                    Executor executor = new Executor(execData);
                    executor.RunMockRecordingUnitTest();
                    // The cache is disabled after the recording run and before its results are
                    // processed, using the cache file path set up above.
                    Mocking.DisableCache(cacheFile);

                    // Processing takes the temporary file from SetUpRecordingMode and the test's
                    // qualified name, and returns the mocking-data path through gxMockingData.
                    Mocking.ProcessMockResults(KB.DesignModel, objTest.QualifiedNameString, tempFile, out var gxMockingData);
                    
                    MockDataFilePath = gxMockingData;
                }
                else
                {
                    LogErrorMessage(Messages.MockNotRecorded);
                }
            }
            catch (Exception ex)
            {
                CommonServices.Output.AddErrorLine(ex.Message);
                CommonServices.Output.AddErrorLine(ex.StackTrace);
                ExceptionManager.LogException(ex);
                retVal = false;
            }
            finally
            {
                CommonServices.Output.EndSection(Messages.RecordMockingDataTask, retVal);
                OutputUnsubscribe();
            }

            return retVal;
        }
    }
}
