using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GXtest.Tests
{
    /// <summary>
    /// Starts a built runner the way the IDE does: in a web folder that holds the KB's compiled objects in bin/
    /// </summary>
    internal class RunnerHost
    {
        internal static readonly string Root = FindRoot();
        internal static readonly string Examples = Path.Combine(Root, "examples");

        internal string WebFolder { get; }
        internal string Output { get; private set; }
        internal int ExitCode { get; private set; }

        internal RunnerHost()
        {
            WebFolder = Path.Combine(Path.GetTempPath(), "gxtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(WebFolder, "results"));
            Copy(Path.Combine(Examples, "bin"), Path.Combine(WebFolder, "bin"));
            Copy(Path.Combine(Examples, "data"), Path.Combine(WebFolder, "data"));
            Copy(Path.Combine(Examples, "web"), Path.Combine(WebFolder, "web"));
            foreach (var json in Directory.GetFiles(Examples, "*.json")) File.Copy(json, Path.Combine(WebFolder, Path.GetFileName(json)));
        }

        internal XDocument Run(string runner, string executionFile)
        {
            var gxtestFiles = Path.Combine(Root, "out", "GXtestFiles");
            var start = runner == "dotnet"
                ? new ProcessStartInfo("mono", $"\"{Path.Combine(gxtestFiles, "dotnet", "GXtestRunner.exe")}\" {executionFile}")
                : new ProcessStartInfo("dotnet", $"\"{Path.Combine(gxtestFiles, "netcore", "GXtestRunner.dll")}\" {executionFile}");
            start.WorkingDirectory = WebFolder;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (var process = Process.Start(start))
            {
                var stderr = process.StandardError.ReadToEndAsync();
                Output = process.StandardOutput.ReadToEnd() + stderr.Result;
                process.WaitForExit();
                ExitCode = process.ExitCode;
            }
            var results = Path.Combine(WebFolder, "results", Path.GetFileNameWithoutExtension(executionFile) + ".xml");
            return File.Exists(results) ? XDocument.Load(results) : null;
        }

        internal void WriteExecutionFile(string name, string json)
        {
            File.WriteAllText(Path.Combine(WebFolder, name), json);
        }

        internal static XElement Test(XContainer parent, string name, int index = 0)
        {
            return parent.Descendants("TestResult").Where(t => (string)t.Element("Name") == name).ElementAt(index);
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }

        private static string FindRoot()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "GXtest.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }
    }
}
