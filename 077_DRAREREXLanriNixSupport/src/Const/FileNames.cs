namespace DRAREREX.LanriNix.Support.Const
{
    static class FileNames
    {
        /// <summary>
        /// These names are combined with report folders to form the output files placed in the
        /// archive.
        /// </summary>
        public const string MODULES_VERSION_FILE = "modules_version.csv";
        public const string PRODUCT_VERSION_FILE = "product_version.txt";

        /// <summary>
        /// Имя файла со списком файлов установленной версии 
        /// </summary>
        public const string ORIGINAL_VERSIONS_FILENAME = "OriginalFileVersions.xml";
        /// <summary>
        /// Имя файла с отличной от плановой версией файлов
        /// </summary>
        public const string CHANGED_VERSIONS_FILENAME = "NotAppropriateFileVersions.txt";
        /// <summary>
        /// Имя файла со списком установленных в системе программ
        /// </summary>
        public const string INSTALLED_PROGRAMS_FILENAME = "InstalledProgramsInformation.csv";
    }
}
