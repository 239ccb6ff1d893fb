/*
 * Builds the POS reporting plugin's page tree and a map from report type to factory, filtered by
 * the current web user's report list, and serves both to the host plugin framework. The
 * constructor gets the shared storage, builds pages through getPages, then starts the two
 * analyzers, and any failure there is only logged. getPages reads the user from
 * HttpContext.Current at the moment it runs, so the set of pages and activators depends on which
 * request constructs or refreshes the plugin. CreateReport, ContainsReport and ReportDescriptors
 * all read the activator map that getPages fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Licensing;
using DRAREREX.Reporting.Plugin.Security;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Reporting.Pos.Reports;
using PosRoles = DRAREREX.Reporting.Pos.PosRoles;
using DRAREREX.Logging;

namespace DRAREREX.Reporting.Pos
{
    /// <summary>
    /// Ties the plugin to the "POS_WEB_REPORT" license entry checked by the framework.
    /// </summary>
    [License(IntellectName = "POS_WEB_REPORT")]
    internal class PosPluginImpl : PluginBase
    {
        #region Constants

        private const string RootUrl = "~/Pos/Home/";
        /// <summary>
        /// Role names given through AllowRoles; only the operator role is listed here, not the
        /// reviewer role declared in PosRoles.
        /// </summary>
        private static readonly IEnumerable<string> ROLES = new[] { PosRoles.PosOperator };
        #endregion

        #region Fields

        /// <summary>
        /// Shared storage instance used for user report rights, scenario support, event types and
        /// as the serialization context.
        /// </summary>
        private readonly PosStorage _storage;

        /// <summary>
        /// Analyzers are created and started once in the constructor and are not used elsewhere in
        /// this class.
        /// </summary>
        readonly SweatheartingAnalizer _sweatheartingAnalizer;
        readonly PotentialViolationsAnalizer _pvAnalizer;

        /// <summary>
        ///     Report type -> report activator
        /// </summary>
        private IDictionary<Type, Func<IReport>> _reportActivators;

        /// <summary>
        ///     Reports start page
        /// </summary>
        private IPageDescriptor _rootPage;

        #endregion

        #region Reports activation

        /// <summary>
        ///     Constructor
        /// </summary>
        public PosPluginImpl()
        {
            // Storage must be assigned before getPages runs, because getPages queries it for user
            // reports, scenario support and event types.
            _storage = PosStorage.GetInstance();
            _reportActivators = new Dictionary<Type, Func<IReport>>();
            
            // Pages are built before the analyzers start, so a failing analyzer still leaves the
            // plugin with a usable page tree.
            getPages();
           
             // If the first analyzer throws in its constructor or Run, the second is never
             // created; the exception is logged and not rethrown.
             try
            {
                _sweatheartingAnalizer = new SweatheartingAnalizer();
                _sweatheartingAnalizer.Run();

                _pvAnalizer = new PotentialViolationsAnalizer();
                _pvAnalizer.Run();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "SweatheartingAnalizer creation failed");
            }
        }

        /// <summary>
        /// Fills a new child page list for the root page and adds entries to _reportActivators for
        /// every report the current user may see.
        /// </summary>
        void getPages()
        {
            var pages = new List<Page>();

            // Any request without a context or user is treated as the name "anonymous".
            var userName = HttpContext.Current != null && HttpContext.Current.User != null
                               ? HttpContext.Current.User.Identity.Name
                               : "anonymous";

            // A named user gets the keys produced by PosReportListMethod from their stored report
            // list; an anonymous caller gets every key in PosReportList.
            var reports = userName != "anonymous"
                              ? ReportsList.PosReportListMethod(_storage.GetUserReports(userName).ToList()).Select(r => r.Key).ToList()
                              : ReportsList.PosReportList.Select(r => r.Key).ToList();

            // Each block checks for a key equal to the report class name and then adds both a menu
            // page and a factory for that type.
            if (reports.Contains("StatisticsByCashierReport"))
            {
                pages.Add(createReportPage<StatisticsByCashierReport>());
                _reportActivators[typeof(StatisticsByCashierReport)] = () => { return new StatisticsByCashierReport(); };
            }

            if (reports.Contains("ReportByCashier"))
            {
                pages.Add(createReportPage<ReportByCashier>());
                _reportActivators[typeof(ReportByCashier)] = () => { return new ReportByCashier(); };
            }

            if (reports.Contains("ReportByEvents"))
            {
                pages.Add(createReportPage<ReportByEvents>());
                _reportActivators[typeof(ReportByEvents)] = () => { return new ReportByEvents(); };
            }

            if (reports.Contains("ReportByCancelledProduct"))
            {
                pages.Add(createReportPage<ReportByCancelledProduct>());
                _reportActivators[typeof(ReportByCancelledProduct)] = () => { return new ReportByCancelledProduct(); };
            }

            if (reports.Contains("ReportsByWeightProduct"))
            {
                pages.Add(createReportPage<ReportsByWeightProduct>());
                _reportActivators[typeof(ReportsByWeightProduct)] = () => { return new ReportsByWeightProduct(); };
            }

            if (reports.Contains("ReportsByCancelProductSum"))
            {
                pages.Add(createReportPage<ReportsByCancelProductSum>());
                _reportActivators[typeof(ReportsByCancelProductSum)] = () => { return new ReportsByCancelProductSum(); };
            }

            if (reports.Contains("ReportByCancelledProductTime"))
            {
                pages.Add(createReportPage<ReportByCancelledProductTime>());
                _reportActivators[typeof(ReportByCancelledProductTime)] = () => { return new ReportByCancelledProductTime(); };
            }

            if (reports.Contains("ReportByPos"))
            {
                pages.Add(createReportPage<ReportByPos>());
                _reportActivators[typeof(ReportByPos)] = () => { return new ReportByPos(); };
            }

            if (reports.Contains("ReportByPosOperator"))
            {
                pages.Add(createReportPage<ReportByPosOperator>());
                _reportActivators[typeof(ReportByPosOperator)] = () => { return new ReportByPosOperator(); };
            }

            if (reports.Contains("OpenedPosReport"))
            {
                pages.Add(createReportPage<OpenedPosReport>());
                _reportActivators[typeof(OpenedPosReport)] = () => { return new OpenedPosReport(); };
            }

            if (reports.Contains("DetailReport"))
            {
                pages.Add(createReportPage<DetailReport>());
                _reportActivators[typeof(DetailReport)] = () => { return new DetailReport(); };
            }

            if (reports.Contains("ReplicationReport"))
            {
                pages.Add(createReportPage<ReplicationReport>());
                _reportActivators[typeof(ReplicationReport)] = () => { return new ReplicationReport(); };
            }

            // This page is added without an activator, so CreateReport and ContainsReport do not
            // know a type for it.
            if (reports.Contains("Sweathearting"))
            {
                pages.Add(new Page("Sweathearting", "Menu", "Pos/Sweathearting", RootUrl + "Sweathearting"));
            }

            // settings pages
            pages.Add(new Page("Operators", "Pos", "OperatorsSettings", "~/Pos/Settings/Operators", PageType.Settings));
            // Settings pages are added for every user, whatever reports they have.
            pages.Add(new Page("Cashiers", "Pos", "ManageCashiers", "~/Pos/Settings/ManageCashiers", PageType.Settings));
            pages.Add(new Page("Statuses", "Pos", "StatusSettings", "~/Pos/Settings/Statuses", PageType.Settings));
            pages.Add(new Page("StatusFilters", "Pos", "StatusFilterSettings", "~/Pos/Settings/StatusFilters", PageType.Settings));
            pages.Add(new Page("FunctionFilter", "Pos", "FunctionFilterSettings", "~/Pos/Settings/FunctionFilter", PageType.Settings));
            pages.Add(new Page("Layout", "Pos", "Layout", "~/Pos/Settings/Layout", PageType.Settings));
            pages.Add(new Page("ManageReports", "Pos", "ManageReports", "~/Pos/Settings/ManageReports", PageType.Settings));

            // Potential violations pages and the report are offered only when the storage reports
            // scenario processing support and the user has that report.
            bool scenariosSupported = _storage.IsScenarioProcessingSuported();

            if ( scenariosSupported )
            {
                // potential violations settings pages
                if (reports.Contains("ReportByPotentialViolations"))
                {
                    _reportActivators[typeof(ReportByPotentialViolations)] = () => { return new ReportByPotentialViolations(); };
                    pages.Add(createReportPage<ReportByPotentialViolations>());
                    pages.Add(new Page("Items", "Pos", "Items", "~/Pos/Settings/Items", PageType.Settings));
                    pages.Add(new Page("ScenarioParams", "Pos", "ScenarioParams", "~/Pos/Settings/ScenarioParams", PageType.Settings));
                }
            }

            // Each POS event type gets a hidden settings page; for example a type named X yields
            // the page name "PosType_X" and a URL carrying the type GUID as the query value.
            var posTypes = _storage.GetPosEventTypes();
            foreach (var posType in posTypes)
            {
                pages.Add(new Page(string.Format("PosType_{0}", posType.Type.Name), "Pos", posType.DisplayName, string.Format("~/Pos/Settings/DetailColumns?type={0}",posType.Type.GUID), PageType.Hidden));
            }

            // The root page is replaced on every call, so its children always reflect the latest
            // build.
            _rootPage = new Page("Pos", "Menu", "PosReports", RootUrl + "Index")
            {
                ChildPages = pages
            };
        }

        /// <summary>
        ///     Root page
        /// </summary>
        public override IPageDescriptor RootPage
        {
            // Returns the tree from the most recent getPages call.
            get { return _rootPage; }
        }

        /// <summary>
        ///     Which roles have the access for POS-reports
        /// </summary>
        public override IEnumerable<string> AllowRoles
        {
            get { return ROLES; }
        }

        /// <summary>
        /// Built once from the PosRoles type and shared by all plugin instances.
        /// </summary>
        private static readonly IEnumerable<IPluginRole> _roles = PluginRoleCollectionFactory.Create<PosRoles>();
        private static bool _isUpdate = false;

        public override IEnumerable<IPluginRole> Roles
        {
            get { return _roles; }
        }

        /// <summary>
        ///     Available reports
        /// </summary>
        public override IEnumerable<IReportDescriptor> ReportDescriptors
        {
            // Recomputes the rights on every call from the current request user, the same way
            // getPages does.
            get
            {
                var userName = HttpContext.Current != null && HttpContext.Current.User != null
                               ? HttpContext.Current.User.Identity.Name
                               : "anonymous";

                var rights = userName != "anonymous"
                                 ? ReportsList.PosReportListMethod(_storage.GetUserReports(userName).ToList()).Select(r => r.Key).ToList()
                                 : ReportsList.PosReportList.Select(r => r.Key).ToList();

                // Filters registered types by comparing Type.Name with the rights keys, which
                // works because the keys checked in getPages equal the class names.
                return _reportActivators.Keys.Where(r => rights.Contains(r.Name))
                    .Select(r => new ReportDescriptor(r))
                    .ToArray();
            }
        }

        /// <summary>
        ///     Creates concrete report
        /// </summary>
        /// <param name="type">Report type</param>
        /// <returns>Report</returns>
        public override IReport CreateReport(Type type)
        {
            // A null type is rejected before the lookup.
            Guard.ArgumentNotNull(type, "type");

            Func<IReport> activator = null;
            // A registered type gets a fresh report instance from its factory on each call.
            if (_reportActivators.TryGetValue(type, out activator))
                return activator();

            // Types with no registered factory go to the guard for an unsupported value.
            Guard.ThrowValueNotSupported(type, "type");
            return null;
        }

        /// <summary>
        ///     Is this report of this plug-in
        /// </summary>
        /// <param name="type">Report type</param>
        /// <returns>true/false</returns>
        public override bool ContainsReport(Type type)
        {
            // True only for types that getPages registered, which excludes the Sweathearting page.
            return _reportActivators.ContainsKey(type);
        }

        /// <summary>
        ///     Returns current serialization context
        /// </summary>
        /// <returns>Serialization context. POS storage</returns>
        protected override object GetSerializationContext()
        {
            // Report deserialization receives the POS storage as its context.
            return _storage;
        }

        #endregion

        #region Page management

        /// <summary>
        ///     Return short URL report
        /// </summary>
        /// <param name="name">Report name</param>
        /// <returns>URL</returns>
        public static string GetShortReportUrl(string name)
        {
            // The name is inserted as is, without URL encoding; for example
            // "Pos/report_by_replication" gives "QueryReport?name=Pos/report_by_replication".
            return string.Format("QueryReport?name={0}", name);
        }

        /// <summary>
        ///     Return report URL
        /// </summary>
        /// <param name="name">Report name</param>
        /// <returns>URL</returns>
        public static string GetReportUrl(string name)
        {
            // Prefixes the short URL with the root, giving for example
            // "~/Pos/Home/QueryReport?name=Pos/report_by_replication".
            return RootUrl + GetShortReportUrl(name);
        }

        /// <summary>
        /// Same as createReportPage but only for consolidated reports.
        /// </summary>
        private static Page createPage<T>()
            where T : Reports.PosConsolidatedReportBase
        {
            // Page name and display name come from the report's metadata attribute.
            var attribute = ReportDescriptor.GetReportMetadataAttribute(typeof(T));
            return new Page(attribute.Name, "Menu", attribute.DisplayName, GetReportUrl(attribute.Name));
        }

        private static Page createReportPage<T>()
            where T : ReportBase
        {
            // Reads the metadata attribute of T so the page name, display name and URL all follow
            // the report's declared Name.
            var attribute = ReportDescriptor.GetReportMetadataAttribute(typeof(T));
            return new Page(attribute.Name, "Menu", attribute.DisplayName, GetReportUrl(attribute.Name));
        }

        #endregion

        /// <summary>
        /// UpdatePlugin
        /// </summary>
        public override void RefreshPlugin()
        {
            // Rebuilds pages and activators using the user of the request that triggers the
            // refresh.
            getPages();
        }
    }

    /// <summary>
    ///     Default roles of POS-reports
    /// </summary>
    public class PosRoles
    {
        /// <summary>
        ///     POS operator
        /// </summary>
        [LocalizedDescription("PosRoles_PosOperator_Description", ResourceType = typeof(Resources))]
        [LocalizedDisplayName("PosRoles_PosOperator_DisplayName", ResourceType = typeof(Resources))]
        public const string PosOperator = "PosOperator";

        /// <summary>
        ///     POS Reviewer
        /// </summary>
        [LocalizedDescription("PosRoles_PosReviewer_Description", ResourceType = typeof(Resources))]
        [LocalizedDisplayName("PosRoles_PosReviewer_DisplayName", ResourceType = typeof(Resources))]
        public const string PosReviewer = "PosReviewer";
    }
    
    /// <summary>
    /// PosAreaRegistration
    /// </summary>
    public class PosAreaRegistration : PluginRegistration
    {
        /// <summary>
        /// Area name returned to the registration base; it matches the "Pos" segment used in the
        /// page URLs.
        /// </summary>
        internal const string NAME = "Pos";

        /// <summary>
        /// AreaName
        /// </summary>
        public override string AreaName
        {
            get { return NAME;}
        }

        /// <summary>
        /// PluginType
        /// </summary>
        protected override Type PluginType
        {
            // Tells the registration which plugin class to host in this area.
            get { return typeof (PosPluginImpl); }
        }
    }
}
