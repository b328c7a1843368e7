// Stand-in for the GeneXus trace (gxperf) reader and performance data of the GeneXus SDK (Artech.Debugx.Common.Coverage/Performance).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Udm.Framework;

namespace Artech.Debugx.Common.Coverage
{
    public class GXDebugError
    {
        public GXDebugError(int line, string message)
        {
            Line = line;
            Message = message;
        }

        public int Line { get; }
        public string Message { get; }
    }

    /// <summary>One traced object of a session: its lines, the lines run, the objects it called.</summary>
    public class GXDebugItem
    {
        public string ObjectName { get; set; }
        public int ObjectLines { get; set; }
        public int LinesCount { get; set; }
        public List<string> Called { get; } = new List<string>();
    }

    public class GXDebugSession
    {
        public List<GXDebugItem> Items { get; } = new List<GXDebugItem>();
    }

    /// <summary>
    /// Reads a trace file. The stand-in's trace is text: "#session" starts a session; each other line is
    /// "Module.Object&lt;TAB&gt;object lines&lt;TAB&gt;lines run&lt;TAB&gt;called objects, comma separated".
    /// </summary>
    public class GXDebugReader : IDisposable
    {
        private readonly string path;

        public GXDebugReader(string path)
        {
            this.path = path;
        }

        public List<GXDebugSession> Dump(out IList<GXDebugError> errors)
        {
            errors = new List<GXDebugError>();
            List<GXDebugSession> sessions = new List<GXDebugSession>();
            GXDebugSession session = null;
            int number = 0;
            foreach (string line in File.ReadAllLines(path))
            {
                number++;
                if (line.StartsWith("#session", StringComparison.OrdinalIgnoreCase))
                {
                    sessions.Add(session = new GXDebugSession());
                    continue;
                }
                if (string.IsNullOrWhiteSpace(line))
                    continue;
                string[] fields = line.Split('\t');
                if (session == null)
                    sessions.Add(session = new GXDebugSession());
                if (fields.Length < 3 || !int.TryParse(fields[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int objectLines)
                    || !int.TryParse(fields[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int linesCount))
                {
                    errors.Add(new GXDebugError(number, "Not a trace line: " + line));
                    continue;
                }
                GXDebugItem item = new GXDebugItem { ObjectName = fields[0].Trim(), ObjectLines = objectLines, LinesCount = linesCount };
                if (fields.Length > 3)
                    item.Called.AddRange(fields[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()));
                session.Items.Add(item);
            }
            return sessions;
        }

        public void Dispose()
        {
        }
    }
}

namespace Artech.Debugx.Common.Performance
{
    using Artech.Debugx.Common.Coverage;

    public class CalledObject
    {
        public CalledObject(EntityKey key)
        {
            Key = key;
        }

        public EntityKey Key { get; }
    }

    public class ObjectDataSlot
    {
        public EntityKey Object { get; set; }
        public int ObjectLines { get; set; }
        public int LinesCount { get; set; }
        public List<CalledObject> Called { get; } = new List<CalledObject>();
    }

    /// <summary>The traced objects of a session, tied to the model's objects.</summary>
    public class PerformanceData
    {
        public List<ObjectDataSlot> Objects { get; } = new List<ObjectDataSlot>();

        public void Load(IEnumerable<GXDebugItem> items, KBModel model)
        {
            foreach (GXDebugItem item in items)
            {
                KBObject obj = model.Objects.Get(string.Empty, new QualifiedName(item.ObjectName));
                if (obj == null)
                    continue;
                ObjectDataSlot slot = new ObjectDataSlot { Object = obj.Key, ObjectLines = item.ObjectLines, LinesCount = item.LinesCount };
                foreach (string called in item.Called)
                {
                    KBObject calledObject = model.Objects.Get(string.Empty, new QualifiedName(called));
                    if (calledObject != null)
                        slot.Called.Add(new CalledObject(calledObject.Key));
                }
                Objects.Add(slot);
            }
        }
    }
}
