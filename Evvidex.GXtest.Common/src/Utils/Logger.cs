using System.Diagnostics;

namespace Evvidex.GXtest.Common.Utils
{
    public static class Logger
    {
        public static void LogIfDebug(string message)
        {
            Debug.WriteLine(message);
        }
    }
}
