// Stand-in for GeneXus.GXLogging of the GeneXus .NET runtime (log helpers over log4net).
using log4net;

namespace GeneXus
{
    public static class GXLogging
    {
        public static void Debug(ILog log, string message)
        {
            if (log.IsDebugEnabled)
                log.Debug(message);
        }
    }
}
