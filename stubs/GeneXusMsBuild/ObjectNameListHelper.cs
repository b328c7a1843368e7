// Stand-in for the object-name list helper of the GeneXus SDK (Artech.Architecture.Common.Helpers.ObjectNameListHelper) used by MSBuild tasks.
using System;
using System.Collections.Generic;
using Artech.Architecture.Common.Objects;

namespace Artech.Architecture.Common.Helpers
{
    public static class ObjectNameListHelper
    {
        /// <summary>
        /// The objects named in a list separated by ';' or ','; each item is a (qualified) name, optionally with its
        /// kind before a colon ("Procedure:Tests.MyTest"). Names that match no object are left out.
        /// </summary>
        public static IEnumerable<KBObject> GetObjects(KBModel model, string names)
        {
            foreach (string item in (names ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = item.Trim();
                string kind = string.Empty;
                int colon = name.IndexOf(':');
                if (colon >= 0)
                {
                    kind = name.Substring(0, colon).Trim();
                    name = name.Substring(colon + 1).Trim();
                }
                KBObject obj = name.Length == 0 ? null : model.Objects.Get(kind, new QualifiedName(name));
                if (obj != null)
                    yield return obj;
            }
        }
    }
}
