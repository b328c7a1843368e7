using System.Diagnostics;

namespace Evvidex.GXtest.Common.Utils
{
    public static class ProcessUtils
    {
        /// <summary>
        /// Starts a process in the given working directory, and waits for it to end if asked to
        /// </summary>
        public static void StartProcess(string fileName, string arguments, string workingDirectory, bool waitForExit)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                WorkingDirectory = workingDirectory
            };
            using (Process process = Process.Start(startInfo))
            {
                if (waitForExit)
                {
                    process.WaitForExit();
                }
            }
        }
    }
}
