/*
 * Exports a GXtest results file as a JUnit XML file. The source defaults to the results file in
 * the KB folder, which is the only case that needs an open KB. The exporter's returned path
 * replaces JUnitTestFilePath and is logged and returned as output. Errors are logged and make the
 * task return false, and the output section is closed in finally on every path.
 */
using System;
using System.IO;
using Artech.Architecture.Common.Services;
using Artech.Common.Exceptions;
using Artech.MsBuild.Common;
using Microsoft.Build.Framework;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Results.Exporter;
using Evvidex.GXtest.BL.Settings;

namespace Evvidex.GXtest.Tasks
{
    public class JUnitExportTests : GXtestLicensedTask
    {
        public string SourceResultsFile { get; set; }
        [Output]
        public string JUnitTestFilePath { get; set; }
        public bool IncludeFirstDifference { get; set; } = true;

        public override bool Execute()
        {
            bool retVal = false;
            try
            {
                InitializeTask();
                CommonServices.Output.StartSection(Messages.JUnitExportTestsTask);
                
                // A null path is turned into an empty string before it is passed to ToJUnitXml.
                if(JUnitTestFilePath == null)
                    JUnitTestFilePath = "";
                
                if (string.IsNullOrEmpty(SourceResultsFile))
                {
                    if (KB == null)
                    {
                        CommonServices.Output.AddErrorLine(Messages.OpenKBFirst);
                        return false;
                    }
                    //Setting default path to results file
                    SourceResultsFile = Path.Combine(KB.Location, ConfigSettings.TestResultFileName);
                }

                // The output holds the path the exporter returns, not necessarily the one that was
                // passed in.
                JUnitTestFilePath = (new ToJUnit()).ToJUnitXml(SourceResultsFile, JUnitTestFilePath, IncludeFirstDifference);

                CommonServices.Output.AddLine(string.Format(Messages.JUnitExportSuccess, JUnitTestFilePath));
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
                CommonServices.Output.EndSection(Messages.JUnitExportTestsTask, retVal);
                OutputUnsubscribe();
            }

            return retVal;
        }
    }
}
