// Stand-in for the GeneXus runtime configuration (GeneXus.Configuration.Config): settings given on the command line.
using System.Collections.Generic;

namespace GeneXus.Configuration
{
    public static class Config
    {
        /// <summary>Takes the "/name:value" (or "/name") arguments, the runtime's settings, out of args and leaves the others.</summary>
        public static void ParseArgs(ref string[] args)
        {
            if (args == null)
                return;
            List<string> rest = new List<string>();
            foreach (string arg in args)
            {
                if (!(arg != null && arg.Length > 1 && arg[0] == '/'))
                    rest.Add(arg);
            }
            args = rest.ToArray();
        }
    }
}
