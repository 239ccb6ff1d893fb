/*
 * Builds the plugin's report menu and a map from report type to factory, both limited to the
 * reports the current web user is granted. The constructor and RefreshPlugin run getPages, which
 * replaces the root page and the factory map wholesale. ReportDescriptors re-reads the rights on
 * every call and filters the map's keys by type name. CreateReport and ContainsReport consult only
 * the map as last built. Report factories either close over the shared analytics storage or fetch
 * the people counter storage singleton when invoked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Web;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Intellect.Analytics.DataSource;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.PeopleCounter;
using DRAREREX.Intellect.Pos;
using DRAREREX.Reporting.PeopleCounterPlugin.Classes;
using DRAREREX.Reporting.PeopleCounterPlugin.Models;
using DRAREREX.Reporting.PeopleCounterPlugin.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Licensing;
using DRAREREX.Reporting.Plugin.Security;

namespace DRAREREX.Reporting.PeopleCounterPlugin
{
    /// <summary>
    /// Implements the plugin
    /// </summary> 
    [License(IntellectName = "PEOPLE_COUNTER_WEB_REPORT")]
    [Obsolete("Use CustomerBehavior")]
    class PeopleCounterPluginImpl : PluginBase
    {
        /// <summary>
        /// Prefix for every report page URL; GetReportUrl joins it with the query part, so name
        /// "FaceCounterReport" gives "~/PeopleCounter/Home/QueryReport?name=FaceCounterReport".
        /// </summary>
        private const string RootUrl = "~/PeopleCounter/Home/";
        private readonly PosStorage _posStorage;
        // The counter reports read their samples through the analytics storage (145); the people counter's storage
        // (081) holds the users' report rights and the face component check. 2000 s is the data layer's default
        // command timeout (DRAREREX_DBContext).
        private readonly IAnalyticsStorage _analyticsStorage = new AnalyticsStorage(DBSettings.IntellectDB, 2000);

        /// <summary>
        /// Returned by AllowRoles; the single entry is the same string as
        /// PeopleCounterRoles.PeopleCounterOperator.
        /// </summary>
        private static readonly IEnumerable<string> ROLES = new[]
            { "PeopleCounterOperator" };


        public PeopleCounterPluginImpl()
        {
            _posStorage = PosStorage.GetInstance();
            _roles = PluginRoleCollectionFactory.Create<PeopleCounterRoles>();

            // Runs last so RootPage and the factory map exist before any other member reads them;
            // ContainsReport and CreateReport would dereference a null map otherwise.
            getPages();
        }

        private void getPages()
        {
            var pages = new List<Page>();

            // Read once per build; the gender analytics page is added only when this is true and
            // the user also holds that right.
            bool instFace = PeopleCounterStorage.GetInstance().IsInstallFace();

            // With no HTTP context or no user, such as a call outside a request, the name falls
            // back to "anonymous".
            string userName = HttpContext.Current != null && HttpContext.Current.User != null ? HttpContext.Current.User.Identity.Name : "anonymous";

            // An anonymous caller gets every key of the full report list. A named user gets the
            // keys of their stored reports mapped through PeopleCounterReportListMethod. These
            // keys are matched by string against the report names below.
            var rights = userName != "anonymous" ? ReportsList.PeopleCounterReportListMethod(PeopleCounterStorage.GetInstance().GetUserReports(userName).ToList()).Select(r => r.Key).ToList() : ReportsList.PeopleCounterReportList.Select(r => r.Key).ToList();

            // A new dictionary on each build, so a refresh drops reports whose right was removed
            // instead of keeping stale factories.
            _reportActivators = new Dictionary<Type, Func<IReport>>();

            // Each block adds both the menu page and the factory, so any report shown in the menu
            // can also be created; the block order sets the menu order.
            if (rights.Contains("PeopleCounterReport"))
            {
                pages.Add(createPage<PeopleCounterReport>());
                _reportActivators[typeof(PeopleCounterReport)] = () => new PeopleCounterReport(_analyticsStorage);
            }

            if (rights.Contains("FaceCounterReport"))
            {
                    pages.Add(createPage<FaceCounterReport>());
                    _reportActivators[typeof(FaceCounterReport)] = () => new FaceCounterReport(_analyticsStorage);
            }

            if (rights.Contains("FaceCounterByCameraReport"))
            {
                pages.Add(createPage<FaceCounterByCameraReport>());
                _reportActivators[typeof(FaceCounterByCameraReport)] = () => new FaceCounterByCameraReport(_analyticsStorage);
            }

            if (rights.Contains("GenderAnalyticsReport") && instFace)
            {
                pages.Add(createPage<GenderAnalyticsReport>());
                _reportActivators[typeof(GenderAnalyticsReport)] = () => new GenderAnalyticsReport(PeopleCounterStorage.GetInstance());
            }

            if (rights.Contains("FaceCounterSummaryReport"))
            {
                pages.Add(createPage<FaceCounterSummaryReport>());
                _reportActivators[typeof(FaceCounterSummaryReport)] = () => new FaceCounterSummaryReport(PeopleCounterStorage.GetInstance());
            }

            if (rights.Contains("PassReportWithPhoto"))
            {
                pages.Add(createPage<PassReportWithPhoto>());
                // This factory takes no storage, unlike the others.
                _reportActivators[typeof(PassReportWithPhoto)] = () => new PassReportWithPhoto();
            }

            if (rights.Contains("FaceRecognizedReport"))
            {
                pages.Add(createPage<FaceRecognizedReport>());
                _reportActivators[typeof(FaceRecognizedReport)] = () => new FaceRecognizedReport(PeopleCounterStorage.GetInstance());
            }

            // Left out of the build (README): PeopleCounterReportWithPos and FaceCounterByFaceCaptureReport, declared
            // nowhere.

            pages.Add(new Page("ManageUsers", "PeopleCounter", "ManageUsers", "~/PeopleCounter/Settings/ManageUsers", PageType.Settings));
            // Like ManageUsers above, this settings page is appended after all report pages
            // whatever the user's rights.
            pages.Add(new Page("ManageReports", "PeopleCounter", "ManageReports", "~/PeopleCounter/Settings/ManageReports", PageType.Settings));

            // Replaces the previous root page; RootPage returns this object until the next build.
            _rootPage = new Page("PeopleCounter", "Menu", "PeopleCounterReports", "~/PeopleCounter/Home/Index")
            {
                ChildPages = pages
            };
        }

        public override IPageDescriptor RootPage
        {
            get { return _rootPage; }
        }

        private IPageDescriptor _rootPage;

        public override IEnumerable<string> AllowRoles
        {
            get { return ROLES; }
        }


        private readonly IEnumerable<IPluginRole> _roles;

        public override IEnumerable<IPluginRole> Roles
        {
            get { return _roles; }
        }

        public override IEnumerable<IReportDescriptor> ReportDescriptors
        {
            get
            {
                string userName = HttpContext.Current != null && HttpContext.Current.User != null ? HttpContext.Current.User.Identity.Name : "anonymous";
                // Rights are taken again for the current request, so the result can be narrower
                // than the map built earlier. If the map holds PeopleCounterReport and
                // FaceCounterReport but the user's only right is "FaceCounterReport", one
                // descriptor is returned.
                var rights = userName != "anonymous" ? ReportsList.PeopleCounterReportListMethod(PeopleCounterStorage.GetInstance().GetUserReports(userName).ToList()).Select(r => r.Key).ToList() : ReportsList.PeopleCounterReportList.Select(r => r.Key).ToList();
                // Matching uses Type.Name, so each right key must equal its report class name for
                // the report to be listed.
                return _reportActivators.Keys.Where(r => rights.Contains(r.Name) ).Select(r => new ReportDescriptor(r)).ToArray();
            }
        }

        private IDictionary<Type, Func<IReport>> _reportActivators;

        public override IReport CreateReport(Type type)
        {
            Guard.ArgumentNotNull(type, "type");

            Func<IReport> activator;
            // Types absent from the map are passed to ThrowValueNotSupported instead of being
            // created.
            if (_reportActivators.TryGetValue(type, out activator))
                return activator();

            Guard.ThrowValueNotSupported(type, "type");
            return null;
        }

        public override bool ContainsReport(Type type)
        {
            // Checks the map as last built, not the current request's rights.
            return _reportActivators.ContainsKey(type);
        }

        protected override object GetSerializationContext()
        {
            // Gives the people counter storage singleton and the POS storage, in that order.
            return new object[] {
                PeopleCounterStorage.GetInstance(),
                _posStorage
            };
        }

        public static string GetShortReportUrl(string name)
        {
            return String.Format("QueryReport?name={0}", name);
        }

        public static string GetReportUrl(string name)
        {
            return RootUrl + GetShortReportUrl(name);
        }

        /// <summary>
        /// Reads the report's metadata attribute; its name becomes both the page id and the URL
        /// query value, and its display name becomes the caption.
        /// </summary>
        private static Page createPage<T>()
            where T : ReportBase
        {
            var attribute = ReportDescriptor.GetReportMetadataAttribute(typeof(T));
            return new Page(
                attribute.Name,
                "Menu",
                attribute.DisplayName,
                GetReportUrl(attribute.Name));
        }

        public override void RefreshPlugin()
        {
            // Rebuilds pages and factories against the user of the current request.
            getPages();
        }
    }

    /// <summary>
    /// Выбор прав для плагина
    /// </summary>
    [Obsolete]
    public class PeopleCounterRoles
    {
        /// <summary>
        /// Выбор права для плагина
        /// </summary>
        [LocalizedDisplayName("PeopleCounterRoles_PeopleCounterOperator_DisplayName", ResourceType = typeof(DRAREREX.Reporting.PeopleCounterPlugin.Resources))]
        [LocalizedDescription("PeopleCounterRoles_PeopleCounterOperator_Description", ResourceType = typeof(DRAREREX.Reporting.PeopleCounterPlugin.Resources))]
        public const string PeopleCounterOperator = "PeopleCounterOperator";
    }
}
