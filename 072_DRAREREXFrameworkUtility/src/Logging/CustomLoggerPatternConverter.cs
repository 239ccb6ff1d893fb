/*
 * Renders the log4net logger pattern as the logger name in brackets followed by a space, or as
 * nothing for the logger named APP.
 */
using log4net.Core;
using log4net.Layout.Pattern;

namespace DRAREREX.Framework.Utility.Logging
{
    public sealed class CustomLoggerPatternConverter : NamedPatternConverter
    {
        protected override string GetFullyQualifiedName(LoggingEvent loggingEvent)
        {
            if (loggingEvent.LoggerName != "APP")
            {
                return "[" + loggingEvent.LoggerName + "] ";
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
