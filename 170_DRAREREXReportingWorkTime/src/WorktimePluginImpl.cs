/*
 * Builds the work-time reporting plugin's menu and report factories for whichever web user is
 * current when the plugin is built or refreshed. getPages reads that user's report rights from
 * storage (or the full report list when there is no user), checks several app-setting flags, and
 * for each permitted report adds a menu page and a factory to _reportActivators.
 * ReportDescriptors, CreateReport and ContainsReport all read that shared dictionary, and RootPage
 * returns the page tree built alongside it. The constructor calls getPages first, so the
 * dictionary and tree exist before any other member reads them; RefreshPlugin rebuilds both.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Licensing;
using DRAREREX.Reporting.Plugin.Security;
using DRAREREX.Reporting.WorkTime.Content;
using DRAREREX.Reporting.WorkTime.Models;
using DRAREREX.Reporting.WorkTime.Models.Reports;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;

namespace DRAREREX.Reporting.WorkTime
{
    [License(IntellectName = "WT_WEB_REPORT")]
	class WorktimePluginImpl : PluginBase
	{
        #region Constants

        /// <summary>
        /// Prefix for every report link; GetReportUrl appends the query part to it.
        /// </summary>
        const string RootUrl = "~/Worktime/Report/";
        /// <summary>
        /// The single role string returned by AllowRoles; it has the same value as
        /// WorkTimeRoles.WorktimeOperator.
        /// </summary>
        static readonly IEnumerable<string> ROLES = new string[] { "WorktimeOperator" };
        /// <summary>
        /// Filled once by the static constructor and returned as-is by Roles.
        /// </summary>
        static readonly IEnumerable<IPluginRole> _roles;

        #endregion

	    /// <summary>
	    /// Set once in the constructor; every report factory captures it, and it is also returned
	    /// as the serialization context.
	    /// </summary>
	    private readonly IWorkTimeStorage _storage;
	    /// <summary>
	    /// Maps a report type to a factory that builds a new instance over _storage. getPages
	    /// replaces it as a whole, so it holds only the types that passed both the rights check and
	    /// the feature flags at the last build.
	    /// </summary>
	    private IDictionary<Type, Func<IReport>> _reportActivators;
	    /// <summary>
	    /// Tree of menu pages built alongside _reportActivators and replaced with it on each
	    /// getPages call.
	    /// </summary>
	    private IPageDescriptor _rootPage;
	    static bool _isUpdate = false;
		#region Static methods

        /// <summary>
        /// createPage, createUrvPage and createReportPage differ only in their generic constraint. Each
        /// uses the report's metadata Name as the page id and in the URL, with "Menu" as the
        /// parent.
        /// </summary>
        static Page createPage<T>() where T : WorkTimeReport
        {
            // All three helpers take the page id, parent and title from this attribute; for a
            // metadata name N the link becomes "~/Worktime/Report/QueryReport?name=N".
            var att = ReportDescriptor.GetReportMetadataAttribute(typeof(T));
            return new Page(att.Name, "Menu", att.DisplayName, GetReportUrl(att.Name));
        }
        static Page createUrvPage<T>() where T : BaseURVReport
        {
            var att = ReportDescriptor.GetReportMetadataAttribute(typeof(T));
            return new Page(att.Name, "Menu", att.DisplayName, GetReportUrl(att.Name));
        }
        static Page createReportPage<T>() where T : ReportBase
        {
            var att = ReportDescriptor.GetReportMetadataAttribute(typeof(T));
            return new Page(att.Name, "Menu", att.DisplayName, GetReportUrl(att.Name));
        }

        #endregion

	    /// <summary>
	    /// Runs once per process before first use of the class, so every instance shares the same
	    /// role collection.
	    /// </summary>
	    static WorktimePluginImpl()
	    {
	        _roles = PluginRoleCollectionFactory.Create<WorkTimeRoles>();
	    }

	    #region Constructors

        public WorktimePluginImpl(IWorkTimeStorage storage)
        {
            // The checked storage is kept and passed to getPages at once, so the report map and
            // page tree are filled before the constructor returns.
            _storage = Guard.ArgumentNotNull(storage, "storage");
            getPages(_storage);
        }
        /// <summary>
        /// Builds the page list and the activator map into fresh local and field objects, then
        /// installs a new root page. The user is read from the HTTP context of the call that
        /// triggers it, so the result reflects that user until the next refresh.
        /// </summary>
        private void getPages(IWorkTimeStorage storage)
        {
            List<Page> pages = new List<Page>();

            // Outside a request, or when the request has no user, the name falls back to
            // "anonymous".
            var logName = (HttpContext.Current != null && HttpContext.Current.User != null)?HttpContext.Current.User.Identity.Name:"anonymous";
            // Rights are the Keys of a report list: for a named user it comes from that user's
            // stored report assignments, for "anonymous" it is the full WorkTimeReportList.
            List<string> rights =
                logName != "anonymous"
                    ? ReportsList.WorkTimeReportListMethod(storage.GetWTUserReports(logName).ToList()).Select(r => r.Key).ToList()
                    : ReportsList.WorkTimeReportList.Select(r => r.Key).ToList();

            // A missing setting becomes "0", and bool.TryParse fails on "0" and on "1", leaving
            // the flag false; only text that parses as true (for example "true" or "True") turns a
            // feature on.
            var strFlag = ConfigurationManager.AppSettings["EnableAboutUsersFullReport"] ?? "0";
            var aboutUsersFlag = false;//flag enable AboutUsersFull report
            bool.TryParse(strFlag, out aboutUsersFlag);
            strFlag = ConfigurationManager.AppSettings["EnableZoneReports"] ?? "0";
            var zoneReportsFlag = false;//flag enable zone reports
            bool.TryParse(strFlag, out zoneReportsFlag);
            strFlag = ConfigurationManager.AppSettings["EnableArrivalExtendedReport"] ?? "0";
            var ArrivalExtendedReport = false;//flag enable Arrival Extended reports
            bool.TryParse(strFlag, out ArrivalExtendedReport);
            strFlag = ConfigurationManager.AppSettings["EnableArrivalPresenceWithZoneReport"] ?? "0";
            var ArrivalPersenceWithZoneReport = false;//flag enable Arrival Persence With Zone report
            bool.TryParse(strFlag, out ArrivalPersenceWithZoneReport);

            // A new dictionary each call means a report the user has lost, or whose flag has been
            // switched off, drops out after a refresh.
            _reportActivators = new Dictionary<Type, Func<IReport>>();
	        // Each block pairs a menu page with a factory under the same right key, so a report is
	        // shown only when it can also be created.
	        if (rights.Contains("GeneralDetailedReport"))
	        {
	            pages.Add(createUrvPage<GeneralDetailedReport>());
                _reportActivators[typeof(GeneralDetailedReport)] = () => new GeneralDetailedReport(storage);
	        }

	        if (rights.Contains("GeneralReport"))
	        {
	            pages.Add(createUrvPage<GeneralReport>());
                _reportActivators[typeof(GeneralReport)] = () => new GeneralReport(storage);
	        }

	        if (rights.Contains("CountPersonReport"))
	        {
	            pages.Add(createUrvPage<CountPersonReport>());
                _reportActivators[typeof(CountPersonReport)] = () => new CountPersonReport(storage);
	        }

	        if (rights.Contains("RegViolationsReport"))
	        {
	            pages.Add(createUrvPage<RegViolationsReport>());
                _reportActivators[typeof(RegViolationsReport)] = () => new RegViolationsReport(storage);
	        }

	        if (rights.Contains("HoursWorkedReport"))
	        {
	            pages.Add(createUrvPage<HoursWorkedReport>());
                _reportActivators[typeof(HoursWorkedReport)] = () => new HoursWorkedReport(storage);
	        }

	        if (rights.Contains("ArrivalLeavingWithScheduleReport"))
	        {
	            pages.Add(createUrvPage<ArrivalLeavingWithScheduleReport>());
                _reportActivators[typeof(ArrivalLeavingWithScheduleReport)] = () => new ArrivalLeavingWithScheduleReport(storage);
	        }

	        if (rights.Contains("DocumentsReport"))
	        {
	            pages.Add(createUrvPage<DocumentsReport>());
                _reportActivators[typeof(DocumentsReport)] = () => new DocumentsReport(storage);
	        }

	        if (rights.Contains("ErrorsReport"))
	        {
	            pages.Add(createUrvPage<ErrorsReport>());
                _reportActivators[typeof(ErrorsReport)] = () => new ErrorsReport(storage);
	        }

            if (rights.Contains("PresenceReportExtended"))
            {
                pages.Add(createUrvPage<PresenceReportExtended>());
                _reportActivators[typeof(PresenceReportExtended)] = () => new PresenceReportExtended(storage);
            }

	        if (rights.Contains("ArrivalReport"))
	        {
	            pages.Add(createUrvPage<ArrivalReport>());
                _reportActivators[typeof(ArrivalReport)] = () => new ArrivalReport(storage);
	        }

            if (rights.Contains("SummaryReport"))
            {
                // SummaryReport, AboutUsers and some zone reports use createReportPage, which
                // accepts any ReportBase rather than a BaseURVReport.
                pages.Add(createReportPage<SummaryReport>());
                _reportActivators[typeof(SummaryReport)] = () => new SummaryReport(storage);
            }

            if (rights.Contains("DisciplineOvertimeReport"))
            {
                pages.Add(createUrvPage<DisciplineOvertimeReport>());
                _reportActivators[typeof(DisciplineOvertimeReport)] = () => new DisciplineOvertimeReport(storage);
            }

            if (rights.Contains("SummarySimplifiedReport"))
            {
                pages.Add(createUrvPage<SummarySimplifiedReport>());
                _reportActivators[typeof(SummarySimplifiedReport)] = () => new SummarySimplifiedReport(storage);
            }

            if (rights.Contains("AboutUsers"))
            {
                pages.Add(createReportPage<AboutUsers>());
                _reportActivators[typeof(AboutUsers)] = () => new AboutUsers(storage);
            }

            // Zone reports need both the user's right and EnableZoneReports; with the flag off
            // they get neither page nor factory even when the right is granted.
            if (rights.Contains("GeneralOperativeByHMReport"))
            {
                if (zoneReportsFlag)
                {
                    pages.Add(createUrvPage<GeneralOperativeByHMReport>());
                    _reportActivators[typeof(GeneralOperativeByHMReport)] = () => new GeneralOperativeByHMReport(storage);
                }
            }
            if (rights.Contains("GeneralOperativeByPersonReport"))
            {
                if (zoneReportsFlag)
                {
                    pages.Add(createReportPage<GeneralOperativeByPersonReport>());
                    _reportActivators[typeof(GeneralOperativeByPersonReport)] = () => new GeneralOperativeByPersonReport(storage);
                }
            }
            if (rights.Contains("LateReport"))
            {
                pages.Add(createUrvPage<LateReport>());
                _reportActivators[typeof(LateReport)] = () => new LateReport(storage);
            }
            if (rights.Contains("T12Report"))
            {
                // The T12 and T13 reports go through createPage, whose constraint is
                // WorkTimeReport.
                pages.Add(createPage<T12Report>());
                _reportActivators[typeof(T12Report)] = () => new T12Report(storage);
            }
            if (rights.Contains("T13Report"))
            {
                pages.Add(createPage<T13Report>());
                _reportActivators[typeof(T13Report)] = () => new T13Report(storage);
            }
            if (rights.Contains("CardByDateReport"))
            {
                if (zoneReportsFlag)
                {
                    pages.Add(createReportPage<CardByDateReport>());
                    _reportActivators[typeof(CardByDateReport)] = () => new CardByDateReport(storage);
                }
            }
            if (rights.Contains("CardByPersonAndPeriodReport"))
            {
                if (zoneReportsFlag)
                {
                    pages.Add(createUrvPage<CardByPersonAndPeriodReport>());
                    _reportActivators[typeof(CardByPersonAndPeriodReport)] = () => new CardByPersonAndPeriodReport(storage);
                }
            }
            if (rights.Contains("GeneralOperativeByAccessPointReport"))
            {
                if (zoneReportsFlag)
                {
                    pages.Add(createReportPage<GeneralOperativeByAccessPointReport>());
                    _reportActivators[typeof(GeneralOperativeByAccessPointReport)] = () => new GeneralOperativeByAccessPointReport(storage);
                }
            }
            if (rights.Contains("ErrorsInZoneReport"))
            {
                if (zoneReportsFlag)
                {
                    pages.Add(createReportPage<ErrorsInZoneReport>());
                    _reportActivators[typeof(ErrorsInZoneReport)] = () => new ErrorsInZoneReport(storage);
                }
            }
            if (rights.Contains("PersonPresenceReport"))
            {
                pages.Add(createUrvPage<PersonPresenceReport>());
                _reportActivators[typeof(PersonPresenceReport)] = () => new PersonPresenceReport(storage);
            }
            // The local flag ArrivalExtendedReport hides the type's simple name here.
            if (rights.Contains("ArrivalExtendedReport") && ArrivalExtendedReport)
            {
                pages.Add(createUrvPage<Models.Reports.ArrivalExtendedReport>());
                _reportActivators[typeof(Models.Reports.ArrivalExtendedReport)] = () => new Models.Reports.ArrivalExtendedReport(storage);
            }
            // Like the two blocks around it, this report needs its own app-setting flag as well as
            // the right.
            if (rights.Contains("ArrivalPresenceWithZoneReport") && ArrivalPersenceWithZoneReport)
            {
                pages.Add(createUrvPage<ArrivalPresenceWithZoneReport>());
                _reportActivators[typeof(ArrivalPresenceWithZoneReport)] = () => new ArrivalPresenceWithZoneReport(storage);
            }
            if (rights.Contains("AboutUsersFull") && aboutUsersFlag)
            {
                pages.Add(createUrvPage<AboutUsersFull>());
                _reportActivators[typeof(AboutUsersFull)] = () => new AboutUsersFull(storage);
            }
		    // Settings pages are added for every user, whatever their report rights, under the
		    // parent "Worktime", the id given to the root page below.
		    pages.Add(new Page("ManageUsers", "Worktime", "ManageUsers",
		                       "~/Worktime/Settings/ManageUsers",
		                       PageType.Settings));
		    pages.Add(new Page("ManageReports", "Worktime", "ManageReports",
		                       "~/Worktime/Settings/ManageReports", PageType.Settings));

            // The zone external-regions settings page appears only when EnableZoneReports is true.
            if (zoneReportsFlag)
            {
                pages.Add(new Page("ManageReports", "Worktime", "ManageZoneExternalRegions",
                                   "~/Worktime/Settings/ManageZoneExternalRegions", PageType.Settings));
            }
	        
            // Every report and settings page becomes a direct child of this root.
            _rootPage = new Page("Worktime", "Menu", "WorktimeReports", "~/Worktime/Report/Index")
                       {
                           ChildPages = pages
                       };
        }

	    #endregion

		#region Public static methods

		public static string GetShortReportUrl(string name)
		{
            // Only argument {1} is used, so "QueryReport" fills nothing and the result is
            // "QueryReport?name=" followed by name as given.
            return string.Format("QueryReport?name={1}", "QueryReport", name);
		}

        public static string GetReportUrl(string name)
		{
            return RootUrl + GetShortReportUrl(name);
		}

		#endregion

		#region IPlugin members

        /// <summary>
        /// Returns the tree from the last getPages call; it is not rebuilt per request.
        /// </summary>
        public override IPageDescriptor RootPage
        {
            get { return _rootPage; }
        }

        public override IEnumerable<string> AllowRoles
        {
            get { return ROLES; }
        }

        public override IEnumerable<IReportDescriptor> ReportDescriptors
        {
            get
            {
                // Rights are recomputed from the user of the current request on every read, unlike
                // the activator map, which was fixed at the last build.
                var logName = (HttpContext.Current != null && HttpContext.Current.User != null) ? HttpContext.Current.User.Identity.Name : "anonymous";
                List<string> rights =
                    logName != "anonymous"
                        ? ReportsList.WorkTimeReportListMethod(_storage.GetWTUserReports(logName).ToList()).Select(r => r.Key).ToList()
                        : ReportsList.WorkTimeReportList.Select(r => r.Key).ToList();

                // Keeps registered types whose simple CLR type name appears among the right keys,
                // so a type is listed only if it was registered at build time and the current user
                // also holds its right.
                return _reportActivators.Keys.Where(r => rights.Contains(r.Name)).Select(r => new ReportDescriptor(r)).ToArray();
            }
        }

        public override IReport CreateReport(Type type)
        {
            // The type is passed to Guard.ArgumentNotNull before the lookup.
            Guard.ArgumentNotNull(type, "type");
            Func<IReport> activator;
            if (_reportActivators.TryGetValue(type, out activator))
            {
                // Each call runs the factory again, returning a fresh report bound to _storage.
                return activator();
            }
            // Types that were never registered are handed to Guard.ThrowValueNotSupported; the
            // null return is reached only if that call returns.
            Guard.ThrowValueNotSupported(type, "type");
            return null;
        }

	    public override bool ContainsReport(Type type)
	    {
	        // Checks only the map from the last build, not the current request's rights that
	        // ReportDescriptors applies.
	        return _reportActivators.ContainsKey(type);
	    }

		#endregion

        public override IEnumerable<IPluginRole> Roles
        {
            get { return _roles; }
        }

        protected override object GetSerializationContext()
	    {
	        return _storage;
	    }
        /// <summary>
        /// Rebuilds the map and root page for the user of the request that calls it, and rereads
        /// the app-setting flags.
        /// </summary>
        public override void RefreshPlugin()
        {
            getPages(_storage);
        }
	}

    /// <summary>
    /// Passed to PluginRoleCollectionFactory.Create in the static constructor; its constant carries
    /// localized name and description resource keys.
    /// </summary>
    public class WorkTimeRoles
    {
        [LocalizedDisplayName("WorkTimeRoles_WorktimeOperator_DisplayName", ResourceType = typeof(Resources))]
        [LocalizedDescription("WorkTimeRoles_WorktimeOperator_Description", ResourceType = typeof(Resources))]
        public const string WorktimeOperator = "WorktimeOperator";
    }
}
