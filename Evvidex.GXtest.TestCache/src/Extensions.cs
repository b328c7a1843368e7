/*
 * Runs a given action on each element of a sequence, in enumeration order.
 */
using System.Collections.Generic;

internal static class Extensions
{
	public static void ForEach<T>(this IEnumerable<T> ie, System.Action<T> action)
    {
        foreach (var i in ie)
        {
            action(i);
        }
    }
}
