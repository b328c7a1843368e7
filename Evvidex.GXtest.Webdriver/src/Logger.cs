/*
 * Keeps a single process-wide logger, created on the first GetLogger call, that writes messages to
 * the console. The level set through SetLevel decides which of the Log methods print.
 */
using System;

namespace Evvidex.GXtest.Webdriver
{
    internal class Logger
    {
        private static Logger instance;
        /// <summary>
        /// Defaults to Info, so debug output stays hidden until SetLevel is called with Debug.
        /// </summary>
        private LogLevel logLevel = LogLevel.Info;
        private Logger()
        {

        }
        public static Logger GetLogger()
        {
            if (instance == null)
            {
                instance = new Logger();
            }
            return instance;
        }
        internal enum LogLevel
        {
            Debug = 1,
            Info = 2,
            Warn = 3,
            Error = 4,
            Off = 5
        }
        internal void SetLevel(LogLevel value)
        {
            logLevel = value;
        }
        internal void LogDebug(string message)
        {
            // Prints only when the level is exactly Debug, and is the only output that carries a
            // timestamp.
            if(logLevel == LogLevel.Debug) Console.WriteLine($"{DateTime.Now:hh:mm:ss.fff} DEBUG: {message}");
        }
        internal void LogInfo(string message)
        {
            if (logLevel <= LogLevel.Info) Console.WriteLine("Info: " + message);
        }
        internal void LogWarn(string message)
        {
            if(logLevel <= LogLevel.Warn) Console.WriteLine("Warning: " + message);
        }
        internal void LogError(string message)
        {
            // Errors print at every level except Off.
            if (logLevel < LogLevel.Off) Console.WriteLine("Error: " + message);
        }

        internal void LogCommand(string message)
        {
            // Commands ignore the level threshold and are silenced only by Off.
            if (logLevel != LogLevel.Off) Console.WriteLine("Command " + message);
        }
    }
    
}
