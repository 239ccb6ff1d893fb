/*
 * Combines the configured log file name with the folder returned by RegistryHelper.GetNgpLogsPath,
 * and the getter returns the combined path. As with Path.Combine, an absolute value replaces the
 * folder.
 */
using System.IO;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using log4net.Appender;

namespace DRAREREX.Framework.Utility.Logging
{
    class NgpLogsRollingFileAppender: RollingFileAppender
    {
        public override string File
        {
            get => base.File;
            set
            {
                var logsFolderPath = RegistryHelper.GetNgpLogsPath();
                base.File = Path.Combine(logsFolderPath, value);
            }
        }
    }
}
