/*
 * Builds a menu page tree and a map from report type to report factory, based on the current web
 * user's report rights as read from the storage. The constructor and RefreshPlugin run the same
 * build, so both reflect whichever user was in the HTTP context at that moment and stay fixed
 * until the next refresh. CreateReport and ContainsReport read only the map. ReportDescriptors
 * re-reads rights on every access and keeps only the mapped types whose name is still granted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.AccessManager.Content;
using DRAREREX.Reporting.AccessManager.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Licensing;
using DRAREREX.Reporting.Plugin.Security;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using System.Configuration;
using System.Web;

namespace DRAREREX.Reporting.AccessManager
{
    [License(IntellectName = "AM_WEB_REPORT")]
    class AccessManagerPluginImpl: PluginBase
    {
        /// <summary>
        /// Application-relative prefix for report pages; GetReportUrl("X") yields
        /// "~/AccessManager/Report/QueryReport?name=X".
        /// </summary>
        private const string RootUrl = "~/AccessManager/Report/";

        /// <summary>
        /// Returned by AllowRoles; the single string equals the
        /// AccessManagerRoles.AccessManagerOperator constant.
        /// </summary>
        private static readonly IEnumerable<string> ROLES = new[] { "AccessManagerOperator" };

        private static readonly IEnumerable<IPluginRole> _roles = PluginRoleCollectionFactory.Create<AccessManagerRoles>();
        private static bool _isUpdate = false;

        private readonly IWorkTimeStorage _storage;

        /// <summary>
        /// Replaced wholesale by each getPages run and holding only report types the user had
        /// rights to then; each lambda creates a fresh report on every CreateReport call.
        /// </summary>
        private IDictionary<Type, Func<IReport>> _reportActivators;

        private IPageDescriptor _rootPage;

        /// <summary>
        /// Reads the report type's metadata attribute and uses its Name both for the page and as
        /// the name query value in the page URL.
        /// </summary>
        private static Page createPage<T>()
        {
            var metaData = ReportDescriptor.GetReportMetadataAttribute(typeof(T));
            return new Page(metaData.Name, "Menu", metaData.DisplayName, GetReportUrl(metaData.Name));
        }

        public AccessManagerPluginImpl(IWorkTimeStorage storage)
        {

                // The storage must be set before getPages, which queries it for the user's rights.
                _storage = Guard.ArgumentNotNull(storage,"storage");
                getPages(_storage);

        }

        private void getPages(IWorkTimeStorage storage)
        {
            var rootPages = new List<Page>();
            // With no HTTP context or no user, as outside a request, the name falls back to
            // "anonymous"; a user whose name is literally that is handled the same way.
            string roleName = HttpContext.Current != null && HttpContext.Current.User != null ? HttpContext.Current.User.Identity.Name : "anonymous";
            // Anonymous callers get every key of ReportsList.AccessManagerReportList and named
            // users get what storage returns; rights are matched below by exact, case-sensitive
            // string equality.
            var rights = roleName != "anonymous" ? storage.GetAMUserReports(roleName).ToList() : ReportsList.AccessManagerReportList.Select(r => r.Key).ToList();
            string TogglePasskindReport = ConfigurationManager.AppSettings["EnablePasskindReport"] ?? "0";
            bool EnablePasskindReport = false;
            // bool.TryParse accepts only "true" or "false" in any case, so the default "0", or
            // "1", leaves the flag false and the passkind report hidden.
            bool.TryParse(TogglePasskindReport,out EnablePasskindReport);
            _reportActivators = new Dictionary<Type, Func<IReport>>();
            // The passkind report needs both the right and the config flag.
            if (rights.Contains("PasskindReport"))
            {
	            if (EnablePasskindReport)
	            {
		            rootPages.Add(createPage<PasskindReport>());
		            _reportActivators[typeof(PasskindReport)] = () => new PasskindReport(storage, "IE");
	            }
            }
            if (rights.Contains("WhereAreWalkingPerson"))
            {
                rootPages.Add(createPage<WhereAreWalkingPerson>());
                _reportActivators[typeof(WhereAreWalkingPerson)] = () => new WhereAreWalkingPerson(storage, "IE");
            }
            if (rights.Contains("FirstAndLastPass"))
            {
                rootPages.Add(createPage<FirstAndLastPass>());
                _reportActivators[typeof(FirstAndLastPass)] = ()=> new FirstAndLastPass("IE");
            }
            if (rights.Contains("UserStatusReport"))
            {
                rootPages.Add(createPage<UserStatusReport>());
                _reportActivators[typeof(UserStatusReport)] = () => new UserStatusReport(storage);
            }
            if (rights.Contains("UsersOfAccessLevels"))
            {
                rootPages.Add(createPage<UsersOfAccessLevels>());
                _reportActivators[typeof(UsersOfAccessLevels)] = () => new UsersOfAccessLevels(storage);
            }
            if (rights.Contains("AccessLevelsUsers"))
            {
                rootPages.Add(createPage<AccessLevelsUsers>());
                _reportActivators[typeof(AccessLevelsUsers)] = () => new AccessLevelsUsers(storage);
            }
            if (rights.Contains("PhotoidentificationEvents"))
            {
                rootPages.Add(createPage<PhotoidentificationEvents>());
                _reportActivators[typeof(PhotoidentificationEvents)] = () => new PhotoidentificationEvents(storage);
            }
            if (rights.Contains("NoCommeEmployeesReport"))
            {
                rootPages.Add(createPage<NoCommeEmployeesReport>());
                _reportActivators[typeof (NoCommeEmployeesReport)] = () => new NoCommeEmployeesReport("IE");
            }

            // Settings pages are appended after the report pages whatever the rights are.
            rootPages.Add(new Page("ManageUsers", "AccessManager", "ManageUsers", "~/AccessManager/Settings/ManageUsers", PageType.Settings));
            rootPages.Add(new Page("ManageReports", "AccessManager", "ManageReports", "~/AccessManager/Settings/ManageReports", PageType.Settings));
            rootPages.Add(new Page("ConfigurationSettings", "AccessManager", "ConfigurationSettings", "~/AccessManager/Settings/ConfigurationSettings", PageType.Settings));

            _rootPage = new Page("AccessManager", "Menu", "AccessManagerReports", "~/AccessManager/Report/Index")
            {
                ChildPages = rootPages
            };
        }

        public static string GetShortReportUrl(string name)
        {
            // The format uses only {1}, so the result is the literal "QueryReport?name=" followed
            // by name, e.g. "QueryReport?name=A".
            return string.Format("QueryReport?name={1}", "QueryReport", name);
        }

        public static string GetReportUrl(string name)
        {
            return RootUrl + GetShortReportUrl(name);
        }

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
                string roleName = HttpContext.Current != null && HttpContext.Current.User != null ? HttpContext.Current.User.Identity.Name : "anonymous";
                var rights = roleName != "anonymous" ? _storage.GetAMUserReports(roleName).ToList() : ReportsList.AccessManagerReportList.Select(r => r.Key).ToList();
                // Type.Name is compared with the right strings, so a report appears only if it was
                // mapped at the last build and is still granted now; a newly granted report waits
                // for RefreshPlugin.
                return _reportActivators.Keys.Where(r => rights.Contains(r.Name)).Select(r => new ReportDescriptor(r)).ToArray();
            }
        }

        public override IReport CreateReport(Type type)
        {
            Guard.ArgumentNotNull(type, "type");

            Func<IReport> activator;
            // Only types mapped at the last build resolve; any other type goes to
            // Guard.ThrowValueNotSupported.
            if (_reportActivators.TryGetValue(type, out activator))
            {
                return activator();
            }
            Guard.ThrowValueNotSupported(type, "type");
            return null;
        }

        public override bool ContainsReport(Type type)
        {
            return _reportActivators.ContainsKey(type);
        }

        public override IEnumerable<IPluginRole> Roles
        {
            get { return _roles; }
        }

        protected override object GetSerializationContext()
        {
            return _storage;
        }

        public override void RefreshPlugin()
        {
            // Rebuilds the tree and map for the user in the current HTTP context, replacing the
            // previous ones for every caller of this instance.
            getPages(_storage);
        }
    }
}
