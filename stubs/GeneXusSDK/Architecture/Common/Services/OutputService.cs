// Stand-in for the IDE output service of the GeneXus SDK (Artech.Architecture.Common.Services): writes readable lines to the console and keeps them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Artech.Architecture.Common.Services
{
    public interface IOutputService
    {
        void Clear(string output);
        void Show(string output);
        void SelectOutput(string output);
        void StartSection(string name);
        void EndSection(string name, bool success);
        void AddLine(string output, string text);
        void AddLine(string text);
        void AddWarningLine(string output, string text);
        void AddWarningLine(string text);
        void AddErrorLine(string output, string text);
        void AddErrorLine(string text);
        void AddText(string text);
    }

    public enum OutputLineKind
    {
        Info,
        Warning,
        Error,
        Section
    }

    public class OutputLine
    {
        public OutputLine(string output, OutputLineKind kind, string text)
        {
            Output = output;
            Kind = kind;
            Text = text;
        }

        public string Output { get; }
        public OutputLineKind Kind { get; }
        public string Text { get; }

        public override string ToString()
        {
            string prefix = Kind == OutputLineKind.Warning ? "warning: " : Kind == OutputLineKind.Error ? "error: " : string.Empty;
            return "[" + Output + "] " + prefix + Text;
        }
    }

    /// <summary>
    /// The output panes: each line goes to the console (unless WriteToConsole is off) and is kept, per pane until the pane
    /// is cleared (GetLines) and for good (History), so a test can read what the code reported.
    /// </summary>
    public class OutputService : IOutputService
    {
        private readonly Dictionary<string, List<OutputLine>> panes = new Dictionary<string, List<OutputLine>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<OutputLine> history = new List<OutputLine>();

        public const string DefaultOutput = "General";

        public bool WriteToConsole { get; set; } = true;
        public string SelectedOutput { get; private set; } = DefaultOutput;
        public ISet<string> ShownOutputs { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public IReadOnlyList<OutputLine> History { get { lock (history) return history.ToList(); } }

        public IReadOnlyList<OutputLine> GetLines(string output)
        {
            lock (history)
                return panes.TryGetValue(output, out List<OutputLine> lines) ? lines.ToList() : new List<OutputLine>();
        }

        public string GetText(string output) => string.Join(Environment.NewLine, GetLines(output).Select(l => l.ToString()));

        public void Clear(string output)
        {
            lock (history)
                panes.Remove(output);
        }

        public void Show(string output) => ShownOutputs.Add(output);

        public void SelectOutput(string output) => SelectedOutput = output;

        public void StartSection(string name) => Write(SelectedOutput, OutputLineKind.Section, "===== " + name + " started =====");

        public void EndSection(string name, bool success) => Write(SelectedOutput, OutputLineKind.Section, "===== " + name + (success ? " succeeded" : " failed") + " =====");

        public void AddLine(string output, string text) => Write(output, OutputLineKind.Info, text);

        public void AddWarningLine(string output, string text) => Write(output, OutputLineKind.Warning, text);

        /// <summary>Writes to the selected output.</summary>
        public void AddLine(string text) => Write(SelectedOutput, OutputLineKind.Info, text);

        /// <summary>Writes a warning to the selected output.</summary>
        public void AddWarningLine(string text) => Write(SelectedOutput, OutputLineKind.Warning, text);

        public void AddErrorLine(string output, string text) => Write(output, OutputLineKind.Error, text);

        /// <summary>Writes an error to the selected output.</summary>
        public void AddErrorLine(string text) => Write(SelectedOutput, OutputLineKind.Error, text);

        /// <summary>Writes text to the selected output (kept as a line of its own).</summary>
        public void AddText(string text) => Write(SelectedOutput, OutputLineKind.Info, text);

        /// <summary>Raised for every line written, e.g. to hand it on to a build log.</summary>
        public event Action<OutputLine> LineWritten;

        private void Write(string output, OutputLineKind kind, string text)
        {
            OutputLine line = new OutputLine(output ?? DefaultOutput, kind, text ?? string.Empty);
            lock (history)
            {
                if (!panes.TryGetValue(line.Output, out List<OutputLine> lines))
                    panes[line.Output] = lines = new List<OutputLine>();
                lines.Add(line);
                history.Add(line);
            }
            LineWritten?.Invoke(line);
            if (WriteToConsole)
                Console.WriteLine(line.ToString());
        }
    }

    public static class CommonServices
    {
        /// <summary>The IDE's output service; an OutputService unless the host sets another.</summary>
        public static IOutputService Output { get; set; } = new OutputService();
    }
}
