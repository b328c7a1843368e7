// Stand-in for GeneXus.Utils.GXUtil of the GeneXus .NET runtime (error logging of generated code).
using System;

namespace GeneXus.Utils
{
    public static class GXUtil
    {
        /// <summary>Logs an exception of a submitted object (there is no Windows event log here: it goes to the error output).</summary>
        public static void SaveToEventLog(string source, Exception e)
        {
            Console.Error.WriteLine($"{source}: {e}");
        }
    }
}
