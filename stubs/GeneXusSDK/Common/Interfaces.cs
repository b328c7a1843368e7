// Stand-in for small interfaces and helpers of the GeneXus SDK (Artech.Common) that KB elements implement or call.
using System;

namespace Artech.Common
{
    /// <summary>An element that belongs to a model.</summary>
    public interface IModelable
    {
    }

    /// <summary>An element that describes itself.</summary>
    public interface IDescriptive
    {
    }

    public static class WeakReferenceExtensions
    {
        public static T GetTarget<T>(this WeakReference<T> reference) where T : class
        {
            return reference != null && reference.TryGetTarget(out T target) ? target : null;
        }
    }
}
