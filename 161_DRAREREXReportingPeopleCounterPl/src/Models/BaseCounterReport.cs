using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Charts;
using PerpetuumSoft.Reporting.Components;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Models
{
    /// <summary>
    /// The counter reports (people, actions, faces): the counters' samples over the period in steps of Interval
    /// minutes, per counter or summed, only those within the chosen time window of the day, drawn as one chart series
    /// per counter or listed as a table.
    /// </summary>
    [Serializable]
    public abstract class BaseCounterReport : ReportBase
    {
        private const DatePeriodType AVAILABLE_PERIOD_TYPES = DatePeriodType.Year | DatePeriodType.Month | DatePeriodType.Day | DatePeriodType.Hour;
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        private const string TIMEZONES_VIEWDATA_KEY = "TimeZones";
        private const string CHART_TEMPLATE_FILE_PATH = "Templates.peoplecounter-chart.rst";
        private const string TABLE_TEMPLATE_FILE_PATH = "Templates.peoplecounter-table.rst";

        protected IAnalyticsStorage _storage;
        private IEnumerable<ISimpleTimeZone> _timeZones;

        /// <summary>
        /// One response per chosen counter for the period ending at generateDate.
        /// </summary>
        internal abstract IEnumerable<Response> GetReportData(DateTime generateDate);

        internal abstract DataTable GetTableData(DateTime generateDate);

        internal abstract Series[] GetSeriesData(DateTime generateDate);

        /// <summary>
        /// The highest value the counters ever had: the top of the chart's scale.
        /// </summary>
        protected abstract double getMaxValue();

        protected abstract string GetDocumentSubtitle();

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period", ResourceType = typeof(Resources))]
        public DateTimePeriod Period { get; set; }

        [PropertyEditor(TemplateName = "StringParameter")]
        [LocalizedDisplayName("Interval", ResourceType = typeof(Resources))]
        public int Interval { get; set; }

        [LocalizedDisplayName("SumSelectedSources", ResourceType = typeof(Resources))]
        public bool SumSelectedSources { get; set; }

        [LocalizedDisplayName("ChartView", ResourceType = typeof(Resources))]
        public bool ChartView { get; set; }

        /// <summary>
        /// The id of the time window of the day; empty for the whole day.
        /// </summary>
        [DropDownListView(ViewDataKey = TIMEZONES_VIEWDATA_KEY)]
        [LocalizedDisplayName("timezone", ResourceType = typeof(Resources))]
        public string TimeZone { get; set; }

        internal BaseCounterReport(IAnalyticsStorage storage)
        {
            _storage = Guard.ArgumentNotNull(storage, "storage");
            _timeZones = _storage.GetSimpleTimeZones();
            Format = ReportFormat.Pdf;
            Period = new DateTimePeriod { CurrentPeriodType = DatePeriodType.Day };
            Interval = 60;
            ChartView = true;
        }

        protected BaseCounterReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The storage is not saved: whoever restores the report passes it as the context.
            _storage = (IAnalyticsStorage)context.Context;
            _timeZones = _storage.GetSimpleTimeZones();
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
            Interval = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Interval), typeof(int));
            SumSelectedSources = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => SumSelectedSources), typeof(bool));
            ChartView = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ChartView), typeof(bool));
            TimeZone = (string)info.GetValue(ReflectionUtility.GetMemberName(() => TimeZone), typeof(string));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName(() => Interval), Interval);
            si.AddValue(ReflectionUtility.GetMemberName(() => SumSelectedSources), SumSelectedSources);
            si.AddValue(ReflectionUtility.GetMemberName(() => ChartView), ChartView);
            si.AddValue(ReflectionUtility.GetMemberName(() => TimeZone), TimeZone);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, AVAILABLE_PERIOD_TYPES);
            // The first entry, with an empty value, is the whole day.
            data.Add(TIMEZONES_VIEWDATA_KEY, new[] { new SelectListItem { Value = string.Empty, Text = Resources.ApplyTimeZone, Selected = string.IsNullOrEmpty(TimeZone) } }
                .Concat(_timeZones.Select(z => new SelectListItem
                {
                    Value = z.Id.ToString(),
                    Text = z.Name + string.Format("({0} - {1})", z.Time1, z.Time2),
                    Selected = z.Id.ToString() == TimeZone
                }))
                .ToList());
        }

        protected virtual string GetDocumentTitle()
        {
            return DisplayName;
        }

        /// <summary>
        /// What the table template shows above the rows.
        /// </summary>
        protected virtual object GetTableReportParameters(DateTime generateDate)
        {
            return new
            {
                Title = GetDocumentTitle(),
                Interval = Interval,
                From = Period.GetFrom(generateDate),
                To = Period.GetTo(generateDate),
                Subtitle = GetDocumentSubtitle()
            };
        }

        /// <summary>
        /// True when the time of day lies within the chosen window, both ends included; always without a window.
        /// </summary>
        protected bool IsAllowedByTimeZone(DateTime dateTime)
        {
            var zone = timeZone();
            if (zone == null)
                return true;
            var time = (int)dateTime.TimeOfDay.TotalSeconds;
            return (int)zone.Time1.TotalSeconds <= time && time <= (int)zone.Time2.TotalSeconds;
        }

        /// <summary>
        /// The last second of the window on that day; without a window, the end of the day.
        /// </summary>
        protected DateTime DateTimeEndByTimeZone(DateTime dateTime)
        {
            var zone = timeZone();
            if (zone == null)
                return dateTime.GetEndOfDay();
            return dateTime.GetStartOfDay().AddSeconds((int)zone.Time2.TotalSeconds).Subtract(TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// The window's length in minutes (a whole day without one); the argument is not used.
        /// </summary>
        protected int MinutesByTimeZone(int intervalMin)
        {
            var zone = timeZone();
            if (zone == null)
                return (int)TimeSpan.FromDays(1).TotalMinutes;
            return ((int)zone.Time2.TotalSeconds - (int)zone.Time1.TotalSeconds) / 60;
        }

        /// <summary>
        /// The chart (one series per counter, Serie0, Serie1, ...) or, without ChartView, the table.
        /// </summary>
        internal IReportSource GetReportSource(DateTime generateDate)
        {
            Dictionary<string, object> parameters;
            string template;
            if (ChartView)
            {
                var series = GetSeriesData(generateDate);
                parameters = new Dictionary<string, object>
                {
                    { "MainData", new { ChartView = true, From = Period.GetFrom(generateDate), To = Period.GetTo(generateDate) } },
                    { "VersionData", new { Version = GetProductVersion() } },
                    { "Parameters", new { SeriesCount = series.Length, MinY = 0d, MaxY = getMaxValue(), DocumentTitle = GetDocumentTitle(), Subtitle = GetDocumentSubtitle() } }
                };
                for (int i = 0; i < series.Length; i++)
                    parameters.Add("Serie" + i, new { Serie = series[i].Caption, Values = series[i].Values });
                template = CHART_TEMPLATE_FILE_PATH;
            }
            else
            {
                parameters = new Dictionary<string, object>
                {
                    { "MainData", GetTableData(generateDate) },
                    { "VersionData", new { Version = GetProductVersion() } },
                    { "Parameters", GetTableReportParameters(generateDate) }
                };
                template = TABLE_TEMPLATE_FILE_PATH;
            }
            using (var renderer = new ReportDocumentRenderer())
            {
                var reportSource = renderer.RenderDocument(getTemplateContent(template), parameters);
                reportSource.Document.Name = GetDocumentTitle().Replace('/', '-');
                return reportSource;
            }
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            new ReportExporter().Export(GetReportSource(generateDate).Document, stream, reportFormat.Name);
        }

        private ISimpleTimeZone timeZone()
        {
            if (string.IsNullOrEmpty(TimeZone))
                return null;
            var id = new Guid(TimeZone);
            return _timeZones.Single(z => z.Id == id);
        }

        private static string getTemplateContent(string templateKey)
        {
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DRAREREX.Reporting.PeopleCounterPlugin." + templateKey);
            return new StreamReader(stream).ReadToEnd();
        }
    }
}
