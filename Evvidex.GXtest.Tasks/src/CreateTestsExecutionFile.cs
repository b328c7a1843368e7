/*
 * Builds a runner execution-data file for MSBuild from a list of KB object names. Each named
 * object goes into the test selection: test suites by qualified name and individual tests through
 * AddTest. Objects that are neither are dropped. The selection is wrapped in ExecutionData, which
 * gets the default properties for the model's generator type and the deploy runner data. Its
 * RunnerExecData is then serialized to JSON at FilePath, and that path becomes the output. Any
 * exception is written out with its stack trace and logged, and the task returns false.
 */
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.Tests;
using Artech.Architecture.Common.Helpers;
using Artech.Architecture.Common.Objects;
using Artech.MsBuild.Common;
using System;
using System.IO;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.BL.TestExecution;
using Artech.Architecture.Common.Services;
using Artech.Common.Exceptions;
using Evvidex.GXtest.BL.Package;
using GeneXus.Utils;
using Microsoft.Build.Framework;

namespace Evvidex.GXtest.Tasks
{
    public class CreateTestsExecutionFile : GXtestLicensedTask
    {
        public string ObjectNames { get; set; }
        public string FilePath { get; set; }
        [Output]
        public string GXtestExecutionDataFile { get; set; }

        public override bool Execute()
        {
            try
            {
                InitializeTask();
                TestsSelection selection = new TestsSelection();

                foreach (KBObject obj in ObjectNameListHelper.GetObjects(KB.DesignModel, ObjectNames))
                {
                    // Suites are tested first, so a suite object never reaches the IsATest check.
                    if (obj is BL.GXObjects.TestSuite)
                    {
                        selection.Suites.Add(obj.QualifiedNameString);
                    }
                    else if(TestObjectsHelper.IsATest(obj))
                    {
                        selection.AddTest(obj);
                    }
                }

                ExecutionData execData = new ExecutionData(Model, selection);
                execData.LoadDefaultProperties(KBManager.GetGeneratorType(Model));
                execData.SetRunnerExecutionDataForDeploy();
                
                // A bare file name such as "data.json" has an empty directory part, so no folder
                // is created and the file is written relative to the current directory.
                if (!string.IsNullOrEmpty(Path.GetDirectoryName(FilePath)) && !Directory.Exists(Path.GetDirectoryName(FilePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                }

                File.WriteAllText(FilePath, JSONHelper.Serialize(execData.RunnerExecData));
                GXtestExecutionDataFile = FilePath;
                
                return true;
            }
            catch (Exception ex)
            {
                CommonServices.Output.AddErrorLine(ex.Message);
                CommonServices.Output.AddErrorLine(ex.StackTrace);
                ExceptionManager.LogException(ex);
                return false;
            }
        }
    }
}
