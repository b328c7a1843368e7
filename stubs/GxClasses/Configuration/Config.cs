// Stand-in for the GeneXus runtime configuration (GeneXus.Configuration.Config): settings given on the command line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeneXus.Configuration
{
    public static class Config
    {
        private static readonly Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Takes the "/name:value" (or "/name") arguments as settings and leaves the others in args.</summary>
        public static void ParseArgs(ref string[] args)
        {
            if (args == null)
                return;
            List<string> rest = new List<string>();
            foreach (string arg in args)
            {
                if (arg != null && arg.Length > 1 && arg[0] == '/')
                {
                    int colon = arg.IndexOf(':');
                    string name = colon > 0 ? arg.Substring(1, colon - 1) : arg.Substring(1);
                    lock (settings)
                        settings[name] = colon > 0 ? arg.Substring(colon + 1) : string.Empty;
                }
                else
                {
                    rest.Add(arg);
                }
            }
            args = rest.ToArray();
        }

        public static bool GetValueOf(string name, out string value)
        {
            lock (settings)
                return settings.TryGetValue(name, out value);
        }
    }
}
