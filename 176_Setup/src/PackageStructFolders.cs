using System.Windows.Forms;

namespace Setup
{
    class PackageStructFolders
    {
        /// <summary>
        /// Возвращает полный путь к каталогу, в котором содержится дистрибутив с продуктом.
        /// </summary>
        public static string ResourcePath
        {
            get
            {
                return System.IO.Path.Combine(Application.StartupPath, Constants.ResourceFolderName);
            }
        }
        /// <summary>
        /// Возвращает полный путь к файлам локализации.
        /// </summary>
        public static string LanguagesPath
        {
            get
            {
                return System.IO.Path.Combine(Application.StartupPath, "Languages");
            }
        }
    }
}
