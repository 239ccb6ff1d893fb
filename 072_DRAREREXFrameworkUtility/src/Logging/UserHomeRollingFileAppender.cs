/*
 * A rolling file appender that writes to a Logs folder under the application data folder and adds
 * the application's suffix to file names. Setting File first inserts the suffix from
 * IApplicationEnvironment before the extension, then combines the result with LogsFolderPath. E.g.
 * with suffix _2, app.log becomes app_2.log inside the Logs folder. With no registered environment
 * or an empty suffix, the name is left unchanged.
 */
using System.IO;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using log4net.Appender;

namespace DRAREREX.Framework.Utility.Logging
{
    public class UserHomeRollingFileAppender : RollingFileAppender
    {
        const string LOGS_FOLDER = "Logs";

        public override string File
        {
            get => base.File;
            set
            {
                var actualFile = createFileNameWithSuffix(value);
                base.File = getAbsoluteLogFilePath(actualFile);
            }
        }

        /// <summary>
        /// Exposes the base appender's protected rollover renaming, so backups of another file name
        /// are shifted using this appender's roll settings.
        /// </summary>
        public void RollOverRenameExternalFile(string fileName)
        {
            RollOverRenameFiles(fileName);
        }

        public static string LogsFolderPath => Path.Combine(UI.Utility.ConfigurationStorage.GetAppDataFolderPath(), LOGS_FOLDER);

        static string getAbsoluteLogFilePath(string value)
        {
            return Path.Combine(LogsFolderPath, value);
        }
        
        static string createFileNameWithSuffix(string value)
        {
            var appEnvironment = ServiceLocator.GetInstanceOrDefault<IApplicationEnvironment>();
           
            return appEnvironment != null && !string.IsNullOrEmpty(appEnvironment.ApplicationSuffix) 
                ? $"{Path.GetFileNameWithoutExtension(value)}{appEnvironment.ApplicationSuffix}{Path.GetExtension(value)}" 
                : value;
        }
    }
}
