/*
 * MSBuild task that compares a test result XML file with an expected one and fails when they
 * differ. It first requires TestResultFile to exist. If the expected file's folder exists, it
 * copies the result file into that folder's parent. It then loads both documents and hands them to
 * XmlUtils.XMLCompare, passing "properties" and "time", "timestamp", "assertions" as names to
 * ignore. Any exception is logged and makes the result false, and the finally block always closes
 * the output section with the final outcome.
 */
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Utils;
using Artech.Architecture.Common.Services;
using Artech.Common.Exceptions;
using Artech.MsBuild.Common;
using Microsoft.Build.Framework;
using System;
using System.IO;
using System.Xml.Linq;

namespace Evvidex.GXtest.Tasks.NonPublic
{
    public class CompareResult : ArtechTask
    {
        public string TestResultFile
        {
            get;
            set;
        }
        /// <summary>
        /// Path of the expected results. Its directory also decides where a copy of TestResultFile
        /// is placed.
        /// </summary>
        public string TestResultFileToCompare
        {
            get;
            set;
        }
        public override bool Execute()
        {
            bool ok = true;
            try
            {
                OutputSubscribe();
                CommonServices.Output.StartSection(Messages.CompareResultTask);

                if (!File.Exists(TestResultFile))
                {
                    CommonServices.Output.AddErrorLine(Messages.InvalidFile + " TestResultFile '" + TestResultFile + "'");
                    ok = false;
                }
                else
                {
                    string testResultFileToCompareDirectory = Path.GetDirectoryName(TestResultFileToCompare);
                    if (Directory.Exists(testResultFileToCompareDirectory))
                    {
                        // The copy goes one level up. For an expected file base\expected\r.xml,
                        // the result file is copied into base with its own file name.
                        testResultFileToCompareDirectory = (Directory.GetParent(testResultFileToCompareDirectory)).ToString();
                        // The true argument overwrites any earlier copy. The copy is made before
                        // checking that the expected file exists, so it happens even when the task
                        // then fails.
                        File.Copy(TestResultFile, Path.Combine(testResultFileToCompareDirectory, Path.GetFileName(TestResultFile)), true);
                    }
                    if (File.Exists(TestResultFileToCompare))
                    {
                        Stream stream = new FileStream(TestResultFile, FileMode.Open, FileAccess.Read);
                        XDocument rxdoc = XDocument.Load(stream);
                        // The first stream is closed as soon as the result document is loaded, so
                        // the same variable can be reused for the expected file.
                        stream.Dispose();
                        stream = new FileStream(TestResultFileToCompare, FileMode.Open, FileAccess.Read);
                        XDocument expected = XDocument.Load(stream);

                        CommonServices.Output.AddLine(string.Format(Messages.FilesBeingCompared, TestResultFileToCompare, TestResultFile));
                        // The expected document goes first and the actual result second. The
                        // returned text lists the differences and is printed only on mismatch.
                        ok = XmlUtils.XMLCompare(expected, rxdoc, out string differences, new[] { "properties" }, new[] { "time", "timestamp", "assertions" });
                        if (!ok)
                        {
                            CommonServices.Output.AddErrorLine("Differences:\n" + differences);
                        }

                        stream.Dispose();
                    }
                    else
                    {
                        CommonServices.Output.AddErrorLine(Messages.InvalidFile + " TestResultFileToCompare '" + TestResultFileToCompare + "'");
                        ok = false;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonServices.Output.AddErrorLine(ex.Message);
                CommonServices.Output.AddErrorLine(ex.StackTrace);

                // Besides the output lines, the exception goes to ExceptionManager's log.
                // ExportToCSV and ReportCommands do not log it this way.
                ExceptionManager.LogException(ex);
                ok = false;
            }
            finally
            {
                CommonServices.Output.EndSection(Messages.CompareResultTask, ok);
            }

            return ok;
        }
    }
}
