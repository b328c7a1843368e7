/*
 * Holds the coverage view of one knowledge base object. The constructor takes its id, name,
 * qualified module name and type bitmap from the object, and the status starts red until a loader
 * changes it.
 */
namespace Evvidex.GXtest.BL.Coverage
{
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using Evvidex.GXtest.BL.GeneXusWrapper;
    using Evvidex.GXtest.BL.Package;
    using static Evvidex.GXtest.BL.Package.Properties;
    using static Evvidex.GXtest.Common.Misc.Enums;
    using Artech.Architecture.Common.Descriptors;
    using Artech.Architecture.Common.Objects;
    using Artech.Common.Properties;
    using Artech.Genexus.Common.Objects;

    public class ObjectCoverageData
    {
        /// <summary>
        /// The object and its Module must be non-null, since their members are read directly.
        /// </summary>
        public ObjectCoverageData(KBObject kbObject)
        {
            this.Id = kbObject.Id;
            this.Name = kbObject.Name;
            this.Module = kbObject.Module.QualifiedNameString;
            this.Icon = kbObject.TypeDescriptor.Bitmap;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Module { get; set; }

        public CoverageStatus Status { get; set; } = CoverageStatus.Red;

        public Bitmap Icon { get; set; }
    }
}
