/*
 * Converts a GXtest results file into Allure XML files and returns them as MSBuild task items. An
 * open KB is required, and without a SourceFile the results file in the KB folder is used. The
 * Properties string is parsed into key-value pairs and passed with the source and TargetDir to
 * ToAllure. Each file it reports is logged and added to OutputFiles in the same order.
 */
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Results.Exporter;
using Evvidex.GXtest.BL.Settings;
using Artech.Architecture.Common.Services;
using Artech.Common.Exceptions;
using Artech.MsBuild.Common;
using Microsoft.Build.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using Evvidex.GXtest.Common.Utils;
using Microsoft.Build.Utilities;

namespace Evvidex.GXtest.Tasks
{
    public class ExportResultsToAllure : GXtestLicensedTask
    {
        public string SourceFile { get; set; }
        public string TargetDir { get; set; }
        public string Properties { get; set; }

        [Output]
        public ITaskItem[] OutputFiles { get; set; }

        public override bool Execute()
        {
            bool retVal = false;
            try
            {
                InitializeTask();
                CommonServices.Output.StartSection(Messages.ExportAllureTask);

                if (KB == null)
                {
                    CommonServices.Output.AddErrorLine(Messages.OpenKBFirst);
                    // Returning here still runs the finally block, which closes the section as
                    // failed because retVal is still false.
                    return false;
                }
                
                if (string.IsNullOrEmpty(SourceFile))
                {
                    //Setting default path to results file
                    SourceFile = Path.Combine(KB.Location, ConfigSettings.TestResultFileName);
                }

                CommonServices.Output.AddLine("Properties string: " + Properties);
                List<KeyValuePair<string, string>> properties = StringUtils.GetProperties(Properties);

                List<string> outputFiles = ToAllure.ToAllureXml(SourceFile, TargetDir, properties);

                // The array is sized to the returned list, so the running index below fills every
                // slot exactly once.
                OutputFiles = new ITaskItem[outputFiles.Count];

                int index = 0;
                foreach (var outputFile in outputFiles)
                {
                    CommonServices.Output.AddLine(string.Format(Messages.AllureExportSuccess, outputFile));
                    OutputFiles[index++] = new TaskItem(outputFile);
                }
                
                // retVal becomes true only after every reported file has been logged and added.
                retVal = true;
            }
            catch (Exception ex)
            {
                CommonServices.Output.AddErrorLine(ex.Message);
                ExceptionManager.LogException(ex);
                retVal = false;
            }
            finally
            {
                CommonServices.Output.EndSection(Messages.ExportAllureTask, retVal);
                OutputUnsubscribe();
            }

            return retVal;
        }
    }
}
