/*
 * Builds a PDF gender analytics report from the server|camera entries, period and grouping that
 * the user picks in an editor fed by InitializeAdditionalViewData. Generate calls GetReportSource,
 * which calls GetReportData; that method groups the selected cameras by server and posts one JSON
 * request per server to a REST service. Each non-null result is turned into chart bitmaps, which
 * are bound with the period, title and version to an embedded template. The settings survive
 * serialization through GetObjectData and the matching protected constructor, which also takes the
 * storage from the streaming context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.PeopleCounter;
using DRAREREX.Intellect.PeopleCounter.classes;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.PeopleCounterPlugin.Classes;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using Newtonsoft.Json;
using RestSharp;
using PerpetuumSoft.Reporting.Components;
using DRAREREX.Logging;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Reports
{
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Text;

    using DRAREREX.Intellect.Analytics.Contract;

    using PerpetuumSoft.Reporting.DOM;

    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "3F20C596-244B-4928-A618-BD94D205C616")]
    public class GenderAnalyticsReport : ReportBase
    {
        public const string REPORT_NAME = "PeopleCounter/GenderAnalyticsReport";
        /// <summary>
        /// Each editor attribute below is linked by this kind of key to the entry that
        /// InitializeAdditionalViewData adds under the same string.
        /// </summary>
        protected const string FIRSERVERS_VIEWDATA_KEY = "FirserverList";
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        protected const string GROUP_TYPE_VIEWDATA_KEY = "GroupTypes";
        /// <summary>
        /// This is a manifest resource name relative to the namespace prefix that
        /// GetTemplateContent prepends.
        /// </summary>
        private const string CHART_TEMPLATE_FILE_PATH = "Templates.genderAnalytics.rst";

        /// <summary>
        /// Flags combine the period choices the editor offers; the constructor default,
        /// CurrentWeek, is one of them. The previous 24 hours (the older contract's Previous24Hours) are 148's
        /// NHoursAgo, whose count the period holds.
        /// </summary>
        protected const DatePeriodType AVAILABLE_PERIOD_TYPES = DatePeriodType.UserDefinedPeriod | DatePeriodType.Week
                                                               | DatePeriodType.Month | DatePeriodType.Day
                                                               | DatePeriodType.CurrentWeek | DatePeriodType.LastMonth
                                                               | DatePeriodType.CurrentMonth | DatePeriodType.NHoursAgo;

        /// <summary>
        /// Supplies the server list for the editor, and both constructors set it.
        /// </summary>
        private readonly PeopleCounterStorage _storage;

        /// <summary>
        /// GetReportData reads each entry as "server|camera", and entries without a '|' add nothing
        /// to the report.
        /// </summary>
        [TreeView(FIRSERVERS_VIEWDATA_KEY, IsRequired = true)]
        [LocalizedDisplayName("Firservers", ResourceType = typeof(Resources))]
        public IEnumerable<string> Firservers { get; set; }

        [DropDownListView(ViewDataKey = GROUP_TYPE_VIEWDATA_KEY)]
        [LocalizedDisplayName("SelectGroupType")]
        public GroupTypes GroupType { get; set; }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period", ResourceType = typeof(Resources))]
        public DateTimePeriod Period { get; set; }

        public GenderAnalyticsReport(PeopleCounterStorage storage)
        {
            // Guard rejects a null storage, and the defaults select no cameras and the current
            // week.
            _storage = DRAREREX.Utility.Guard.ArgumentNotNull(storage, "storage");
            Firservers = new List<string>();
            Period = new DateTimePeriod { CurrentPeriodType = DatePeriodType.CurrentWeek };
        }

        protected GenderAnalyticsReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The streaming context must carry an object array that holds exactly one
            // PeopleCounterStorage, or Single throws.
            var contextArr = (object[])context.Context;
            _storage = contextArr.Single(x => x is PeopleCounterStorage) as PeopleCounterStorage;

            // Only entries whose names match a property are applied, and a property with no entry
            // keeps its default; Firservers is not set anywhere else in this constructor.
            foreach (var item in info)
            {
                if (item.Name == ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Firservers))
                    Firservers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Firservers), typeof(IEnumerable<string>));

                if (item.Name == ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period))
                    Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), typeof(DateTimePeriod));

                if (item.Name == ReflectionUtility.GetMemberName<GroupTypes>(() => GroupType))
                    GroupType = (GroupTypes)info.GetValue(ReflectionUtility.GetMemberName<GroupTypes>(() => GroupType), typeof(GroupTypes));
            }

        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            // The serialization constructor compares against these same names, so any change has
            // to be made on both sides.
            si.AddValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Firservers), Firservers);
            si.AddValue(ReflectionUtility.GetMemberName<GroupTypes>(() => GroupType), GroupType);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // The list is built from every server in storage, and the current selection is passed
            // along with it.
            var firserverList = new FirserverList(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Firservers), _storage.GetFiservers(), Firservers);
            data.Add(FIRSERVERS_VIEWDATA_KEY, firserverList);

            // Each GroupTypes value becomes an item whose Value is its integer and whose Text is
            // looked up in the Shared resources by the enum name. The item is selected when it
            // equals the current GroupType.
            data.Add(GROUP_TYPE_VIEWDATA_KEY, Enum.GetValues(typeof(GroupTypes)).Cast<int>().Select(e => new SelectListItem
            {
                Text = SharpShooterMultiLanguage.GetInstance().GetString("Shared", Enum.GetName(typeof(GroupTypes), e)),
                Value = e.ToString(),
                Selected = Equals(e, (int)GroupType)
            }).ToList());

            // The combined flags value is stored as is for the period editor.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, AVAILABLE_PERIOD_TYPES);
        }

        internal List<FaceAnalitycByTimeResult> GetReportData(DateTime generateDate)
        {
            var report = new List<FaceAnalitycByTimeResult>();
            // For example, "s1|c1", "s1|c2", "s2|c3" and "s3" give s1 with [c1, c2] and s2 with
            // [c3], and "s3" is dropped. When an entry has more than one '|', the first part is
            // the server and the last part is the camera.
            var cams = Firservers.Where(a => a.Contains('|'))
                .Select(a => new { server = a.Split('|').First(), camera = a.Split('|').Last() })
                .GroupBy(a => a.server).Select(a => new { server = a.Key, cams = a.Select(__ => __.camera).ToArray() });

            foreach (var camsGroup in cams)
            {
                // The period bounds are resolved against generateDate on each call, and results
                // are appended in group order, one per server.
                report.Add(GetFaceData(camsGroup.server, camsGroup.cams, this.Period.GetFrom(generateDate), this.Period.GetTo(generateDate)));
            }

            return report;
        }

        private FaceAnalitycByTimeResult GetFaceData(string firserverId, string[] camerasId, DateTime dateFrom,
                                                    DateTime dateTo)
        {
            // The base URL comes from the GenderAnalyticsUrl app setting, and the request path
            // below is appended to it.
            var client = new RestClient(ConfigurationManager.AppSettings["GenderAnalyticsUrl"]);
            // Ages 0 to 123 and gender codes 0, 1 and 2 are all requested, so results are limited
            // only by server, cameras and time. Both bounds are converted to UTC and formatted
            // with milliseconds and no zone suffix.
            var request = new FaceAnalitycByTimeRequest
            {
                server_id = firserverId,
                minAge = 0,
                maxAge = 123,
                genders = new[] { 0, 1, 2 },
                dateTimeFrom = dateFrom.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                dateTimeTo = dateTo.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                cameraIds = camerasId,
                returnLocalTime = 1
            };
            var restRequest = new RestRequest("/GetAnalitycByTime", Method.POST);
            restRequest.AddHeader("Accept", "application/json");
            restRequest.AddHeader("Content-type", "application/json");
            restRequest.RequestFormat = DataFormat.Json;
            restRequest.AddJsonBody(request);
            Log.Info("GetFaceData request json: {0}", JsonConvert.SerializeObject(request));

            // The response body is deserialized straight into the result type, and GetReportSource
            // skips any result that comes back null.
            var response = client.Execute(restRequest);
            var standartResponse =
                    JsonConvert.DeserializeObject<FaceAnalitycByTimeResult>(response.Content);
            Log.Info("Deserialize success");
            return standartResponse;
        }


        /// <summary>
        /// The document from GetReportSource is exported to the stream in the format named by
        /// reportFormat, and GetAvailableFormats offers only PDF.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate) {

            var exporter = new ReportExporter();
            exporter.Export(GetReportSource(generateDate).Document, stream, reportFormat.Name);
        }

        internal IReportSource GetReportSource(DateTime generateDate)
        {


            // All remote calls, one per server, are made here before any chart is built.
            var reportData = GetReportData(generateDate);
            var charts = new List<ChartData>();
            GenderAnalyticsChart chartProvaider = new GenderAnalyticsChart();
            GenderAnalyticsChartVariant2 chartProvaider2 = new GenderAnalyticsChartVariant2();
            foreach (var data in reportData)
            {
                if (data != null)
                {
                    // Day grouping splits the charts over the period's from and to dates. Every
                    // other group type builds the second chart variant from the result alone.
                    if (GroupType == GroupTypes.Day)
                    {
                        charts.AddRange(
                             chartProvaider.GetChartsWithSplitDateTime(data, Period.GetFrom(generateDate), Period.GetTo(generateDate)).Select(a => new ChartData { ChartImage = a }).ToArray());
                    }
                    else
                    {
                        charts.AddRange(
                               chartProvaider2.GetCharts(data).Select(a => new ChartData { ChartImage = a }).ToArray());
                    }
                }
            }

            // Keys name the template's data bands. NoData.IsEmpty is true only when no chart was
            // made, for example when no camera is selected or every server returned null.
            var bandDataSource = new Dictionary<string, object> {
                { "MainData", new { Charts = charts.ToArray() } },
                { "NoData", new { IsEmpty = charts.Count() == 0, Message = Resources.NoData } },
                { "VersionData", new { Version = GetProductVersion() } },
                { "Parameters", new TemplateParameters {
                    StartDate = Period.GetFrom(generateDate),
                    EndDate   = Period.GetTo(generateDate),
                    Title     = DisplayName
                } }
                };




            Log.Info("Start generating document by PerpetuumSoft");
            using (var renderer = new ReportDocumentRenderer()) {

                // The template is read from the embedded resource on every generation.
                var templateContent = GetTemplateContent(CHART_TEMPLATE_FILE_PATH);

                var source = renderer.RenderDocument(templateContent, bandDataSource);
                // The document is named title_from-to, and spaces and slashes in the whole
                // formatted name become underscores.
                if (!string.IsNullOrWhiteSpace(GetDocumentTitle()))
                {
                    source.Document.Name =
                        String.Format("{0}_{1}-{2}", GetDocumentTitle(), Period.GetFrom(generateDate),
                                      Period.GetTo(generateDate)).Replace(" ", "_").Replace("/", "_");
                }

                return source;
            }
        }

        public static string GetTemplateContent(string templateKey)
        {
            // For example, "Templates.genderAnalytics.rst" becomes
            // "DRAREREX.Reporting.PeopleCounterPlugin.Templates.genderAnalytics.rst", which is the
            // full manifest resource name.
            var templatePath = "DRAREREX.Reporting.PeopleCounterPlugin." + templateKey;
            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream stream = assembly.GetManifestResourceStream(templatePath);
            string result = new StreamReader(stream).ReadToEnd();

            return result;
        }
        protected string GetDocumentTitle() {

            // This title is also the prefix of the rendered document's name.
            return Resources.GenderAnalyticsReport;
        }

        protected override IEnumerable<IReportFormat> GetAvailableFormats() {

            return new[] { ReportFormat.Pdf };
        }
    }
}
