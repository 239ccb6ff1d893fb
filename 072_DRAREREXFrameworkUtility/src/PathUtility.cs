using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Paths of the application's own programs and helpers for building file names.
    /// </summary>
    public static class PathUtility
    {
        /// <summary>
        /// Longest file name, without folder, that GetShortenFileName leaves; it keeps room for a
        /// uniqueness suffix and an extension within the file system's 255 limit.
        /// </summary>
        private const int MAX_SHORTEN_FILE_NAME_LENGTH = 200;

        /// <summary>
        /// The folder the application's executables were started from.
        /// </summary>
        public static string AppBaseDirectory => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The utilities (license tool, package installer, ...) are installed beside the main program.
        /// </summary>
        public static string GetUtilitiesBinDir()
        {
            return AppBaseDirectory;
        }

        public static string GetUtilityPath(string utilityFileName)
        {
            return Path.Combine(GetUtilitiesBinDir(), utilityFileName);
        }

        public static string GetMainProgramPath()
        {
            return Path.Combine(AppBaseDirectory, GlobalConsts.MainProgramFileName);
        }

        /// <summary>
        /// Joins a folder and a name; a folder on an SMB share is joined with the backslash whatever
        /// the local system uses.
        /// </summary>
        public static string Combine(bool isSmbShare, string path, string fileName)
        {
            if (!isSmbShare)
            {
                return Path.Combine(path, fileName);
            }
            return path.TrimEnd('\\', '/') + "\\" + fileName.TrimStart('\\', '/');
        }

        /// <summary>
        /// The folder part of a path, with or without a separator at its end.
        /// </summary>
        public static string GetDirectoryName(string path, bool withEndingSeparator)
        {
            var directory = Path.GetDirectoryName(path) ?? string.Empty;
            directory = directory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return withEndingSeparator ? directory + Path.DirectorySeparatorChar : directory;
        }

        /// <summary>
        /// Every character the file system refuses in a file name becomes an underscore.
        /// </summary>
        public static string ReplaceInvalidFileNameChars(this string fileName)
        {
            var invalidChars = Path.GetInvalidFileNameChars();
            return new string(fileName.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// Cuts a file name down to MAX_SHORTEN_FILE_NAME_LENGTH characters; shorter names are kept.
        /// </summary>
        public static string GetShortenFileName(this string fileName)
        {
            return fileName.Length <= MAX_SHORTEN_FILE_NAME_LENGTH ? fileName : fileName.Substring(0, MAX_SHORTEN_FILE_NAME_LENGTH);
        }

        /// <summary>
        /// Returns fileName if isUnique accepts its full path in the folder, else the first name
        /// with a numbered suffix before the extension that it accepts, e.g. "a(1).avi" for the
        /// suffix format "({0})".
        /// </summary>
        public static string GetUniqueFileName(string folder, string fileName, Func<string, bool> isUnique, string suffixFormat)
        {
            var candidate = fileName;
            var name = Path.GetFileNameWithoutExtension(fileName);
            var extension = Path.GetExtension(fileName);
            for (var number = 1; !isUnique(Path.Combine(folder, candidate)); number++)
            {
                candidate = name + string.Format(suffixFormat, number) + extension;
            }
            return candidate;
        }
    }
}
