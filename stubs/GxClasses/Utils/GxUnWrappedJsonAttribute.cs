// Stand-in for GeneXus.Utils.GxUnWrappedJsonAttribute of the GeneXus .NET runtime (marks REST types sent without a wrapper).
using System;

namespace GeneXus.Utils
{
    [AttributeUsage(AttributeTargets.Class)]
    public class GxUnWrappedJsonAttribute : Attribute
    {
    }
}
