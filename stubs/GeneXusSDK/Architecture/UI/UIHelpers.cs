// Stand-in for small IDE UI helpers of the GeneXus SDK: selection helper, screen DPI, source positions, part types, build service, diagnostics.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Artech.Architecture.Common.Objects;

namespace Artech.Architecture.UI.Framework.Helper
{
    /// <summary>Reads the objects a command was started on (its context: an object, objects, or a node holding one).</summary>
    public static class KBObjectSelectionHelper
    {
        public static KBObject TryGetOnlyOneKBObjectFrom(object context)
        {
            List<KBObject> objects = TryGetKBObjectsFrom(context).ToList();
            return objects.Count == 1 ? objects[0] : null;
        }

        public static IEnumerable<KBObject> TryGetKBObjectsFrom(object context)
        {
            switch (context)
            {
                case KBObject obj:
                    return new[] { obj };
                case ModelExplorer.Nodes.ObjectNode node:
                    return new[] { node.Object };
                case System.Collections.IEnumerable many when !(context is string):
                    return many.Cast<object>().SelectMany(TryGetKBObjectsFrom).ToList();
                default:
                    return Enumerable.Empty<KBObject>();
            }
        }
    }
}

namespace Artech.Common.Helpers.GDI
{
    /// <summary>Sizes scaled to the screen's DPI (the stand-in's screen is 96 DPI: no scaling).</summary>
    public static class ScreenDPI
    {
        public static float Scale { get; set; } = 1f;
        public static Size DefaultImageSize => GetSize(16, 16);
        public static Size LargeImageSize => GetSize(32, 32);
        public static int ScaleWidth(int width) => (int)Math.Round(width * Scale);
        public static Size GetSize(int width, int height) => new Size(ScaleWidth(width), (int)Math.Round(height * Scale));
    }
}

namespace Artech.Genexus.Common
{
    /// <summary>The part types of the GeneXus objects.</summary>
    public static class PartType
    {
        public static readonly Guid Procedure = Parts.ProcedurePart.PartType;
    }
}

namespace Artech.Genexus.Common.Location
{
    /// <summary>A position (line, column; 1-based) in a part of an object.</summary>
    public class SourceCodePosition
    {
        public SourceCodePosition(KBObject obj, Guid part, int line, int column)
        {
            Object = obj;
            Part = part;
            Line = line;
            Column = column;
        }

        public KBObject Object { get; }
        public Guid Part { get; }
        public int Line { get; }
        public int Column { get; }
    }
}

namespace Artech.Genexus.Common.Services
{
    /// <summary>The IDE's GeneXus services: the build service (the stand-in has no generator, so nothing is ever building).</summary>
    public static class GenexusUIServices
    {
        public static bool IsBuildAvailable => Build != null;
        public static UIBuildService Build { get; } = new UIBuildService();
    }

    public class UIBuildService
    {
        public bool IsBuilding { get; private set; }

        /// <summary>Cancels the running build and tells the subscribers (Genexus/BuildCanceled).</summary>
        public void Cancel()
        {
            if (!IsBuilding)
                return;
            IsBuilding = false;
            KBModel model = KnowledgeBase.Current?.DesignModel;
            Microsoft.Practices.CompositeUI.EventBroker.EventTopics.Fire("event://Genexus/BuildCanceled", this, new Artech.Architecture.Common.Events.BuildEventArgs(model, model?.Environment.TargetModel));
        }
    }
}

namespace Artech.Common.Diagnostics
{
    /// <summary>An error to show to the user.</summary>
    public class GxException : Exception
    {
        public GxException(string message) : base(message) { }
    }
}

namespace Artech.Common.Location { internal static class NamespacePlaceholder { } }
namespace Artech.Architecture.BL.Framework.Helpers.Synchronization { internal static class NamespacePlaceholder { } }
namespace Artech.Architecture.UI.Framework.Client { internal static class NamespacePlaceholder { } }
namespace Artech.Common.Helpers.Strings { internal static class NamespacePlaceholder { } }
namespace Artech.Common.Helpers.Reflection { internal static class NamespacePlaceholder { } }
namespace Artech.Genexus.Common.Visualization { internal static class NamespacePlaceholder { } }
namespace Artech.Genexus.Common.Parts.UserControl { internal static class NamespacePlaceholder { } }
namespace Artech.Architecture.Common.Helpers { internal static class NamespacePlaceholder { } }
