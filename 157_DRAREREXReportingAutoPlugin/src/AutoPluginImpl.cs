/*
 * Builds the Auto plugin's menu pages and report factories from the report rights of the current
 * web user. The constructor and RefreshPlugin both start with an empty activator dictionary and
 * call getPages. getPages works out the user's rights, then for each permitted report adds a menu
 * page and a factory keyed by report type. ReportDescriptors works out the rights again on every
 * call and returns only registered types that are still permitted. CreateReport and ContainsReport
 * answer from the factories registered by the last getPages run, so they reflect the user seen at
 * construction or refresh time.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using DRAREREX.Reporting.AutoPlugin.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Licensing;
using DRAREREX.Reporting.Plugin.Security;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using System.Linq;
using DRAREREX.Reporting.AutoPlugin.Classes;
using DRAREREX.Intellect.Auto;
using System.Web;

namespace DRAREREX.Reporting.AutoPlugin
{
    [License(IntellectName = "AUTO_WEB_REPORT")]
    public class AutoPluginImpl : PluginBase
    {
        /// <summary>
        /// Prefix for report URLs: GetReportUrl("X") gives "~/Auto/Home/QueryReport?name=X".
        /// </summary>
        private const string RootUrl = "~/Auto/Home/";

        /// <summary>
        /// Role names returned by AllowRoles.
        /// </summary>
        private static readonly IEnumerable<string> ROLES = new[]
                                                                {
                                                                    "AutoOperator"
                                                                };

        /// <summary>
        /// Report factories keyed by report type, holding only the types the user had rights for
        /// when getPages last ran; replaced wholesale by RefreshPlugin.
        /// </summary>
        private IDictionary<Type, Func<IReport>> _reportActivators;
        private IPageDescriptor _rootPage;
        private readonly IStorage _storage;

        /// <summary>
        /// Role descriptors built once from the AutoRoles class and shared by all instances.
        /// </summary>
        private static readonly IEnumerable<IPluginRole> _roles = PluginRoleCollectionFactory.Create<AutoRoles>();
        private static bool _isUpdate = false;

        public AutoPluginImpl(IStorage storage)
        {
            // Kept for OperatorActionsReport factories and returned as the serialization context.
            _storage = Intellect.DataTypes.Guard.ArgumentNotNull(storage, "storage");
            _reportActivators = new Dictionary<Type, Func<IReport>>();
            getPages(storage);
        }

        private void getPages(IStorage storage)
        {
            var pages = new List<Page>();

            // With no request or no user, the name "anonymous" is used, which selects the full
            // report list below.
            var name = HttpContext.Current != null && HttpContext.Current.User != null ? HttpContext.Current.User.Identity.Name : "anonymous";
            // Rights are report type names. For example, if GetUserReports returns
            // "TrafficRoadReport" and "Foo", AutoReportListMethod keeps only names that match
            // report types in the Models namespace, so rights becomes just "TrafficRoadReport".
            // Anonymous callers get every report type.
            var rights = name != "anonymous" ? ReportsList.AutoReportListMethod(TrafficStorage.GetInstance().GetUserReports(name).ToList()).Select(r => r.Key).ToList() : ReportsList.AutoReportList.Select(r => r.Key).ToList();

            bool enableRailWayPlugin = false;
            // A missing or unparsable setting leaves the flag false, so the railway report needs
            // both the setting and the right.
            Boolean.TryParse(ConfigurationManager.AppSettings["EnableRailwayPlugin"] ?? "false", out enableRailWayPlugin);
            if (enableRailWayPlugin && rights.Contains("RecognizersReportRailway"))
            {
                pages.Add(createPage<RecognizersReportRailway>());
                // The indexer overwrites any existing entry, so registering the same type again
                // does not throw.
                _reportActivators[typeof(RecognizersReportRailway)] = () => new RecognizersReportRailway();
            }

            if (rights.Contains("TrafficRoadReport"))
            {
                pages.Add(createPage<TrafficRoadReport>());
                _reportActivators[typeof(TrafficRoadReport)] = () => new TrafficRoadReport();
            }

            if (rights.Contains("TrafficStatisticsReport"))
            {
                pages.Add(createPage<TrafficStatisticsReport>());
                _reportActivators[typeof(TrafficStatisticsReport)] = () => new TrafficStatisticsReport();
            }

            if (rights.Contains("TrafficStatsReportByClass2"))
            {
                pages.Add(createPage<TrafficStatsReportByClass2>());
                _reportActivators[typeof(TrafficStatsReportByClass2)] = () => new TrafficStatsReportByClass2();
            }

            if (rights.Contains("TrafficStatsReportByGroup2"))
            {
                pages.Add(createPage<TrafficStatsReportByGroup2>());
                _reportActivators[typeof(TrafficStatsReportByGroup2)] = () => new TrafficStatsReportByGroup2();
            }

            if (rights.Contains("TrafficLawsReport"))
            {
                pages.Add(createPage<TrafficLawsReport>());
                _reportActivators[typeof(TrafficLawsReport)] = () => new TrafficLawsReport();
            }

            if (rights.Contains("RecognizersReportAuto"))
            {
                pages.Add(createPage<RecognizersReportAuto>());
                _reportActivators[typeof(RecognizersReportAuto)] = () => new RecognizersReportAuto(null);
            }

            if (rights.Contains("OperatorActionsReport"))
            {
                pages.Add(createPage<OperatorActionsReport>());
                // The lambda captures the storage given to getPages, so each OperatorActionsReport
                // is built against that storage.
                _reportActivators[typeof(OperatorActionsReport)] = () => new OperatorActionsReport(storage);
            }

            // The two settings pages are added whatever the user's rights are.
            pages.Add(new Page("ManageSettings", "Auto", "Settings", "~/Auto/Settings/Settings", PageType.Settings));
            pages.Add(new Page("ManageReports", "Pos", "ManageReports", "~/Auto/Settings/ManageReports", PageType.Settings));

            // The permitted report pages become children of the root menu page, in the order they
            // were added.
            _rootPage = new Page("Auto", "Menu", "AutoReports", "~/Auto/Home/Index")
            {
                ChildPages = pages
            };
        }

        public override IPageDescriptor RootPage { get { return _rootPage; } }

        public override IEnumerable<string> AllowRoles { get { return ROLES; } }

        public override IEnumerable<IPluginRole> Roles { get { return _roles; } }

        public override IEnumerable<IReportDescriptor> ReportDescriptors
        {
            get
            {
                var name = HttpContext.Current != null && HttpContext.Current.User != null ? HttpContext.Current.User.Identity.Name : "anonymous";
                // The rights are recomputed for the current request, so they can differ from those
                // used when the activators were registered. Matching is on Type.Name.
                var rights = name != "anonymous" ? ReportsList.AutoReportListMethod(TrafficStorage.GetInstance().GetUserReports(name).ToList()).Select(r => r.Key).ToList() : ReportsList.AutoReportList.Select(r => r.Key).ToList();

                // Only types that are both registered and still permitted get a descriptor.
                return _reportActivators.Keys.Where(r => rights.Contains(r.Name)).Select(r => new ReportDescriptor(r)).ToArray();
            }
        }

        public override IReport CreateReport(Type type)
        {
            DRAREREX.Intellect.DataTypes.Guard.ArgumentNotNull(type, "type");

            Func<IReport> activator = null;
            // Only types registered by getPages have activators. Any other type goes to
            // ThrowValueNotSupported.
            if (_reportActivators.TryGetValue(type, out activator))
            {
                return activator();
            }
            DRAREREX.Intellect.DataTypes.Guard.ThrowValueNotSupported(type, "type");
            return null;
        }

        public override bool ContainsReport(Type type)
        {
            // This checks the registrations from the last getPages run, not the current user's
            // rights.
            return _reportActivators.ContainsKey(type);
        }

        public static string GetShortReportUrl(string name)
        {
            return string.Format("QueryReport?name={0}", name);
        }

        public static string GetReportUrl(string name)
        {
            return RootUrl + GetShortReportUrl(name);
        }

        /// <summary>
        /// Page id and title come from the report's ReportMetadataAttribute, and the page URL is
        /// built from the metadata name.
        /// </summary>
        private static Page createPage<T>() where T : ReportBase
        {
            var metadata = ReportDescriptor.GetReportMetadataAttribute(typeof(T));
            return new Page(metadata.Name, "Menu", metadata.DisplayName, GetReportUrl(metadata.Name));
        }

        protected override object GetSerializationContext()
        {
            return _storage;
        }

        public override void RefreshPlugin()
        {
            // A fresh dictionary means reports whose rights were revoked disappear before getPages
            // registers the allowed ones again.
            _reportActivators = new Dictionary<Type, Func<IReport>>();
            getPages(_storage);
        }
    }

    public class AutoRoles
    {
        [LocalizedDescriptionAttribute("AutoRoles_AutoOperator_Description", ResourceType = typeof(Resources))]
        [LocalizedDisplayNameAttribute("AutoRoles_AutoOperator_DisplayName", ResourceType = typeof(Resources))]
        public const string AutoOperator = "AutoOperator";
    }
}
