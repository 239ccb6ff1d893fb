// Stand-in for Avgx.Bugslayer.Logging.Log, an outside logging library that no registry serves:
// only the members the heat-map data access calls, writing to the System.Diagnostics.Trace listeners.
using System;
using System.Diagnostics;

namespace Avgx.Bugslayer.Logging
{
    public static class Log
    {
        public static void Error(string message)
        {
            Trace.TraceError(message);
        }

        public static void Error(Exception exception, string message)
        {
            Trace.TraceError("{0} {1}", message, exception);
        }
    }
}
