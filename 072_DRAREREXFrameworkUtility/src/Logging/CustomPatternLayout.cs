/*
 * A pattern layout whose logger conversion uses CustomLoggerPatternConverter instead of the
 * log4net default.
 */
using log4net.Layout;

namespace DRAREREX.Framework.Utility.Logging
{
    public class CustomPatternLayout : PatternLayout
    {
        public CustomPatternLayout()
        {
            AddConverter("logger", typeof(CustomLoggerPatternConverter));
        }
    }
}
