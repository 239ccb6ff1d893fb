/*
 * Registers the Railway reporting area and builds its plugin, which shows up to three report pages
 * under a single root menu page. The constructor keeps the work-time storage and calls getPages.
 * getPages builds two things together: the page tree and a map from report type to a factory that
 * creates that report. RefreshPlugin calls getPages again to rebuild both. ReportDescriptors,
 * CreateReport and ContainsReport all read that same map, so they always match the menu that was
 * last built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Licensing;
using DRAREREX.Reporting.Railway.Models.Reports;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using System.Configuration;
using GeneralDetailedReport = DRAREREX.Reporting.WorkTime.Models.Reports.GeneralDetailedReport;

namespace DRAREREX.Reporting.Railway
{
    /// <summary>
    /// AreaName returns NAME, the same value used as the key of the root page; PluginType names
    /// RailwayPluginImpl as the plugin class for the area.
    /// </summary>
    public class AreaRegistration : PluginRegistration
    {
        internal const String NAME = "Railway";

        public override String AreaName
        {
            get { return NAME; }
        }

        protected override Type PluginType
        {
            get { return typeof(RailwayPluginImpl); }
        }
    }

    [License(IntellectName = "WT_WEB_REPORT")]
    internal class RailwayPluginImpl : PluginBase
    {
        private const String RootUrl = "~/Railway/Report/";
        /// <summary>
        /// Returned as-is by AllowRoles.
        /// </summary>
        private readonly static String[] ROLES = new[] { RailwayRoles.WorktimeOperator, RailwayRoles.AccessManagerOperator };
        private readonly IWorkTimeStorage _storage;
        /// <summary>
        /// Replaced by a new dictionary on every getPages call; each factory creates a new report
        /// bound to the storage.
        /// </summary>
        private IDictionary<Type, Func<IReport>> _reportActivators;

        /// <summary>
        /// Uses the report's metadata Name both as the page key and as the query value in its URL,
        /// and its DisplayName as the menu text.
        /// </summary>
        static private Page createPage<T>() where T : ReportBase
        {
            var reportMetadataAttribute = ReportDescriptor.GetReportMetadataAttribute(typeof(T));
            return new Page(reportMetadataAttribute.Name, "Menu", reportMetadataAttribute.DisplayName, GetReportUrl(reportMetadataAttribute.Name));
        }
        /// <summary>
        /// Same as createPage but limited to BaseURVReport types; all three Railway pages are built
        /// through this one.
        /// </summary>
        static private Page createUrvPage<T>() where T : DRAREREX.Reporting.BaseURV.Models.Reports.BaseURVReport
        {
            var reportMetadataAttribute = ReportDescriptor.GetReportMetadataAttribute(typeof(T));
            return new Page(reportMetadataAttribute.Name, "Menu", reportMetadataAttribute.DisplayName, GetReportUrl(reportMetadataAttribute.Name));
        }


        /// <summary>
        /// The storage is kept for the report factories, for refreshes and as the serialization
        /// context.
        /// </summary>
        public RailwayPluginImpl(IWorkTimeStorage storage)
        {
            _storage = Guard.ArgumentNotNull(storage, "storage");
            getPages(_storage);

        }

        /// <summary>
        /// Reports are added only when the EnableRailwayPlugin setting parses as true and
        /// checkAvailableWT returns true. A missing setting falls back to "false", and text that
        /// won't parse leaves the flag false. In either case the root page has no children and the
        /// map stays empty.
        /// </summary>
        private void getPages(IWorkTimeStorage storage)
        {
            var pages = new List<Page>();

            // A fresh map lets a refresh re-add the same keys; Add on the old map would reject
            // duplicates.
            _reportActivators = new Dictionary<Type, Func<IReport>>();


            Boolean railwayConfigEnable = false;
            var isExistWT = _storage.checkAvailableWT();
            if (Boolean.TryParse(ConfigurationManager.AppSettings["EnableRailwayPlugin"] ?? "false", out railwayConfigEnable))
            {
                if (railwayConfigEnable)
                {
                    if (isExistWT)
                    {
                        // Menu order follows the order of these Add calls: detailed, general,
                        // direction.
                        pages.Add(createUrvPage<GeneralDetailedReport>());

                        _reportActivators.Add(typeof(GeneralDetailedReport), () => new GeneralDetailedReport(storage));

                        pages.Add(createUrvPage<GeneralReport>());
                        _reportActivators.Add(typeof(GeneralReport), () => new GeneralReport(storage));

                        pages.Add(createUrvPage<DirectionReport>());
                        _reportActivators.Add(typeof(DirectionReport), () => new DirectionReport(storage));
                    }
                }
            }
            // The root page is built even when it has no report pages, so RootPage is always set
            // after construction.
            _rootPage = new Page(AreaRegistration.NAME, "Menu", "RailwayReports", RootUrl + "Index")
            {
                            ChildPages = pages
            };
        }
        /// <summary>
        /// Example: name "GeneralReport" gives "QueryReport?name=GeneralReport", and GetReportUrl
        /// prefixes it to "~/Railway/Report/QueryReport?name=GeneralReport".
        /// </summary>
        public static String GetShortReportUrl(String name)
        {
            return String.Format("{0}?name={1}", "QueryReport", name);
        }
        public static String GetReportUrl(String name)
        {
            return RootUrl + GetShortReportUrl(name);
        }

        private IPageDescriptor _rootPage;
        public override IPageDescriptor RootPage { get { return _rootPage; } }

        public override IEnumerable<String> AllowRoles
        {
            get { return ROLES; }
        }

        public override IEnumerable<IReportDescriptor> ReportDescriptors
        {
            // Builds a new descriptor array on every read, from the types registered by the last
            // getPages.
            get { return _reportActivators.Keys.Select(r => new ReportDescriptor(r)).ToArray(); }
        }

        /// <summary>
        /// A known type returns a new report from its factory on each call. An unknown type goes to
        /// Guard.ThrowValueNotSupported, and the null return comes after that call.
        /// </summary>
        public override IReport CreateReport(Type type)
        {
            Guard.ArgumentNotNull(type, "type");
            Func<IReport> func;
            if (_reportActivators.TryGetValue(type, out func))
                return func();
            Guard.ThrowValueNotSupported(type, "type");
            return null;
        }

        public override Boolean ContainsReport(Type type)
        {
            return _reportActivators.ContainsKey(type) ;
        }

        public override IEnumerable<DRAREREX.Reporting.Plugin.Security.IPluginRole> Roles
        {
            // No plugin roles are declared here; page access relies on AllowRoles.
            get { return Enumerable.Empty<DRAREREX.Reporting.Plugin.Security.IPluginRole>(); }
        }

        protected override Object GetSerializationContext()
        {
            return _storage;
        }

        /// <summary>
        /// Reads the config setting and storage availability again, so pages can appear or
        /// disappear without building a new plugin.
        /// </summary>
        public override void RefreshPlugin()
        {
            getPages(_storage);
        }

    }

    /// <summary>
    /// These constants are the role names placed in ROLES; the attributes give resource keys for
    /// their display names and descriptions.
    /// </summary>
    public class RailwayRoles
    {
        [LocalizedDisplayName("DRAREREX.Reporting.Worktime", "WorkTimeRoles_WorktimeOperator_DisplayName")]
        [LocalizedDescription("DRAREREX.Reporting.Worktime", "WorkTimeRoles_WorktimeOperator_Description")]
        public const String WorktimeOperator = "WorktimeOperator";

        [LocalizedDisplayName("AccessManager", "AccessManagerRoles_AccessManagerOperator_DisplayName")]
        [LocalizedDescription("AccessManager", "AccessManagerRoles_AccessManagerOperator_Description")]
        public const String AccessManagerOperator = "AccessManagerOperator";
    }
}
