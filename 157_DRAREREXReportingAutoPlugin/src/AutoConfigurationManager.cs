/*
 * Reads and writes map-service keys stored as appSettings in a configuration file under the
 * application's App_Data/Auto folder. The constructor opens that configuration once and keeps it
 * in a field. Every key property reads from and writes to that same in-memory object, so setters
 * change nothing on disk until Save is called. Getters return an empty string when a key is
 * absent. Setters add the key if it is missing, or overwrite its value otherwise.
 */
using System.Configuration;
using System.Web.Configuration;

namespace DRAREREX.Reporting.AutoPlugin
{
    /// <summary>
    /// Класс для работы с конфигурационными параметрами плагина. 
    /// </summary>
    public class AutoConfigurationManager
    {
        private static string configVirtualPath
        {
            get
            {
                // Trimming the trailing slash keeps a single separator for both a root path and a
                // named one: "/" becomes "/App_Data/Auto/", and "/app" becomes
                // "/app/App_Data/Auto/".
                return System.Web.HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/App_Data/Auto/";
            }
        }

        /// <summary>
        /// These are the appSettings entry names used by the key properties; UseKey uses its
        /// literal entry name instead.
        /// </summary>
        private static string YANDEX_API_KEY = "YandexAPIKey";
        private static string YANDEX_API_GEOCODE_KEY = "YandexAPIGeocodeKey";
		private static string GOOGLE_API_KEY = "GoogleAPIKey";

        private Configuration _configurationFile;

        /// <summary>
        /// Yandex API можно указать ключ или оставить пустым
        /// </summary>
        public string YandexAPIKey
        {
            get
            {
                // A missing entry yields an empty string rather than null, so callers can treat
                // absent and blank keys alike.
                if (_configurationFile.AppSettings.Settings[YANDEX_API_KEY] == null)
                    return "";
                return _configurationFile.AppSettings.Settings[YANDEX_API_KEY].Value;
            }
            set
            {
                // A missing entry must be added, because setting Value through the indexer would
                // dereference a null element.
                if (_configurationFile.AppSettings.Settings[YANDEX_API_KEY] == null)
                    _configurationFile.AppSettings.Settings.Add(YANDEX_API_KEY, value);
                else
                    _configurationFile.AppSettings.Settings[YANDEX_API_KEY].Value = value;
            }
        }

        /// <summary>
        /// Yandex API для Geo кодирования ключ
        /// </summary>
        public string YandexAPIGeocodeKey
        {
            get
            {
                if (_configurationFile.AppSettings.Settings[YANDEX_API_GEOCODE_KEY] == null)
                    return "";
                return _configurationFile.AppSettings.Settings[YANDEX_API_GEOCODE_KEY].Value;
            }
            set
            {
                if (_configurationFile.AppSettings.Settings[YANDEX_API_GEOCODE_KEY] == null)
                    _configurationFile.AppSettings.Settings.Add(YANDEX_API_GEOCODE_KEY, value);
                else
                    _configurationFile.AppSettings.Settings[YANDEX_API_GEOCODE_KEY].Value = value;
            }
        }

	    /// <summary>
		/// Google API можно указать ключ или оставить пустым
		/// </summary>
		public string GoogleAPIKey
		{
			get
			{
				if (_configurationFile.AppSettings.Settings[GOOGLE_API_KEY] == null)
					return "";
				return _configurationFile.AppSettings.Settings[GOOGLE_API_KEY].Value;
			}
			set
			{
				if (_configurationFile.AppSettings.Settings[GOOGLE_API_KEY] == null)
					_configurationFile.AppSettings.Settings.Add(GOOGLE_API_KEY, value);
				else
					_configurationFile.AppSettings.Settings[GOOGLE_API_KEY].Value = value;
			}
		}

        /// <summary>
        /// Используемый ключ карт Yandex или Google
        /// </summary>
		public string UseKey
		{
			get
			{
				if (_configurationFile.AppSettings.Settings["UseKey"] == null)
					return "";
				return _configurationFile.AppSettings.Settings["UseKey"].Value;
			}
			set
			{
				if (_configurationFile.AppSettings.Settings["UseKey"] == null)
					_configurationFile.AppSettings.Settings.Add("UseKey", value);
				else
					_configurationFile.AppSettings.Settings["UseKey"].Value = value;
			}
		}

        /// <summary>
        /// Конструктор, который открывает конфигурационный файл.
        /// </summary>
        public AutoConfigurationManager()
		{
            _configurationFile = WebConfigurationManager.OpenWebConfiguration(configVirtualPath);
        }
	

        /// <summary>
        /// Сохраняет изменения в конфигурационном файле.
        /// </summary>
        public void Save()
        {
            // Minimal mode writes only modified properties, so Save must follow the setters for
            // their changes to reach the file.
            _configurationFile.Save(ConfigurationSaveMode.Minimal);
        }
    }
}
