/*
 * Renders a GXtest results file as an HTML report and returns the report path. The results are
 * read first, from SourceFile or the default results file in the KB folder, so a bad source fails
 * before any folder is created. HTMLFilePath is both input and output. It is completed into a full
 * path by filling in a default folder, a timestamped file name or a ".html" suffix as needed, and
 * the folder is created when missing. The report is written with the configured template and the
 * current culture's two-letter language code.
 */
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Exporter;
using Evvidex.GXtest.BL.Settings;
using Artech.Architecture.Common.Services;
using Artech.Common.Exceptions;
using Artech.MsBuild.Common;
using Microsoft.Build.Framework;
using System;
using System.Globalization;
using System.IO;

namespace Evvidex.GXtest.Tasks
{
    public class ExportResultsToHTML : GXtestLicensedTask
    {
        public string SourceFile { get; set; }
        [Output]
        public string HTMLFilePath { get; set; }
        public string ExportType { get; set; } = string.Empty;

        public override bool Execute()
        {
            bool retVal = false;
            try
            {
                InitializeTask();
                CommonServices.Output.StartSection(Messages.ExportHTMLTask);

                if (KB == null)
                {
                    CommonServices.Output.AddErrorLine(Messages.OpenKBFirst);
                    // The finally block still runs on this return and closes the section as
                    // failed.
                    return false;
                }

                if (string.IsNullOrEmpty(SourceFile))
                {
                    //Setting default path to results file
                    SourceFile = Path.Combine(KB.Location, ConfigSettings.TestResultFileName);
                }




                ExecutionResult results = TestResultsReader.ReadResultsFromXML(SourceFile);

                if (string.IsNullOrEmpty(HTMLFilePath))
                {
                    // With no path given, the report goes to a TestResults folder under the KB,
                    // named GXtestResults_ followed by the current date and time.
                    string HTMLFilePathAux = Path.Combine(KB.Location, "TestResults");
                    CommonServices.Output.AddLine(string.Format(Messages.EmptyDirSetDefault, HTMLFilePathAux));
                    Directory.CreateDirectory(HTMLFilePathAux);

                    HTMLFilePath = Path.Combine(HTMLFilePathAux, $"GXtestResults_{DateTime.Now:yyyyMMdd_hhmmss}.html");
                }
                else
                {

                    string extractedDirectory = Path.GetDirectoryName(HTMLFilePath);
                    string extractedFileName = Path.GetFileName(HTMLFilePath);

                    // Directory.Exists is false for an empty directory part, so a bare name like
                    // "report" enters this branch and ends up in the KB's TestResults folder as
                    // "report.html".
                    if (!Directory.Exists(extractedDirectory))
                    {
                        if (String.IsNullOrEmpty(extractedDirectory))
                        {
                            extractedDirectory = Path.Combine(KB.Location, "TestResults");
                            CommonServices.Output.AddLine(string.Format(Messages.EmptyDirSetDefault, extractedDirectory));
                            Directory.CreateDirectory(extractedDirectory);
                        }
                        else
                        {

                            CommonServices.Output.AddText(string.Format(Messages.DirNotFoundTryingCreation, extractedDirectory));
                            Directory.CreateDirectory(extractedDirectory);
                            CommonServices.Output.AddLine("OK");
                        }
                    }

                    // A path ending in a separator, such as "C:\out\", has an empty file name and
                    // gets the timestamped default name. "C:\out\run" becomes "C:\out\run.html",
                    // and "run.html" is kept as it is.
                    if (String.IsNullOrEmpty(extractedFileName))
                    {
                        extractedFileName = $"GXtestResults_{DateTime.Now:yyyyMMdd_hhmmss}.html";
                    }
                    else if (!extractedFileName.EndsWith(".html"))
                    {
                        extractedFileName += ".html";
                    }

                    HTMLFilePath = Path.Combine(extractedDirectory, extractedFileName);

                }

                // A false result leaves retVal false, so the section closes as failed with no
                // error line. The language code is lowercased, for example "en".
                if (ToHTML.ExportResults(results, HTMLFilePath, ConfigSettings.HTMLReportTemplate, CultureInfo.CurrentCulture?.TwoLetterISOLanguageName.ToLower()))
                {
                    CommonServices.Output.AddLine(string.Format(Messages.HTMLExportSuccess, HTMLFilePath));
                    retVal = true;
                }
            }
            catch (Exception ex)
            {
                CommonServices.Output.AddErrorLine(ex.Message);
                ExceptionManager.LogException(ex);
                retVal = false;
            }
            finally
            {
                CommonServices.Output.EndSection(Messages.ExportHTMLTask, retVal);
                OutputUnsubscribe();
            }

            return retVal;
        }
    }
}
