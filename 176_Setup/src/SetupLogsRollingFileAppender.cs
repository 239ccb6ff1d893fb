/*
 * Sends each log file to the setup temp directory, adding a fixed prefix to the configured file
 * name.
 */
using log4net.Appender;
using System.IO;

namespace Setup
{
    public class SetupLogsRollingFileAppender : RollingFileAppender
    {
        public override string File
        {
            get
            {
                return base.File;
            }
            set
            {
                base.File = Path.Combine(Constants.TEMP_DIR, "Zoobla  " + value);
            }
        }
    }
}
