// Stand-in for the settings attribute of object-reference properties of the GeneXus SDK (Artech.Common.Properties).
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Descriptors;
using Artech.Udm.Framework.References;

namespace Artech.Common.Properties
{
    [AttributeUsage(AttributeTargets.All)]
    public class KBObjectReferenceSettingsAttribute : Attribute
    {
        public KBObjectReferenceSettingsAttribute(IEnumerable<KBObjectDescriptor> descriptors)
        {
            Descriptors = (descriptors ?? Enumerable.Empty<KBObjectDescriptor>()).ToList();
            Types = Descriptors.Where(d => d != null).Select(d => d.Id).ToArray();
        }

        public KBObjectReferenceSettingsAttribute(Guid[] types)
        {
            Types = types ?? new Guid[0];
            Descriptors = Types.Select(KBObjectDescriptor.Get).ToList();
        }

        /// <summary>The object kinds the property may reference.</summary>
        public Guid[] Types { get; }
        public IList<KBObjectDescriptor> Descriptors { get; }
        public ReferenceType DeclareReferences { get; set; } = ReferenceType.None;
        public bool AllowNone { get; set; }
        public string DefaultCategory { get; set; }
    }
}
