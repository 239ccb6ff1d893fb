/*
 * Reads and writes one integer setting stored under the key "listViewNumber" in the appSettings of
 * a web configuration kept in the site's App_Data/General folder. The constructor opens that
 * configuration once, and ListViewNumber works on that in-memory copy. Changes reach disk only
 * when Save is called afterwards.
 */
using System.Configuration;
using System.Web;
using System.Web.Configuration;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Code
{
    /// <summary>
    /// Управление конфигурируемыми параметрами web-сайта
    /// </summary>
    public class GeneralConfigurationManager
    {
        #region Fields

        /// <summary>
        /// Файл конфигурации General
        /// </summary>
        private Configuration _configurationFile;

        /// <summary>
        /// Ключ для каждого параметра в файле конфигурации
        /// </summary>
        private static string LISTVIEW_NUMBER = "listViewNumber";

        #endregion

        #region Constructors

        /// <summary>
        /// Инициализация конструктора
        /// </summary>
        public GeneralConfigurationManager()
        {
            _configurationFile = WebConfigurationManager.OpenWebConfiguration(configVirtualPath);
        }

        #endregion

        #region Properties

       
        /// <summary>
        ///Путь к файлу конфигурации
        /// </summary>
        private static string configVirtualPath
        {
            get
            {
                // Trimming the trailing slash avoids a double slash: a root path "/" gives
                // "/App_Data/General/", and "/site" gives "/site/App_Data/General/".
                return HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/App_Data/General/";
            }
        }

        /// <summary>
        /// Представление отчетов в виде списка
        /// </summary>
        public int ListViewNumber
        {
            get
            {
                // When the key is absent, the getter returns 0 instead of failing.
                if (_configurationFile.AppSettings.Settings[LISTVIEW_NUMBER] == null)
                {
                    return 0;
                }
                else
                {
                    // int.Parse throws a FormatException if the stored value is not a valid
                    // integer.
                    return int.Parse( _configurationFile.AppSettings.Settings[LISTVIEW_NUMBER].Value );
                }
            }

            set
            {
                // The indexer returns null for an absent key, so a new entry must be added because
                // there is no Value to assign to.
                if (_configurationFile.AppSettings.Settings[LISTVIEW_NUMBER] == null)
                {
                    _configurationFile.AppSettings.Settings.Add(LISTVIEW_NUMBER, value.ToString());
                    return;
                }
                _configurationFile.AppSettings.Settings[LISTVIEW_NUMBER].Value = value.ToString();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///Сохранение параметров
        /// </summary>
        public void Save()
        {
            // Minimal mode writes only the settings that differ from inherited values.
            _configurationFile.Save(ConfigurationSaveMode.Minimal);
        }

        #endregion
    }
}
