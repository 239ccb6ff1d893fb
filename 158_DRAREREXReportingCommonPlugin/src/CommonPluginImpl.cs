/*
 * Registers report pages and report factories with the plugin host, filtered by the current web
 * user's report rights. The constructor and RefreshPlugin both run getPages. getPages reads the
 * user's rights from storage, adds a page and an activator for each permitted report, and puts
 * them with three fixed settings pages under one root page. ReportDescriptors re-reads the rights
 * on each call and filters the activator table, while CreateReport and ContainsReport use that
 * table directly. The same IStorage instance is shared by every report created and is also
 * returned as the serialization context.
 */
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;
using DRAREREX.Reporting.Common;
using DRAREREX.Reporting.CommonPlugin.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Licensing;
using DRAREREX.Reporting.Plugin.Security;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using DRAREREX.Reporting.CommonPlugin;

namespace DRAREREX.Reporting.CommonPlugin
{
    [License(IntellectName = "COMMON_WEB_REPORT")]
    class CommonPluginImpl : PluginBase
    {
        /// <summary>
        /// Virtual-path prefix for report pages; for example GetReportUrl("ProtocolReport") gives
        /// "~/Common/Report/QueryReport?name=ProtocolReport".
        /// </summary>
        private const string RootUrl = "~/Common/Report/";

        /// <summary>
        /// Returned by AllowRoles; it holds the same string as the constant in CommonReportRoles.
        /// </summary>
        private static readonly IEnumerable<string> _allowedRoles = new[] { "CommonReportOperator" };

        /// <summary>
        /// Role descriptors built once from CommonReportRoles and shared by all instances of the
        /// plugin.
        /// </summary>
        private static readonly IEnumerable<IPluginRole> _roles = PluginRoleCollectionFactory.Create<CommonReportRoles>();

        private readonly IStorage _storage;
        /// <summary>
        /// Maps each report type the user may open to a factory that builds a new report over the
        /// storage; only getPages fills it, so its keys also drive ContainsReport and
        /// ReportDescriptors.
        /// </summary>
        private IDictionary<Type, Func<IReport>> _reportActivators;
        private IPageDescriptor _rootPage;

        private static bool _isUpdate = false;

        public CommonPluginImpl(IStorage storage)
        {
            // Storage must be assigned before getPages runs, because getPages uses _storage for
            // the rights lookup.
            _storage = Guard.ArgumentNotNull(storage, "storage");
            _reportActivators = new Dictionary<Type, Func<IReport>>();

            getPages(storage);
        }

        private void getPages(IStorage storage)
        {
            var pages = new List<Page>();
            // With no current request or user object, the name falls back to "anonymous", which
            // selects the full common report list instead of a per-user lookup.
            var username = HttpContext.Current != null && HttpContext.Current.User != null
                ? HttpContext.Current.User.Identity.Name
                : "anonymous";
            // Rights are the keys of the report list, and each key is matched below against a
            // report's name, so a key such as "ProtocolReport" enables that page.
            var rights = username != "anonymous"
                ? ReportsList.CommonReportListMethod(_storage.GetUserReports(username).ToList()).ToList().Select(r => r.Key).ToList()
                : ReportsList.CommonReportList.Select(r => r.Key).ToList();

            // bool.TryParse accepts only "true" or "false" in any case, so the default "0" or a
            // value like "1" fails to parse and leaves the department report disabled.
            var config = ConfigurationManager.AppSettings["EnableProtocolByDepartmentReport"] ?? "0";
            bool enableProtocolByDepartment = false;
            bool.TryParse(config, out enableProtocolByDepartment);


            // Each granted report adds both a menu page and a factory; the two stay paired so
            // every listed page can also be created.
            if (rights.Contains("ProtocolReport"))
            {
                pages.Add(createPage<ProtocolReport>());
                _reportActivators[typeof(ProtocolReport)] = () => new ProtocolReport(storage);
            }

            if (enableProtocolByDepartment && rights.Contains("ProtocolByDepartmentReport"))
            {
                pages.Add(createPage<ProtocolByDepartmentReport>());
                _reportActivators[typeof(ProtocolByDepartmentReport)] = () => new ProtocolByDepartmentReport(storage);
            }

            if (rights.Contains("UpdateReport"))
            {
                pages.Add(createPage<UpdateReport>());
                _reportActivators[typeof(UpdateReport)] = () => new UpdateReport(storage);
            }

            if (rights.Contains("UpdatePersonReport"))
            {
                pages.Add(createPage<UpdatePersonReport>());
                _reportActivators[typeof(UpdatePersonReport)] = () => new UpdatePersonReport(storage);
            }
            if (rights.Contains("ObjStatesReport"))
            {
                pages.Add(createPage<ObjStatesReport>());
                _reportActivators[typeof(ObjStatesReport)] = () => new ObjStatesReport(storage);
            }
            if (rights.Contains("GraphicReportEvents"))
            {
                pages.Add(createPage<GraphicReportEvents>());
                _reportActivators[typeof(GraphicReportEvents)] = () => new GraphicReportEvents(storage);
            }
            // The operator events report also needs storage to report the feature as available, so
            // the right alone does not show it.
            if (rights.Contains("OperatorEventsReport") && _storage.IsAvialablePosOperatorReport())
            {
                pages.Add(createPage<OperatorEventsReport>());
                _reportActivators[typeof(OperatorEventsReport)] = () => new OperatorEventsReport(storage);
            }
            if (rights.Contains("CameraReport"))
            {
                pages.Add(createPage<CameraReport>());
                _reportActivators[typeof(CameraReport)] = () => new CameraReport(storage);
            }
            // The three settings pages are added whatever the user's rights are.
            pages.Add(new Page(name: "ManageUsers", parent: "CommonReports", displayName: "ManageUsers", url: "~/Common/Settings/ManageUsers", pageType: PageType.Settings));
            pages.Add(new Page(name: "ManageReports", parent: "CommonReports", displayName: "ManageReports", url: "~/Common/Settings/ManageReports", pageType: PageType.Settings));
            pages.Add(new Page(name: "ConfigurationSettings", parent: "CommonReports", displayName: "ConfigurationSettings", url: "~/Common/Settings/ConfigurationSettings", pageType: PageType.Settings));
            // The report pages name "Menu" as their parent, but they are attached here as children
            // of the root in the order they were added.
            _rootPage = new Page(name: "CommonReports",
                                 parent: "Menu",
                                 displayName: "CommonReports",
                                 url: RootUrl + "Index") { ChildPages = pages };
        }

