// Stand-in for the GeneXus MSBuild task base (Artech.MsBuild.Common.ArtechTask): an MSBuild task that works on the open KB and writes the IDE output to the build log.
using System;
using System.IO;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

namespace Artech.MsBuild.Common
{
    /// <summary>
    /// Base of the tasks that run with a GeneXus KB open. The KB is the one a host opened
    /// (<see cref="KnowledgeBase.Current"/>), or the one at <see cref="KBPath"/>, which the task opens when no KB
    /// at that folder is open (a stand-in KB opened from a folder holds no objects until a host fills it).
    /// While subscribed, every line written to the output service goes to this task's build log.
    /// </summary>
    public abstract class ArtechTask : Task
    {
        private static ArtechTask subscribed;
        private static bool handlerAdded;

        /// <summary>The folder of the KB to open; empty: the KB the host has open.</summary>
        public string KBPath { get; set; }

        public KnowledgeBase KB
        {
            get
            {
                if (!string.IsNullOrEmpty(KBPath) && (KnowledgeBase.Current == null ||
                    !string.Equals(KnowledgeBase.Current.Location.TrimEnd(Path.DirectorySeparatorChar), Path.GetFullPath(KBPath).TrimEnd(Path.DirectorySeparatorChar), StringComparison.Ordinal)))
                {
                    KnowledgeBase.Current = new KnowledgeBase(KBPath);
                }
                return KnowledgeBase.Current;
            }
        }

        /// <summary>Sends the output service's lines to this task's build log (until another task subscribes or this one unsubscribes).</summary>
        public void OutputSubscribe()
        {
            lock (typeof(ArtechTask))
            {
                if (!handlerAdded && CommonServices.Output is OutputService output)
                {
                    output.LineWritten += WriteToLog;
                    handlerAdded = true;
                }
                subscribed = this;
                if (CommonServices.Output is OutputService shown)
                    shown.WriteToConsole = BuildEngine == null; // the build log shows the lines
            }
        }

        public void OutputUnsubscribe()
        {
            lock (typeof(ArtechTask))
            {
                if (subscribed == this)
                {
                    subscribed = null;
                    if (CommonServices.Output is OutputService shown)
                        shown.WriteToConsole = true;
                }
            }
        }

        private static void WriteToLog(OutputLine line)
        {
            ArtechTask task = subscribed;
            if (task?.BuildEngine == null)
                return;
            switch (line.Kind)
            {
                case OutputLineKind.Error:
                    task.Log.LogError(line.Text);
                    break;
                case OutputLineKind.Warning:
                    task.Log.LogWarning(line.Text);
                    break;
                default:
                    task.Log.LogMessage(MessageImportance.High, line.Text);
                    break;
            }
        }
    }
}
