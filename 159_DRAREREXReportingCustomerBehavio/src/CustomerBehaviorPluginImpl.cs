/*
 * Registers the customer behavior reporting plugin. It builds a menu tree and a map of report
 * activators from the report rights of the user on the current HTTP request. getPages runs in the
 * constructor and on RefreshPlugin. It adds a menu page and an activator for each report the user
 * may see, plus the two settings pages. ReportDescriptors, CreateReport and ContainsReport all
 * read that activator map, and HomeController uses them to find and create reports by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DRAREREX.Reporting.CustomerBehaviorPlugin.Classes;
using DRAREREX.Reporting.CustomerBehaviorPlugin.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Licensing;
using DRAREREX.Reporting.Plugin.Security;
using DRAREREX.Utility;
using DRAREREX.Intellect.CustomerBehavior;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin
{
    [License(IntellectName = "CUSTOMER_BEHAVIOR_WEB_REPORT")]
    public class CustomerBehaviorPluginImpl : PluginBase
    {
        /// <summary>
        /// Prefix of every report URL built by GetReportUrl.
        /// </summary>
        private const string RootUrl = "~/CustomerBehavior/Home/";

        private static readonly IEnumerable<string> ROLES = new[] { CustomerBehaviorRoles.CustomerBehaviorOperator };

        /// <summary>
        /// Keyed by report type. getPages only adds or overwrites entries, so a type registered
        /// once stays registered after later refreshes.
        /// </summary>
        private IDictionary<Type, Func<IReport>> _reportActivators;

        private IPageDescriptor _rootPage;
        private void getPages()
        {
            var pages = new List<DRAREREX.Reporting.Plugin.Page>();

            // The first operand alone covers any request with a non-null User, authenticated or
            // not. "anonymous" results only when there is no context or no user.
            var user = HttpContext.Current != null && HttpContext.Current.User != null
                || HttpContext.Current != null && HttpContext.Current.User != null && HttpContext.Current.User.Identity.IsAuthenticated
                ? HttpContext.Current.User.Identity.Name
                : "anonymous";

            // A named user gets their stored report names, limited to existing report types.
            // "anonymous" gets every report.
            var rights = user != "anonymous" ? ReportsList.CustomerBehaviorReportListMethod(CustomerBehaviorStorage.GetInstance().GetUserReports(user).ToList()).Select(r => r.Key).ToList() : ReportsList.CustomerBehaviorReportList.Select(r => r.Key).ToList();
            // These strings must equal the type names, because the ReportsList keys are Type.Name.
            if (rights.Contains("ZoneActivityReport"))
            {
                pages.Add(createPage<ZoneActivityReport>());

                _reportActivators[typeof(ZoneActivityReport)] = () => new ZoneActivityReport();
            }

            if (rights.Contains("ZoneHeatMapReport"))
            {
                pages.Add(createPage<ZoneHeatMapReport>());

                _reportActivators[typeof(ZoneHeatMapReport)] = () => new ZoneHeatMapReport();
            }

            // The settings pages are added whatever the user's report rights are.
            pages.Add(new DRAREREX.Reporting.Plugin.Page("Index", "CustomerBehavior", "CustomerBehaviorSettings", "~/CustomerBehavior/Settings/Index", PageType.Settings));
            pages.Add(new DRAREREX.Reporting.Plugin.Page("ManageReports", "Pos", "ManageReports", "~/CustomerBehavior/Settings/ManageReports", PageType.Settings));

            _rootPage = new DRAREREX.Reporting.Plugin.Page("CustomerBehavior", "Menu", "CustomerBehaviorReports", "~/CustomerBehavior/Home/Index")
            {
                ChildPages = pages
            };
        }
        public CustomerBehaviorPluginImpl()
        {
            // The map must exist before getPages writes into it.
            _reportActivators = new Dictionary<Type, Func<IReport>>();
            getPages();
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

        private static readonly IEnumerable<IPluginRole> _roles = PluginRoleCollectionFactory.Create<CustomerBehaviorRoles>();

        public override IEnumerable<IReportDescriptor> ReportDescriptors
        {
            get
            {
                var user = HttpContext.Current != null && HttpContext.Current.User != null
                           || HttpContext.Current != null && HttpContext.Current.User != null && HttpContext.Current.User.Identity.IsAuthenticated
                    ? HttpContext.Current.User.Identity.Name
                    : "anonymous";

                // Rights are recomputed on each read for the current request's user.
                var rights = user != "anonymous" ? ReportsList.CustomerBehaviorReportListMethod(CustomerBehaviorStorage.GetInstance().GetUserReports(user).ToList()).Select(r => r.Key).ToList() : ReportsList.CustomerBehaviorReportList.Select(r => r.Key).ToList();

                // Only registered types the current user still has rights to are described.
                return _reportActivators.Keys.Where(r => rights.Contains(r.Name)).Select(r => new ReportDescriptor(r)).ToArray();
            }
        }

        public override IReport CreateReport(Type type)
        {
            DRAREREX.Intellect.DataTypes.Guard.ArgumentNotNull(type, "type");

            Func<IReport> reportActivator;
            // An unregistered type goes to ThrowValueNotSupported. The null return is reached only
            // if that call returns.
            if (_reportActivators.TryGetValue(type, out reportActivator))
            {
                return reportActivator();
            }

            DRAREREX.Intellect.DataTypes.Guard.ThrowValueNotSupported(type, "type");

            return null;
        }

        public override bool ContainsReport(Type type)
        {
            return _reportActivators.ContainsKey(type);
        }

        protected override object GetSerializationContext()
        {
            return null;
        }

        /// <summary>
        /// The name is inserted without encoding. For example, "ZoneHeatMapReport" gives
        /// "QueryReport?name=ZoneHeatMapReport", and GetReportUrl prefixes this to make
        /// "~/CustomerBehavior/Home/QueryReport?name=ZoneHeatMapReport".
        /// </summary>
        public static string GetShortReportUrl(string name)
        {
            return String.Format("QueryReport?name={0}", name);
        }

        public static string GetReportUrl(string name)
        {
            return RootUrl + GetShortReportUrl(name);
        }

        /// <summary>
        /// The page id and URL come from the metadata Name, and the menu caption comes from
        /// DisplayName.
        /// </summary>
        private static DRAREREX.Reporting.Plugin.Page createPage<T>() where T : ReportBase
        {
            var attr = ReportDescriptor.GetReportMetadataAttribute(typeof(T));

            return new Page(attr.Name, "Menu", attr.DisplayName, GetReportUrl(attr.Name));
        }

        /// <summary>
        /// Rebuilds the menu for whoever is on the current request.
        /// </summary>
        public override void RefreshPlugin()
        {
            getPages();
        }
    }
}
