/*
 * Runs as a build task that checks a current test result file against a second result file and
 * reports through the shared output service. Execute first checks that the current file exists and
 * copies it one directory above the compared file's folder. It then loads both files as XML and
 * passes them to JUnitFormatter.XMLCompare, whose return value becomes the task result. A missing
 * file or a thrown exception makes the task return false.
 */
using Artech.MsBuild.Common;
using System;
using System.IO;
using Microsoft.Build.Framework;
using Artech.Common.Exceptions;
using Artech.Architecture.Common.Services;
using Artech.MsBuild.Common.Tasks;
using MsBuildTasks = Artech.MsBuild.Common.Tasks;
using System.Xml.Linq;
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.BL;

namespace Evvidex.GXtest.Tasks
{
    public class CompareResult : Artech.MsBuild.Common.ArtechTask
    {
        public string TestResultFile { get; set; }

        public string TestResultFileToCompare { get; set; }

        public override bool Execute()
        {
            bool result = true;

            try
            {
                OutputSubscribe();
                CommonServices.Output.StartSection(Messages.CompareResultTask);
                if (!System.IO.File.Exists(TestResultFile))
                {
                    CommonServices.Output.AddErrorLine(Messages.InvalidFile + " TestResultFile '" + TestResultFile + "'");
                    result = false;
                }
                else
                {
                    string folderPath = Path.GetDirectoryName(TestResultFileToCompare);

                    if (Directory.Exists(folderPath))
                    {
                        // For example, a compared file at C:\a\b\r.xml gives the folder C:\a\b, so
                        // the copy lands as C:\a\ plus the result file's name and overwrites any
                        // file already there. The copy runs whenever that folder exists, even if
                        // the compared file itself does not.
                        folderPath = Directory.GetParent(folderPath).ToString();
                        File.Copy(TestResultFile, folderPath + "\\" + Path.GetFileName(TestResultFile), true);
                    }

                    if (File.Exists(TestResultFileToCompare))
                    {
                        FileStream fs = new FileStream(TestResultFile, FileMode.Open, FileAccess.Read);
                        XDocument currentdoc = XDocument.Load(fs);
                        fs.Dispose();

                        FileStream fsCompare = new FileStream(TestResultFileToCompare, FileMode.Open, FileAccess.Read);
                        XDocument comparedoc = XDocument.Load(fsCompare);
                        CommonServices.Output.AddLine(string.Format(Messages.FilesBeingCompared, TestResultFile, TestResultFileToCompare));
                        // The comparison's boolean becomes the task result, so a mismatch fails
                        // the task without this method writing an error line.
                        result = JUnitFormatter.XMLCompare(currentdoc, comparedoc);
                        fsCompare.Dispose();
                    }
                    else
                    {
                        CommonServices.Output.AddErrorLine(Messages.InvalidFile + " TestResultFileToCompare '" + TestResultFileToCompare + "'");
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonServices.Output.AddErrorLine(ex.Message);
                CommonServices.Output.AddErrorLine(ex.StackTrace);
                ExceptionManager.LogException(ex);
                result = false;
            }
            finally
            {
                // Runs on every path, including after an exception, so the output section is
                // closed with the final result.
                CommonServices.Output.EndSection(Messages.CompareResultTask, result);
            }
            return result;
        }
    }
}
