/*
 * Supplies fallback rolling limits of 10 backup files and a maximum file size of 10, as a new
 * object on every read.
 */
namespace DRAREREX.Application.LogRotateService
{
    public static class LogRollingDefaultSetting
    {
        public const int MAX_SIZE_ROLL_BACKUPS = 10;
        public const int MAX_FILE_SIZE = 10;
        public static LogRollingSettings Settings
        {
            get { return new LogRollingSettings
            {
                BackupFilesCount =  MAX_SIZE_ROLL_BACKUPS,
                MaxFileSize = MAX_FILE_SIZE
            }; }
        }

    }
}
