// Stand-in for GeneXus.Application.GxContext of the GeneXus .NET runtime (execution context of generated objects).
using System;
using System.IO;
using GeneXus.Utils;

namespace GeneXus.Application
{
    public class GxContext : IGxContext
    {
        string theme = string.Empty;

        public GxContext()
        {
            localUtil = new LocalUtil();
        }

        public short Gx_err { get; set; }

        public LocalUtil localUtil { get; }

        public void SetDefaultTheme(string theme)
        {
            this.theme = theme;
        }

        /// <summary>A submitted object runs with the settings of the context that submits it.</summary>
        public void SetSubmitInitialConfig(IGxContext context)
        {
            if (context is GxContext other)
                theme = other.theme;
        }

        /// <summary>The stand-in opens no data-store connections, so there is none to close.</summary>
        public void CloseConnections()
        {
        }

        public void StatusMessage(string message)
        {
            Console.WriteLine(message);
        }

        /// <summary>The application's folder: the working directory (the web folder), ending with a separator.</summary>
        public string GetPhysicalPath()
        {
            string path = Directory.GetCurrentDirectory();
            return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
        }
    }
}
