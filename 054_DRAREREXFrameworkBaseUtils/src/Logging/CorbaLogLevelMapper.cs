/*
 * Converts framework log levels to integer codes in which a higher number means more output, and
 * parses level names into LogLevel values, accepting ALL as an extra name.
 */
using System;

namespace DRAREREX.Framework.BaseUtils.Logging
{
    public static class CorbaLogLevelMapper
    {
        #region ToCorbaInt

        public static int ToCorbaInt(this LogLevel logLevel)
        {
            switch (logLevel)
            {
                // MAX and TRACE both give 100, so the mapping cannot be reversed uniquely; OFF and
                // any undefined enum value both give 0.
                case LogLevel.MAX: return 100;
                case LogLevel.TRACE: return 100;
                case LogLevel.DEBUG: return 50;
                case LogLevel.INFO: return 40;
                case LogLevel.WARN: return 20;
                case LogLevel.ERROR: return 10;
                case LogLevel.OFF: return 0;
                default: return 0;
            }
        }

        #endregion

        #region TryParse...

        public static bool TryParseFrameworkLogLevel(string logLevelName, out LogLevel logLevel)
        {
            // ALL is checked first, ignoring case, because it is not an enum member name; it maps
            // to TRACE.
            if (string.Equals(logLevelName, "ALL", StringComparison.OrdinalIgnoreCase))
            {
                logLevel = LogLevel.TRACE;
                return true;
            }

            // With ignoreCase set, any casing parses, e.g. "warn" gives WARN; a null or unknown
            // name returns false.
            return Enum.TryParse(logLevelName, true, out logLevel);
        }

        #endregion
    }
}
