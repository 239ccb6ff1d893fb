namespace DRAREREX.Reporting.QueueLengthPlugin.Models
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Web.Mvc;
    using DRAREREX.Intellect.QueueLength;
    using DRAREREX.Intellect.QueueLength.Models;
    using DRAREREX.Logging;
    using DRAREREX.Reporting.Plugin;
    using DRAREREX.Reporting.Plugin.Attributes;
    using DRAREREX.Reporting.Plugin.Code;
    using DRAREREX.Reporting.Plugin.Helpers;
    using DRAREREX.Reporting.Plugin.Templating;
    using DRAREREX.Reporting.QueueLengthPlugin.Code;
    using DRAREREX.Reporting.Utility;
    using DRAREREX.Utility;
    using PerpetuumSoft.Reporting.Components;
    using PerpetuumSoft.Reporting.DOM;
    using DRAREREX.Localization;
    using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

    /// <summary>
    /// AverageQueueLength
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = "QueueLength/AverageQueueLengthReport", Guid = "F44410C9-1661-4B02-9652-2A806285490F")]
    [AllowRole(Name = "QueueLengthOperator")]
    public class AverageQueueLengthReport : QueueLengthReportBase
    {
        public const string REPORT_NAME = "QueueLength/AverageQueueLengthReport";
        private const string TIMEZONES_VIEWDATA_KEY = "TimeZones";
        private const string LOAD_REPORT_RSS_TEMPLATE_FILE_PATH = @"Templates.chart.rst";
        private const string LOAD_REPORT_TABLE_RSS_TEMPLATE_FILE_PATH = @"Templates.AverageQueueLengthReport.rst";
        protected IEnumerable<SimpleTimeZone> _timeZones;

        #region Properties

        [LocalizedDisplayName("Interval", ResourceType = typeof(DRAREREX.Reporting.QueueLengthPlugin.Resources))]
        [PropertyEditor(ViewDataKey = "Intervals", TemplateName = "Int32Parameter")]
        public int Interval { get; set; }

        [LocalizedDisplayName("ChartView", ResourceType = typeof(DRAREREX.Reporting.QueueLengthPlugin.Resources))]
        [PropertyEditor(ViewDataKey = "Chart", TemplateName = "Boolean")]
        public bool ChartView { get; set; }

        [LocalizedDisplayName("timezone", ResourceType = typeof(Resources))]
        [DropDownListView(ViewDataKey = TIMEZONES_VIEWDATA_KEY)]
        public string TimeZone { get; set; }

        [LocalizedDisplayName("stepType", ResourceType = typeof(Resources))]
        [DropDownListView(ViewDataKey = "stepType")]
        public StepType Step { get; set; }

        #endregion Properties

        protected virtual string GetDocumentTitle()
        {
            return DisplayName;
        }

        private IEnumerable<SelectListItem> selectTimeZones()
        {
            return new[] { new SelectListItem() { Value = string.Empty, Text = Resources.ApplyTimeZone, Selected = string.IsNullOrEmpty(TimeZone) }}
                .Union(_timeZones.Select(d => new SelectListItem() { Value = d.Id.ToString(), Text = d.Name + string.Format("({0} - {1})", d.Time1, d.Time2), Selected = string.Equals(d.Id.ToString(), TimeZone) })).ToList();
        }

        protected bool IsAllowedByTimeZone(DateTime dateTime)
        {
            Guid tz;
            if (string.IsNullOrEmpty(TimeZone))
                return true;
            tz = new Guid(TimeZone);
            var tzObject = _timeZones.Single(d => d.Id == tz);
            var currTime = (int)dateTime.TimeOfDay.TotalSeconds;
            var startTime = (int)tzObject.Time1.TotalSeconds;
            var endTime = (int)tzObject.Time2.TotalSeconds;
            bool result = currTime >= startTime && endTime >= currTime;
            return result;
        }

        protected DateTime DateTimeBeginByTimeZone(DateTime dateTime)
        {
            Guid tz;
            if (string.IsNullOrEmpty(TimeZone))
                return dateTime;

            tz = new Guid(TimeZone);

            var tzObject = _timeZones.Single(d => d.Id == tz);
            var startTime = (int)tzObject.Time1.TotalSeconds;
            var currTime = (int)dateTime.TimeOfDay.TotalSeconds;
            var endTime = (int)tzObject.Time2.TotalSeconds;

            return dateTime.GetStartOfDay().AddSeconds(startTime);
        }

        protected DateTime DateTimeEndByTimeZone(DateTime dateTime)
        {
            Guid tz;

            if (string.IsNullOrEmpty(TimeZone))
                return dateTime.GetEndOfDay();
            tz = new Guid(TimeZone);

            var tzObject = _timeZones.Single(d => d.Id == tz);
            var startTime = (int)tzObject.Time1.TotalSeconds;
            var currTime = (int)dateTime.TimeOfDay.TotalSeconds;
            var endTime = (int)tzObject.Time2.TotalSeconds;

            return dateTime.GetStartOfDay().AddSeconds(endTime).Subtract(TimeSpan.FromSeconds(1));
        }

        protected int MinutesByTimeZone(int intervalMin)
        {
            Guid tz;
            if (string.IsNullOrEmpty(TimeZone))
                return (int) TimeSpan.FromDays(1).TotalMinutes;
            tz = new Guid(TimeZone);
            var tzObject = _timeZones.Single(d => d.Id == tz);
            var startTime = (int)tzObject.Time1.TotalSeconds;
            var endTime = (int)tzObject.Time2.TotalSeconds;
            return (endTime - startTime) / 60;
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add("Chart", ChartView);
            data.Add("Intervals", Interval);
            data.Add(TIMEZONES_VIEWDATA_KEY, selectTimeZones());

            data.Add("stepType", Enum.GetValues(typeof(StepType))
                .Cast<StepType>()
                .Select(v => new SelectListItem
                                {
                                    Text = DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.QueueLength", v.ToString()),
                                    Value = ((int)v).ToString(),
                                    Selected = Step == v
                                }).ToList());

        }
        internal AverageQueueLengthReport() 
        {
            _timeZones = QLStorage.GetInstance().GetSimpleTimeZones();
            Interval = 60;
            ChartView = true;
        }

        protected AverageQueueLengthReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _timeZones = QLStorage.GetInstance().GetSimpleTimeZones();
            Interval = (int)info.GetValue(ReflectionUtility.GetMemberName<int>(() => Interval), typeof(int));
            ChartView = (bool)info.GetValue(ReflectionUtility.GetMemberName<bool>(() => ChartView), typeof(bool));
            TimeZone = (string)info.GetValue(ReflectionUtility.GetMemberName<string>(() => TimeZone), typeof(string));
            var stepName = ReflectionUtility.GetMemberName<StepType>(() => Step);
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == stepName)
                    Step = (StepType)info.GetValue(stepName, typeof(StepType));
            }
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName<int>(() => Interval), Interval);
            si.AddValue(ReflectionUtility.GetMemberName<bool>(() => ChartView), ChartView);
            si.AddValue(ReflectionUtility.GetMemberName<string>(() => TimeZone), TimeZone);
            si.AddValue(ReflectionUtility.GetMemberName<StepType>(() => Step), Step);
        }

        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            Log.Debug("Generate AverageQueueLength report");
            if (reportFormat != ReportFormat.Xlsx)
            {
                var reportExporter = new ReportExporter();
                reportExporter.Export(GetReportSource(generateDate).Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, generateDate);
            }
        }


        internal override IEnumerable<QueueLengthData> GetReportData(DateTime generateDate, StepType stepType)
        {
            Log.Debug("Get AverageQueueLength report data!");
            var periodFrom = Period.GetFrom(generateDate);
            var periodTo = Period.GetTo(generateDate);

            return QLStorage.GetInstance().GetAverageQueueLengthReportData(periodFrom, periodTo, SourceDescriptors, Step, Interval);
        }

        public static string getTemplateContent(string templateKey)
        {
            Log.Debug("Generate template content for AverageQueueLength report!");
            string strNamespace = "DRAREREX.Reporting.QueueLengthPlugin." + templateKey;
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            Stream stream = assembly.GetManifestResourceStream(strNamespace);
            return new StreamReader(stream).ReadToEnd();
        }

        internal IReportSource GetReportSource(DateTime generateDate)
        {
            Log.Debug("Get Report source for AverageQueueLength report!");

            if (!ChartView)
            {
                return GetTableReportSource(generateDate);
            }
            return GetChartReportSource(generateDate);
        }

        internal IReportSource GetChartReportSource(DateTime generateDate)
        {
            var reportData = GetReportData(generateDate, StepType.Minute);
            IDictionary<string, object> variables = new Dictionary<string, object>();
            variables.Add("Image", new XmlData<Bitmap>(GetImageChart(reportData)));
            variables.Add("VersionData", new XmlData<string>(GetProductVersion()));
            
            using (var renderer = new ReportDocumentRenderer())
            {
                var template = getTemplateContent(LOAD_REPORT_RSS_TEMPLATE_FILE_PATH);
                var source = renderer.RenderDocument(template, variables);

                ((ReportComponent)source.Document).Name = DisplayName.Replace('/', '-');
                return source;
            }
        }

        internal IReportSource GetTableReportSource(DateTime generateDate)
        {
            Log.Debug("Get table source for AverageQueueLength report!");

            var reportData = GetReportData(generateDate, StepType.Minute);
            IDictionary<string, object> variables = new Dictionary<string, object>();
            variables.Add("MainData", reportData);
            variables.Add("VersionData", new XmlData<string>(GetProductVersion()));
            variables.Add("Parameters", new Code.TemplateParameters());

            using (var renderer = new ReportDocumentRenderer())
            {
                var template = getTemplateContent(LOAD_REPORT_TABLE_RSS_TEMPLATE_FILE_PATH);
                var source = renderer.RenderDocument(template, variables);

                ((ReportComponent)source.Document).Name = DisplayName.Replace('/', '-');
                return source;
            }
        }


        private List<int> _getColumnWidth()
        {
            return new List<int>() { 20, 30, 20 };
        }

        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new IReportFormat[] { ReportFormat.Xlsx, ReportFormat.Pdf };
        }

        public void generateReportXlsxTable(Stream stream)
        {
            generateReportXlsxTable(stream, DateTime.Now);
        }

        private void generateReportXlsxTable(Stream stream, DateTime generateDate)
        {
            var periodFrom = Period.GetFrom(generateDate);
            var periodTo = Period.GetTo(generateDate);

            var reportData = GetReportData(generateDate, StepType.Minute);

            using (OpenXmlCreator reportGrid = new OpenXmlCreator(stream, DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), _getColumnWidth()))
            {
                reportGrid.OpenRow();
                reportGrid.addMergeCellElement(1, 0, 8);
                reportGrid.AddHeaderCell(DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", AverageQueueLengthReport.REPORT_NAME), 12);
                reportGrid.CloseRow();
                reportGrid.OpenRow();
                reportGrid.AddCell(string.Format(
                    DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Period2"), 
                    periodFrom.ToString(DateTimeFormat.Date), 
                    periodTo.ToString(DateTimeFormat.Date)), 13, 8);
                reportGrid.CloseRow();
                reportGrid.OpenRow();
                reportGrid.AddHeaderCell(DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Detector"), 9);
                reportGrid.AddHeaderCell(DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Date"), 9);
                reportGrid.AddHeaderCell(DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Period"), 9);
                reportGrid.AddHeaderCell(DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("QueueLength/LoadReport", "Congestion"), 9);
                reportGrid.CloseRow();
                
                var isEven = 11;
                foreach (var item in reportData)
                {
                    reportGrid.OpenRow();
                    reportGrid.AddCell(item.DetectorName, isEven);
                    reportGrid.AddCell(item.Date, isEven);
                    reportGrid.AddCell(item.PeriodTime, isEven);
                    reportGrid.AddCell(item.LengthQueue, isEven);
                    reportGrid.CloseRow();
                    isEven = isEven == 11 ? 10 : 11;
                }
            }
        }

    }
}
