/*
 * Process and object helpers used across the program. It can kill processes through Windows
 * Management Instrumentation (WMI) parent-child lookups, log to the console, check for null, and
 * deep-clone through binary serialization.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime.Serialization.Formatters.Binary;

namespace Evvidex.GXtest.Common.Utils
{
    public static class Utils
    {
        public static void NullCheckObjectAndThrowException(object @object, string exceptionMessage)
        {
            if (@object == null)
            {
                throw new Exception(exceptionMessage);
            }
        }

        /// <summary>
        /// Kills only the processes with the given name whose parent is the current process. Any
        /// exception, including one from the parent lookup, ends the whole loop and is printed
        /// instead of thrown.
        /// </summary>
        public static void KillProcesses(string name)
        {
            try
            {
                int myPid = Process.GetCurrentProcess().Id;
                foreach (Process process in Process.GetProcessesByName(name))
                {
                    if (GetParentProcessId(process.Id) == myPid)
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("error: killing '" + name + "' processes => " + ex.Message);
            }
        }

        /// <summary>
        /// Walks the tree depth-first, killing each child's descendants before the child and the
        /// given process last; pid 0 is ignored.
        /// </summary>
        public static void KillProcessAndChildren(int pid)
        {
            if (pid == 0)
            {
                return;
            }
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(String.Format("Select * From Win32_Process Where ParentProcessID={0}", pid));
            ManagementObjectCollection moc = searcher.Get();
            foreach (ManagementObject mo in moc)
            {
                KillProcessAndChildren(Convert.ToInt32(mo["ProcessID"]));
            }
            try
            {
                Process proc = Process.GetProcessById(pid);
                proc.Kill();
            }
            catch (ArgumentException)
            {
                // Process already exited.
            }
        }

        /// <summary>
        /// An empty level omits the "level: " prefix.
        /// </summary>
        public static void Log(string logLevel, string context, string msg)
        {
            if (string.IsNullOrEmpty(logLevel))
            {
                Console.WriteLine(context + " -> " + msg);
            }
            else
            {
                Console.WriteLine(logLevel + ": " + context + " -> " + msg);
            }
        }

        private static int GetParentProcessId(int processId)
        {
            string query = "SELECT ParentProcessId " +
                           "FROM Win32_Process " +
                           "WHERE ProcessId = " + processId;
            using (var searcher = new ManagementObjectSearcher("root\\CIMV2", query))
            {
                // Reads the first WMI row; ParentProcessId is a uint and is cast to int.
                var results = searcher.Get().GetEnumerator();
                results.MoveNext();
                var queryObj = results.Current;
                var parentId = (uint)queryObj.GetPropertyValue("ParentProcessId");
                return (int)parentId;
            }
        }
        /// <summary>
        /// Uses a MemoryStream and Serialization to create another and independent instance, so if the source object is modified the new object won't be replaced
        /// Used for IOData
        /// </summary>
        /// <typeparam name="T">Type of the object</typeparam>
        /// <param name="obj">The object</param>
        /// <returns>A deep clone of the object</returns>
        public static T DeepClone<T>(this T obj)
        {
            // The object graph is serialized into memory and read back after rewinding to position
            // 0. BinaryFormatter requires each type in the graph to be marked serializable and
            // throws otherwise.
            using var ms = new MemoryStream();
            var formatter = new BinaryFormatter();
            formatter.Serialize(ms, obj);
            ms.Position = 0;

            return (T)formatter.Deserialize(ms);
        }
    }
}
