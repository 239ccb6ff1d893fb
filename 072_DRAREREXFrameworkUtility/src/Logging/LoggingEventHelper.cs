/*
 * Creates log4net events for one fixed logger name. It passes this helper's type as the caller
 * boundary, so location info is taken from the frame above it. It also copies the current Fix
 * flags onto each event so those fields are captured when the event is created.
 */
using System;
using log4net.Core;

namespace DRAREREX.Framework.Utility.Logging
{
    public class LoggingEventHelper
    {
        static readonly Type HelperType = typeof(LoggingEventHelper);
        readonly string loggerName;
        public FixFlags Fix { get; set; }

        public LoggingEventHelper(string loggerName, FixFlags fix)
        {
            this.loggerName = loggerName;
            Fix = fix;
        }

        public LoggingEvent CreateLoggingEvent(Level level, string message, Exception exception)
        {
            return new LoggingEvent(HelperType, null, loggerName, level, message, exception)
            {
                Fix = Fix,
            };
        }
    }
}