        /// <summary>
        /// Page name and display name come from the report type's metadata attribute, so the URL
        /// query carries the attribute name, not the class name.
        /// </summary>
        private static Page createPage<T>() where T : ReportBase
        {
            ReportMetadataAttribute attr = ReportDescriptor.GetReportMetadataAttribute(typeof(T));
            return new Page(name: attr.Name,
                            parent: "Menu",
                            displayName: attr.DisplayName,
                            url: GetReportUrl(attr.Name));
        }

        internal static string GetShortReportUrl(string name)
        {
            return string.Format("QueryReport?name={0}", name);
        }

        internal static string GetReportUrl(string name)
        {
            return RootUrl + GetShortReportUrl(name);
        }

        public override IPageDescriptor RootPage
        {
            get { return _rootPage; }
        }

        public override IEnumerable<string> AllowRoles
        {
            get { return _allowedRoles; }
        }

        public override IEnumerable<IReportDescriptor> ReportDescriptors
        {
            get
            {
                // Rights are recomputed for the current request and then matched against activator
                // keys by type name; for example typeof(CameraReport) passes only if
                // "CameraReport" is a right.
                var username = HttpContext.Current != null && HttpContext.Current.User != null
                ? HttpContext.Current.User.Identity.Name
                : "anonymous";
                var rights = username != "anonymous"
                ? ReportsList.CommonReportListMethod(_storage.GetUserReports(username).ToList()).ToList().Select(r => r.Key).ToList()
                : ReportsList.CommonReportList.Select(r => r.Key).ToList();

                return _reportActivators.Keys.Where(r => rights.Contains(r.Name)).Select(r => new ReportDescriptor(r)).ToArray();
            }
        }

        public override IReport CreateReport(Type type)
        {
            Guard.ArgumentNotNull(type, "type");

            Func<IReport> activator = null;
            // A match runs the stored factory, so each call returns a new report over the shared
            // storage.
            if (_reportActivators.TryGetValue(type, out activator))
                return activator();

            // Types not registered in the last page build go to Guard.ThrowValueNotSupported; null
            // is returned only if that call returns.
            Guard.ThrowValueNotSupported(type, "type");
            return null;
        }

        /// <summary>
        /// True only for types registered during the last page build, so it reflects the rights in
        /// force at that time.
        /// </summary>
        public override bool ContainsReport(Type type)
        {
            return _reportActivators.ContainsKey(type);
        }

        public override IEnumerable<IPluginRole> Roles
        {
            get
            {
                return _roles;
            }
        }

        /// <summary>
        /// The object handed back is the same storage instance passed to the constructor.
        /// </summary>
        protected override object GetSerializationContext()
        {
            return _storage;
        }

        public override void RefreshPlugin()
        {
            // Reruns the page build with the current user's rights and replaces the root page
            // and the activator table.
            _reportActivators = new Dictionary<Type, Func<IReport>>();
            getPages(_storage);
        }
    }
}
