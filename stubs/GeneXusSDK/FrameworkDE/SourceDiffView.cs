// Stand-in for the IDE's side-by-side comparer (Artech.FrameworkDE.Comparer): shows two texts line by line with their differences marked.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Artech.Common.Framework.Commands;

namespace Artech.FrameworkDE.Comparer
{
    public class SourceDiffView<T>
    {
        private readonly Func<T, List<string>> getLines;

        public SourceDiffView(string name, T left, T right, Func<T, List<string>> getLines)
        {
            Name = name;
            Left = left;
            Right = right;
            this.getLines = getLines;
        }

        public string Name { get; }
        public T Left { get; }
        public T Right { get; }

        /// <summary>The comparer's control (after CompareParts).</summary>
        public Control Control { get; private set; }

        /// <summary>The lines that differ, after CompareParts: (left line or -1, right line or -1), 0-based.</summary>
        public List<Tuple<int, int>> Differences { get; } = new List<Tuple<int, int>>();

        /// <summary>Compares the two texts by lines (longest common subsequence) and builds the side-by-side view.</summary>
        public void CompareParts()
        {
            List<string> a = getLines(Left) ?? new List<string>();
            List<string> b = getLines(Right) ?? new List<string>();
            int[,] lcs = new int[a.Count + 1, b.Count + 1];
            for (int i = a.Count - 1; i >= 0; i--)
                for (int j = b.Count - 1; j >= 0; j--)
                    lcs[i, j] = a[i] == b[j] ? lcs[i + 1, j + 1] + 1 : Math.Max(lcs[i + 1, j], lcs[i, j + 1]);

            RichTextBox leftBox = NewBox();
            RichTextBox rightBox = NewBox();
            Differences.Clear();
            int x = 0, y = 0;
            while (x < a.Count || y < b.Count)
            {
                if (x < a.Count && y < b.Count && a[x] == b[y])
                {
                    Append(leftBox, a[x], Color.White);
                    Append(rightBox, b[y], Color.White);
                    x++; y++;
                }
                else if (y < b.Count && (x == a.Count || lcs[x, y + 1] >= lcs[x + 1, y]))
                {
                    Differences.Add(Tuple.Create(-1, y));
                    Append(leftBox, string.Empty, Color.Gainsboro);
                    Append(rightBox, b[y], Color.LightGreen);
                    y++;
                }
                else
                {
                    Differences.Add(Tuple.Create(x, -1));
                    Append(leftBox, a[x], Color.LightPink);
                    Append(rightBox, string.Empty, Color.Gainsboro);
                    x++;
                }
            }

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Vertical };
            split.Panel1.Controls.Add(leftBox);
            split.Panel2.Controls.Add(rightBox);
            Control = split;
        }

        private static RichTextBox NewBox() => new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9f) };

        private static void Append(RichTextBox box, string line, Color back)
        {
            int start = box.TextLength;
            box.AppendText(line + "\n");
            box.Select(start, line.Length + 1);
            box.SelectionBackColor = back;
            box.Select(box.TextLength, 0);
        }

        public bool QueryState(CommandKey key, CommandData data, ref CommandStatus status) => false;

        public bool Exec(CommandKey key, CommandData data) => false;

        /// <summary>Lets the view go (its control is disposed).</summary>
        public void Release()
        {
            Control?.Dispose();
            Control = null;
        }
    }
}
