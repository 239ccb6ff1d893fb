/*
 * Exposes the queue-length reports to the reporting host as a plugin. getPages, called by the
 * constructor and by RefreshPlugin, reads ReportsList.QueueLengthReportList. For each key it
 * recognises, it adds a menu page under the QueueLength root and an activator that creates the
 * report. ReportDescriptors, ContainsReport and CreateReport all read that activator dictionary,
 * so they only know the reports enabled at the last refresh. Roles come from the constants in
 * QueueLengthRoles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Licensing;
using DRAREREX.Reporting.Plugin.Security;
using DRAREREX.Reporting.QueueLengthPlugin.Code;
using DRAREREX.Reporting.QueueLengthPlugin.Models;

namespace DRAREREX.Reporting.QueueLengthPlugin
{
    [System.Obsolete("Use CustomerBehavior")]
    [License(IntellectName = "OCCUPANCY_COUNTER_WEB_REPORT")]
    class QueueLengthPluginImpl : PluginBase
    {
        /// <summary>
        /// Prefix for the report page URLs that GetReportUrl builds.
        /// </summary>
        private const string RootUrl = "~/QueueLength/Home/";

        private static readonly IEnumerable<string> ROLES = new string[] { "QueueLengthOperator" };

        IDictionary<Type, Func<IReport>> _reportActivators;
        private IPageDescriptor _rootPage;

        /// <summary>
        /// Built once per type from QueueLengthRoles and shared by every instance.
        /// </summary>
        private static readonly IEnumerable<IPluginRole> _roles = PluginRoleCollectionFactory.Create<QueueLengthRoles>();

        /// <summary>
        /// Calls getPages at once, so RootPage and the activators are set before first use.
        /// </summary>
        public QueueLengthPluginImpl()
        {
            _reportActivators = new Dictionary<Type, Func<IReport>>();
            getPages();
        }

        /// <summary>
        /// A report gets a menu page and an activator only when its key is in
        /// QueueLengthReportList. The activator dictionary is rebuilt on each call, so a refresh
        /// removes reports that have left the list.
        /// </summary>
        private void getPages()
        {
            List<Page> childPages = new List<Page>();
            _reportActivators = new Dictionary<Type, Func<IReport>>();

            // Keys are compared as exact strings; a key other than the three checked below adds
            // nothing.
            var userRoles = ReportsList.QueueLengthReportList.Select(r => r.Key).ToList();

            if (userRoles.Contains("QueueLengthReport"))
            {
                childPages.Add(createPage<QueueLengthReport>());
                _reportActivators[typeof(QueueLengthReport)] = () => new QueueLengthReport();
            }
            if (userRoles.Contains("AverageQueueLengthReport"))
            {
                childPages.Add(createPage<AverageQueueLengthReport>());
                _reportActivators[typeof(AverageQueueLengthReport)] = () => new AverageQueueLengthReport();
            }

            if (userRoles.Contains("LimitOverflowReport"))
            {
                childPages.Add(createPage<LimitOverflowReport>());
                _reportActivators[typeof(LimitOverflowReport)] = () => new LimitOverflowReport();
            }

            // The root page is replaced on each call, so a refresh swaps in the new child list.
            _rootPage = new Page("QueueLength", "Menu", "QueueLengthReports", "~/QueueLength/Home/Index")
            {
                ChildPages = childPages,
            };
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
                return _reportActivators.Keys
                    .Select(r => new ReportDescriptor(r))
                    .ToArray();

            }
        }

        /// <summary>
        /// Each call creates a new report through the activator for that type. A type left out by
        /// the last getPages run goes to Guard.ThrowValueNotSupported instead.
        /// </summary>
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
            return null;
        }

        public static string GetShortReportUrl(string name)
        {
            return string.Format("QueryReport?name={0}", name);
        }

        /// <summary>
        /// For example, "X" gives "~/QueueLength/Home/QueryReport?name=X"; the name is inserted
        /// without encoding.
        /// </summary>
        public static string GetReportUrl(string name)
        {
            return RootUrl + GetShortReportUrl(name);
        }

        /// <summary>
        /// The page name, display name and URL all come from the report's ReportMetadata attribute,
        /// so QueueLengthReport gets the name "QueueLength/QueueLengthReport".
        /// </summary>
        private static Page createPage<T>() where T : ReportBase
        {
            var metadata = ReportDescriptor.GetReportMetadataAttribute(typeof(T));

            return new Page(
                metadata.Name,
                "Menu",
                metadata.DisplayName,
                GetReportUrl(metadata.Name));
        }

        public override void RefreshPlugin()
        {
            getPages();
        }

    }
}
