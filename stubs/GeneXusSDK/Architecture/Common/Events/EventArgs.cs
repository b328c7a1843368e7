// Stand-in for the IDE event arguments of the GeneXus SDK (Artech.Architecture.Common.Events).
using System;
using Artech.Architecture.Common.Objects;

namespace Artech.Architecture.Common.Events
{
    public class KBEventArgs : EventArgs
    {
        public KBEventArgs(KnowledgeBase kb)
        {
            KB = kb;
        }

        public KnowledgeBase KB { get; }
    }

    public class BuildEventArgs : EventArgs
    {
        /// <summary>A build of the whole KB when mainObject is null.</summary>
        public BuildEventArgs(KBModel designModel, KBModel targetModel, KBObject mainObject = null)
        {
            DesignModel = designModel;
            TargetModel = targetModel;
            MainObject = mainObject;
        }

        public KBObject MainObject { get; }
        public KBModel DesignModel { get; }
        public KBModel TargetModel { get; }
    }
}
