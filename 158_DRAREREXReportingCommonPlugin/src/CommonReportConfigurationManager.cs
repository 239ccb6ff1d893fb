using System.Configuration;
using System.Web.Configuration;

namespace DRAREREX.Reporting.CommonPlugin
{
    /// <summary>
    /// Configuration values of the Common plug-in, kept in the App_Data/Common/ web.config of the application: how
    /// the change protocols (objects and persons) read access levels from the changes, and whether long changes are
    /// cut in Excel. Each is a switch named as its property, off until saved on; written values stay in memory until
    /// Save.
    /// </summary>
    public class CommonReportConfigurationManager
    {
        private static string configVirtualPath
        {
            get { return System.Web.HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/App_Data/Common/"; }
        }

        private readonly Configuration _configurationFile;

        public CommonReportConfigurationManager()
        {
            _configurationFile = WebConfigurationManager.OpenWebConfiguration(configVirtualPath);
        }

        public bool ParseLevelsInUpdateReportProtocol { get { return get("ParseLevelsInUpdateReportProtocol"); } }

        public bool CombineLevelsColumnsInUpdateReportProtocol { get { return get("CombineLevelsColumnsInUpdateReportProtocol"); } }

        public bool AddPermanentLevelsAccessColumnInUpdateReportProtocol { get { return get("AddPermanentLevelsAccessColumnInUpdateReportProtocol"); } }

        public bool CutDataInExcelInUpdateReportProtocol { get { return get("CutDataInExcelInUpdateReportProtocol"); } }

        public bool ParseLevelsInUpdateReportPerson { get { return get("ParseLevelsInUpdateReportPerson"); } }

        public bool CombineLevelsColumnsInUpdateReportPerson { get { return get("CombineLevelsColumnsInUpdateReportPerson"); } }

        public bool AddPermanentLevelsAccessColumnInUpdateReportPerson { get { return get("AddPermanentLevelsAccessColumnInUpdateReportPerson"); } }

        /// <summary>
        /// Sets the switch of that name (the settings page posts each as it is ticked).
        /// </summary>
        public void Update(string key, bool value)
        {
            if (_configurationFile.AppSettings.Settings[key] == null)
                _configurationFile.AppSettings.Settings.Add(key, value.ToString());
            else
                _configurationFile.AppSettings.Settings[key].Value = value.ToString();
        }

        public void Save()
        {
            _configurationFile.Save(ConfigurationSaveMode.Minimal);
        }

        private bool get(string key)
        {
            bool value;
            var setting = _configurationFile.AppSettings.Settings[key];
            return setting != null && bool.TryParse(setting.Value, out value) && value;
        }
    }
}
