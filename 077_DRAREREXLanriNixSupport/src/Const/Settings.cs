using DRAREREX.Framework.Utility;

namespace DRAREREX.LanriNix.Support.Const
{
    static class Settings
    {
        /// <summary>
        /// Максимальное время выполнения команды в cmd 
        /// </summary>
        public const int PROCESS_EXECUTION_TIMEOUT = 60000;
        /// <summary>
        /// Максимальное время выполнения команды в cmd для процессов, длительность которых варьируется от 1 до 5 минут
        /// </summary> 
        public const int PROCESS_EXECUTION_MEDIUM_TIMEOUT = 300000;
        /// <summary>
        /// Максимальное время выполнения команды в cmd для процессов, длительность которых варьируется от 1 до 10 минут
        /// </summary> 
        public const int PROCESS_EXECUTION_LONG_TIMEOUT = 600000;
        /// <summary>
        /// Расширения файлов
        /// </summary>
        internal static readonly string[] INSTALLED_FILE_MASK = { FileFilterHelper.GetFilesMask(new string []{"exe"}), FileFilterHelper.GetFilesMask(new string[] { "dll" }) };
    }
}
