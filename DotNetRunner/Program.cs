/*
 * Console entry point that reads the JSON execution data file named by the first argument, runs it
 * and writes the results to the target file. It returns 0 on success, 1 when there is nothing to
 * run and -1 on any caught error.
 */
using Evvidex.GXtest.Common.Execution;
using Evvidex.GXtest.Common.Utils;
using GeneXus.Utils;
using System;
using System.IO;
using System.Text;

namespace DotNetRunner
{
    public class Program
    {

        // ejemplo de ejecucion: GXtestRunner.exe c:\temp\input.json
        public static int Main(string[] args)
        {
            // Read outside the try, so a missing argument throws out of Main instead of returning
            // -1.
            string executionDataFilePath = args[0];
            Console.WriteLine("Execution data received " + executionDataFilePath + "...");

            try
            {
                RunnerExecutionData executionData = JSONHelper.Deserialize<RunnerExecutionData>(File.ReadAllText(executionDataFilePath), Encoding.Default);
                if (executionData.Tests.Count + executionData.Suites.Count == 0)
                {
                    Console.WriteLine("error: nothing to run");
                    return 1;
                }
                // Execute has already saved partial results; this final save also stores the End
                // timestamp.
                XmlUtils.SaveToFile(new Execution(executionData).Execute(), executionData.TargetResultsFile);
                Console.WriteLine("Execution ended successfully");
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: GXtestRunner -> " + e.Message);
                return -1;
            }
        }
    }
}
