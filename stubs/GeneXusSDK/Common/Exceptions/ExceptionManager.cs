// Stand-in for the exception log of the GeneXus SDK (Artech.Common.Exceptions): keeps what was logged and writes it to stderr.
using System;
using System.Collections.Generic;

namespace Artech.Common.Exceptions
{
    public static class ExceptionManager
    {
        private static readonly List<Exception> logged = new List<Exception>();

        public static IReadOnlyList<Exception> Logged { get { lock (logged) return logged.ToArray(); } }

        public static void LogException(Exception exception)
        {
            LogException(null, exception);
        }

        public static void LogException(string message, Exception exception)
        {
            lock (logged)
                logged.Add(exception);
            Console.Error.WriteLine("[exception] " + (string.IsNullOrEmpty(message) ? string.Empty : message + ": ") + exception);
        }
    }
}
