// Stand-in for more IDE event arguments of the GeneXus SDK (Artech.Architecture.Common.Events): object, import and build-result events.
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Objects;

namespace Artech.Architecture.Common.Events
{
    public class KBObjectEventArgs : KBEventArgs
    {
        public KBObjectEventArgs(KBObject kbObject) : base(kbObject.Model.KB)
        {
            KBObject = kbObject;
        }

        public KBObject KBObject { get; }
        public KBModel Model => KBObject.Model;
    }

    /// <summary>An import (KMW/XPZ) about to run: the KB and the items it brings.</summary>
    public class KMImportEventArgs : KBEventArgs
    {
        public KMImportEventArgs(KnowledgeBase kb, IEnumerable<IExportItem> items) : base(kb)
        {
            Import = new ImportData(items);
        }

        public ImportData Import { get; }

        public class ImportData
        {
            internal ImportData(IEnumerable<IExportItem> items)
            {
                Items = items.ToList();
            }

            public IEnumerable<IExportItem> Items { get; }
        }
    }

    public class BuildResultEventArgs : BuildEventArgs
    {
        public BuildResultEventArgs(KBModel designModel, KBModel targetModel, bool result, KBObject mainObject = null) : base(designModel, targetModel, mainObject)
        {
            Result = result;
        }

        public bool Result { get; }
    }
}
