using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.IncidentManager;
using DRAREREX.Reporting.IncidentManager.Properties;
using DRAREREX.Reporting.IncidentManager.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Licensing;
using DRAREREX.Reporting.Plugin.Security;

namespace DRAREREX.Reporting.IncidentManager
{
    /// <summary>
    /// The incident manager's report family, in the form of the other families: a report is listed and can be made
    /// where the user's rights (IncidentManagerStorage) name it; the settings page is listed for every user.
    /// </summary>
    [License(IntellectName = "INCIDENT_MANAGER_WEB_REPORT")]
    public class IncidentManagerPluginImpl : PluginBase
    {
        private const string RootUrl = "~/IncidentManager/Home/";

        private static readonly IEnumerable<string> ROLES = new[] { IncidentManagerRoles.IncidentManagerOperator };
        private static readonly IEnumerable<IPluginRole> _roles = PluginRoleCollectionFactory.Create<IncidentManagerRoles>();

        /// <summary>The family's reports by their rights key (the class name).</summary>
        internal static readonly IDictionary<Type, Func<IStorage, IReport>> Reports = new Dictionary<Type, Func<IStorage, IReport>>
        {
            { typeof(IncidentManagerReport), s => new IncidentManagerReport(s) },
            { typeof(IncidentManagerReportByAction), s => new IncidentManagerReportByAction(s) }
        };

        private readonly IStorage _storage;
        private readonly IDictionary<Type, Func<IReport>> _reportActivators = new Dictionary<Type, Func<IReport>>();
        private IPageDescriptor _rootPage;

        public IncidentManagerPluginImpl(IStorage storage)
        {
            _storage = Guard.ArgumentNotNull(storage, "storage");
            getPages();
        }

        private static List<string> rights()
        {
            var user = HttpContext.Current != null && HttpContext.Current.User != null
                ? HttpContext.Current.User.Identity.Name
                : "anonymous";
            return user != "anonymous"
                ? IncidentManagerStorage.GetInstance().GetUserReports(user).ToList()
                : Reports.Keys.Select(t => t.Name).ToList();
        }

        private void getPages()
        {
            var pages = new List<Page>();
            var userRights = rights();
            foreach (var report in Reports.Where(r => userRights.Contains(r.Key.Name)))
            {
                var attr = ReportDescriptor.GetReportMetadataAttribute(report.Key);
                pages.Add(new Page(attr.Name, "Menu", attr.DisplayName, GetReportUrl(attr.Name)));
                var activator = report.Value;
                _reportActivators[report.Key] = () => activator(_storage);
            }
            pages.Add(new Page("ManageReports", "IncidentManagerReports", "ManageReports", "~/IncidentManager/Settings/ManageReports", PageType.Settings));
            _rootPage = new Page("IncidentManagerReports", "Menu", "IncidentManagerReports", RootUrl + "Index") { ChildPages = pages };
        }

        public static string GetShortReportUrl(string name)
        {
            return String.Format("QueryReport?name={0}", name);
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

        public override IEnumerable<IPluginRole> Roles
        {
            get { return _roles; }
        }

        public override IEnumerable<IReportDescriptor> ReportDescriptors
        {
            get
            {
                var userRights = rights();
                return _reportActivators.Keys.Where(r => userRights.Contains(r.Name)).Select(r => new ReportDescriptor(r)).ToArray();
            }
        }

        public override IReport CreateReport(Type type)
        {
            Guard.ArgumentNotNull(type, "type");
            Func<IReport> activator;
            if (_reportActivators.TryGetValue(type, out activator))
                return activator();
            Guard.ThrowValueNotSupported(type, "type");
            return null;
        }

        public override bool ContainsReport(Type type)
        {
            return _reportActivators.ContainsKey(type);
        }

        protected override object GetSerializationContext()
        {
            return _storage;
        }

        public override void RefreshPlugin()
        {
            _reportActivators.Clear();
            getPages();
        }
    }

    public class IncidentManagerRoles
    {
        [LocalizedDisplayName("IncidentManagerRoles_IncidentManagerOperator_DisplayName", ResourceType = typeof(Resources))]
        [LocalizedDescription("IncidentManagerRoles_IncidentManagerOperator_Description", ResourceType = typeof(Resources))]
        public const string IncidentManagerOperator = "IncidentManagerOperator";
    }

    public class IncidentManagerAreaRegistration : PluginRegistration
    {
        internal const string NAME = "IncidentManager";

        public override string AreaName
        {
            get { return NAME; }
        }

        protected override Type PluginType
        {
            get { return typeof(IncidentManagerPluginImpl); }
        }
    }
}
