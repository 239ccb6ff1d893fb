/*
 * Supplies date and time format strings and three typed application settings. ATemplateParameters
 * fills all its format properties once, in its constructor. Most come from DateTimeFormat, and two
 * are built from the current thread's culture patterns. GeneralConfigurationManager opens the web
 * configuration under the application's App_Data/General folder once per instance. It reads and
 * writes three appSettings entries through that one Configuration object. Setters change only the
 * in-memory configuration, so nothing reaches disk until Save is called.
 */
using System.Configuration;
using System.Web.Configuration;
using DRAREREX.Reporting.Plugin.Code;

namespace DRAREREX.Reporting.Plugin.Code
{
    public abstract class ATemplateParameters
    {
        public ATemplateParameters()
        {
            // Every value is taken when the object is built, so culture or source changes made
            // afterwards do not reach an existing instance.
            Date = DateTimeFormat.Date;
            DayAndMonth = DateTimeFormat.DayAndMonth;
            // Joins the culture's long date pattern and short time pattern with a space; under
            // en-US this gives "dddd, MMMM d, yyyy h:mm tt".
            DateAndTime = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongDatePattern+ " "+System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;
            DateShortAndTime = DateTimeFormat.DateShortAndTime;
            DateShortAndTimeShort = DateTimeFormat.DateShortAndTimeShort;
            DateWithoutYearAndTime = DateTimeFormat.DateWithoutYearAndTime;
            DayAndTime = DateTimeFormat.DayAndTime;
            MonthAndYear = DateTimeFormat.MonthAndYear;
            Timepicker = DateTimeFormat.Timepicker;
            TimepickerWithSeconds = DateTimeFormat.TimepickerWithSeconds;
            Datepicker = DateTimeFormat.Datepicker;
            // Despite the name, this also carries time: the short date pattern, a space, then the
            // short time pattern, e.g. "M/d/yyyy h:mm tt" under en-US.
            DateShort = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern; 
        }
        public string Date { get; set; }
        public string DayAndMonth { get; set; }
        public string DateAndTime { get; set; }
        public string DateShortAndTime { get; set; }
        public string DateWithoutYearAndTime { get; set; }
        public string DateShortAndTimeShort { get; set; }
        public string DayAndTime { get; set; }
        public string MonthAndYear { get; set; }
        public string Timepicker { get; set; }
        public string TimepickerWithSeconds { get; set; }
        public string Datepicker { get; set; }
        public string DateShort { get; set; }
    }

    public class GeneralConfigurationManager
    {
        public GeneralConfigurationManager()
        {
            // Each instance holds its own Configuration, so values set through one instance are
            // written only by that instance's Save.
            _configurationFile = WebConfigurationManager.OpenWebConfiguration(configVirtualPath);
        }

        private static string configVirtualPath
        {
            // Trimming the trailing slash keeps a root application ("/") from producing
            // "//App_Data/General/"; an application at "/app" gives "/app/App_Data/General/".
            get { return System.Web.HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/App_Data/General/"; }
        }


        private Configuration _configurationFile;

        public void Save()
        {
            // Minimal mode writes only the properties that were changed; none of the setters below
            // persist anything without this call.
            _configurationFile.Save(ConfigurationSaveMode.Minimal);
        }
        #region keys

        /// <summary>
        /// Names of the appSettings entries backing the properties below.
        /// </summary>
        private static string LISTVIEW_NUMBER = "listViewNumber";
        private static string DEPARTMENT_TREE_NUMBER = "departmentTreeNumber";
        private static string SHOW_ACR_OBJECTS_IN_ACCESS_REPORTS = "showACR";

        #endregion keys

        public int ListViewNumber
        {
            get
            {
                // A missing key reads as 0; a present but non-integer value makes int.Parse throw
                // a FormatException.
                if (_configurationFile.AppSettings.Settings[LISTVIEW_NUMBER] == null)
                {
                    return 0;
                }
                return int.Parse(_configurationFile.AppSettings.Settings[LISTVIEW_NUMBER].Value);
            }
            set
            {
                // The first write creates the entry; later writes overwrite its value.
                if (_configurationFile.AppSettings.Settings[LISTVIEW_NUMBER] == null)
                {
                    _configurationFile.AppSettings.Settings.Add(LISTVIEW_NUMBER, value.ToString());
                    return;
                }
                _configurationFile.AppSettings.Settings[LISTVIEW_NUMBER].Value = value.ToString();
            }
        }
        public int DepartmentTreeNumber
        {
            get
            {
                if (_configurationFile.AppSettings.Settings[DEPARTMENT_TREE_NUMBER] == null)
                {
                    return 0;
                }
                return int.Parse(_configurationFile.AppSettings.Settings[DEPARTMENT_TREE_NUMBER].Value);
            }
            set
            {
                if (_configurationFile.AppSettings.Settings[DEPARTMENT_TREE_NUMBER] == null)
                {
                    _configurationFile.AppSettings.Settings.Add(DEPARTMENT_TREE_NUMBER, value.ToString());
                    return;
                }
                _configurationFile.AppSettings.Settings[DEPARTMENT_TREE_NUMBER].Value = value.ToString();
            }
        }

        public bool ShowACRObjectsInAccessReports { 
            get
            {
                if (_configurationFile.AppSettings.Settings[SHOW_ACR_OBJECTS_IN_ACCESS_REPORTS] == null)
                {
                    // Unlike the numeric settings, a missing key defaults to true; bool.Parse
                    // accepts the "True"/"False" text that value.ToString() writes in the setter.
                    return true;
                }
                return bool.Parse(_configurationFile.AppSettings.Settings[SHOW_ACR_OBJECTS_IN_ACCESS_REPORTS].Value);
            }
            set
            {
                if (_configurationFile.AppSettings.Settings[SHOW_ACR_OBJECTS_IN_ACCESS_REPORTS] == null)
                {
                    _configurationFile.AppSettings.Settings.Add(SHOW_ACR_OBJECTS_IN_ACCESS_REPORTS, value.ToString());
                    return;
                }
                _configurationFile.AppSettings.Settings[SHOW_ACR_OBJECTS_IN_ACCESS_REPORTS].Value = value.ToString();
            }
        }
    }
}
