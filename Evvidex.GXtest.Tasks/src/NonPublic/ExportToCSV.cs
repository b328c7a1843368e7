/*
 * MSBuild task that loads the JSON command collection from InputFile and writes its CSV summary to
 * OutputFile. Any exception, for example from a malformed JSON file or an unwritable output path,
 * is reported and returns false.
 */
using Evvidex.GXtest.Tasks.NonPublic;
using Artech.Architecture.Common.Services;
using Artech.MsBuild.Common;
using Microsoft.Build.Framework;
using System;

namespace Evvidex.GXtest.Tasks.NonPublic
{
    public class ExportToCSV : ArtechTask
    {
        public string InputFile { get; set; }
        public string OutputFile { get; set; }
        public override bool Execute()
        {
            bool ok = true;
            try
            {
                OutputSubscribe();
                CommonServices.Output.StartSection("Export to CSV task");
                // A missing InputFile is created empty and yields an empty collection, so the CSV
                // then holds only the two header rows.
                CommandsCollector commandsCollector = Utils.ReadFromFile(InputFile);
                CommandResultsToCSV.SerializeToCSV(commandsCollector, OutputFile);

            }
            catch (Exception ex)
            {
                CommonServices.Output.AddErrorLine(ex.Message);
                CommonServices.Output.AddErrorLine(ex.StackTrace);
                ok = false;
            }
            finally
            {
                CommonServices.Output.EndSection("Export to CSV task", ok);
            }
            return ok;
        }
    }
}
