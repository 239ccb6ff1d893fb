using System.Configuration;
using System.Web.Configuration;

namespace DRAREREX.Reporting.AccessManager
{
    /// <summary>
    /// Configuration values of the AccessManager plug-in, kept in the App_Data/AccessManager/ web.config of the
    /// application; written values stay in memory until Save.
    /// </summary>
    public class AccessManagerConfigurationManager
    {
        private static string configVirtualPath
        {
            get { return System.Web.HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/App_Data/AccessManager/"; }
        }

        private static string WHERE_ARE_WALKING_REPORT_PAGE_COUNT = "WhereAreWalkingReportPageCount";

        private Configuration _configurationFile;

        public AccessManagerConfigurationManager()
        {
            _configurationFile = WebConfigurationManager.OpenWebConfiguration(configVirtualPath);
        }

        /// <summary>
        /// Rows on one page of the "Where are walking" report; 1000, the page size the report itself defaults to,
        /// until one is saved.
        /// </summary>
        public int WhereAreWalkingReportPageCount
        {
            get
            {
                if (_configurationFile.AppSettings.Settings[WHERE_ARE_WALKING_REPORT_PAGE_COUNT] == null)
                    return 1000;
                return int.Parse(_configurationFile.AppSettings.Settings[WHERE_ARE_WALKING_REPORT_PAGE_COUNT].Value);
            }
            set
            {
                if (_configurationFile.AppSettings.Settings[WHERE_ARE_WALKING_REPORT_PAGE_COUNT] == null)
                    _configurationFile.AppSettings.Settings.Add(WHERE_ARE_WALKING_REPORT_PAGE_COUNT, value.ToString());
                else
                    _configurationFile.AppSettings.Settings[WHERE_ARE_WALKING_REPORT_PAGE_COUNT].Value = value.ToString();
            }
        }

        public void Save()
        {
            _configurationFile.Save(ConfigurationSaveMode.Minimal);
        }
    }
}
