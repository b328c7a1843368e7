// Stand-in for the IDE path helper of the GeneXus SDK (Artech.Common.Helpers.IO): where the IDE runs from and where its packages live.
using System;
using System.IO;

namespace Artech.Common.Helpers.IO
{
    public static class PathHelper
    {
        private static string startupPath;
        private static string packagesPath;

        /// <summary>The IDE's folder; by default the folder of the running program. A host may set it.</summary>
        public static string StartupPath
        {
            get { return startupPath ?? AppDomain.CurrentDomain.BaseDirectory; }
            set { startupPath = value; }
        }

        /// <summary>The IDE's packages folder; by default "Packages" under StartupPath. A host may set it.</summary>
        public static string PackagesPath
        {
            get { return packagesPath ?? Path.Combine(StartupPath, "Packages"); }
            set { packagesPath = value; }
        }
    }
}
