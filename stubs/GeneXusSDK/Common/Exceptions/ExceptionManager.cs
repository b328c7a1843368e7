// Stand-in for the exception log of the GeneXus SDK (Artech.Common.Exceptions): writes what is logged to stderr.
using System;

namespace Artech.Common.Exceptions
{
    public static class ExceptionManager
    {
        public static void LogException(Exception exception)
        {
            LogException(null, exception);
        }

        public static void LogException(string message, Exception exception)
        {
            Console.Error.WriteLine("[exception] " + (string.IsNullOrEmpty(message) ? string.Empty : message + ": ") + exception);
        }
    }
}
