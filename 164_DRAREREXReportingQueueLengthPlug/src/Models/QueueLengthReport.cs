/*
 * Builds the queue-length report in two layouts and writes it out. GetReportData fetches rows for
 * the report period and the chosen sources from QLStorage. For PDF, GetReportSource picks a chart
 * or table .rst template from the assembly's embedded resources and renders it with those rows,
 * while Xlsx skips templates and writes the rows straight through OpenXmlCreator. The ChartView
 * and TimeZone settings pass through serialization via GetObjectData and the matching constructor,
 * while _timeZones, loaded in both constructors, backs the time-zone drop-down and the helpers
 * that clip dates and durations to a zone's daily window. SelectSourceDescriptorList turns sources
 * into tree items with a selected flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using System.Drawing;
using System.IO;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using DRAREREX.Intellect.QueueLength;
using System.Web.UI.DataVisualization.Charting;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using DRAREREX.Reporting.QueueLengthPlugin;
using System.Linq.Expressions;
using System.Reflection;
using DRAREREX.Logging;
using DRAREREX.Localization;
using System.Runtime.Serialization;
using DRAREREX.Intellect.QueueLength.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.QueueLengthPlugin.Code;
using System.Web.UI.DataVisualization;
using UnitW = System.Web.UI.WebControls.Unit;
using PerpetuumSoft.Reporting;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.QueueLengthPlugin.Models
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "004F8A4D-9EC5-4CC0-9630-AE7592BF449A")]
    [AllowRole(Name = "QueueLengthOperator")]
    public class QueueLengthReport : QueueLengthReportBase
    {
        public const string REPORT_NAME = @"QueueLength/QueueLengthReport";
        /// <summary>
        /// The DropDownListView attribute on TimeZone and InitializeAdditionalViewData both use
        /// this key, so the list only reaches the editor while the two match.
        /// </summary>
        private const string TIMEZONES_VIEWDATA_KEY = "TimeZones";

        /// <summary>
        /// Keys of embedded resources; getTemplateContent puts the plugin namespace in front of
        /// them.
        /// </summary>
        private const string LOAD_REPORT_RSS_TEMPLATE_FILE_PATH = @"Templates.chart.rst";
        private const string LOAD_REPORT_TABLE_RSS_TEMPLATE_FILE_PATH = @"Templates.table.rst";

        /// <summary>
        /// Loaded from QLStorage in each constructor and never written by GetObjectData; every
        /// TimeZone lookup searches this collection by Id.
        /// </summary>
        protected IEnumerable<SimpleTimeZone> _timeZones;

        [LocalizedDisplayName("ChartView", ResourceType = typeof(Resources))]
        [PropertyEditor(ViewDataKey = "Chart", TemplateName = "Boolean")]
        public bool ChartView { get; set; }

        /// <summary>
        /// Holds a zone Id as text, or null or empty for no zone. The helpers parse it with new
        /// Guid, which throws on text that is not a GUID, and then call Single, which throws unless
        /// exactly one zone has that Id.
        /// </summary>
        [DropDownListView(ViewDataKey = TIMEZONES_VIEWDATA_KEY)]
        [LocalizedDisplayName("timezone", ResourceType = typeof(Resources))]
        public string TimeZone { get; set; }

        /// <summary>
        /// The first item has an empty value and is selected when no zone is set. Each zone follows
        /// with its Id as the value and text such as "Day(08:00:00 - 20:00:00)" for a zone named
        /// Day that runs from 8:00 to 20:00.
        /// </summary>
        private IEnumerable<SelectListItem> selectTimeZones()
        {
            return new[]
            {
                new SelectListItem
                {
                    Value = string.Empty,
                    Text = Resources.ApplyTimeZone,
                    Selected = string.IsNullOrEmpty(TimeZone)
                }
            }
            .Union(_timeZones.Select(
                d => new SelectListItem
                {
                    Value = d.Id.ToString(),
                    Text = d.Name + string.Format("({0} - {1})", d.Time1, d.Time2),
                    Selected = string.Equals(d.Id.ToString(), TimeZone)
                }))
                .ToList();
        }

        /// <summary>
        /// Compares only the time of day, in whole seconds, with both ends of the window inclusive:
        /// for 08:00–20:00, 20:00:00 passes and 20:00:01 fails. With no zone set, every time
        /// passes.
        /// </summary>
        protected bool IsAllowedByTimeZone(DateTime dateTime)
        {
            if (string.IsNullOrEmpty(TimeZone))
            {
                return true;
            }
            Guid tz;
            tz = new Guid(TimeZone);
            var tzByGroup = _timeZones.Single(d => d.Id == tz);

            int dTimeSec = (int)dateTime.TimeOfDay.TotalSeconds;
            int timeFromSec = (int)tzByGroup.Time1.TotalSeconds;
            int timeToSec = (int)tzByGroup.Time2.TotalSeconds;

            return timeFromSec <= dTimeSec && dTimeSec <= timeToSec;
        }

        /// <summary>
        /// Moves a date to the zone's start time on the same day, as given by GetStartOfDay plus
        /// Time1. With a window from 08:00, 14:30 becomes 08:00 of that day. With no zone, the date
        /// comes back unchanged.
        /// </summary>
        protected DateTime DateTimeBeginByTimeZone(DateTime dateTime)
        {
            if (string.IsNullOrEmpty(TimeZone))
            {
                return dateTime;
            }
            Guid tz;
            tz = new Guid(TimeZone);
            var tzByGroup = _timeZones.Single(d => d.Id == tz);

            int timeFromSec = (int)tzByGroup.Time1.TotalSeconds;

            return dateTime.GetStartOfDay().AddSeconds(timeFromSec);
        }

        /// <summary>
        /// Gives one second before the zone's end time on the same day, so a window ending at 18:00
        /// yields 17:59:59. With no zone it uses GetEndOfDay instead.
        /// </summary>
        protected DateTime DateTimeEndByTimeZone(DateTime dateTime)
        {
            if (string.IsNullOrEmpty(TimeZone))
            {
                return dateTime.GetEndOfDay();
            }
            Guid tz;
            tz = new Guid(TimeZone);
            var tzByGroup = _timeZones.Single(d => d.Id == tz);

            int timeToSec = (int)tzByGroup.Time2.TotalSeconds;

            return dateTime.GetStartOfDay().AddSeconds(timeToSec).Subtract(TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// Returns the window length in whole minutes, dropping leftover seconds: 08:00 to 20:30
        /// gives (73800 - 28800) / 60 = 750. With no zone it returns 1440, a full day.
        /// </summary>
        protected int MinutesByTimeZone(int intervalMin)
        {
            if (string.IsNullOrEmpty(TimeZone))
            {
                return (int)TimeSpan.FromDays(1).TotalMinutes;
            }
            Guid tz;
            tz = new Guid(TimeZone);
            var tzByGroup = _timeZones.Single(d => d.Id == tz);

            int timeFromSec = (int)tzByGroup.Time1.TotalSeconds;
            int timeToSec = (int)tzByGroup.Time2.TotalSeconds;

            return (timeToSec - timeFromSec) / 60;
        }

        /// <summary>
        /// Adds the chart flag and the time-zone list to view data under the keys that the property
        /// editor attributes name.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add("Chart", ChartView);
            data.Add(TIMEZONES_VIEWDATA_KEY, selectTimeZones());

        }

        /// <summary>
        /// ChartView starts as true, so a new report renders as a chart until the user turns that
        /// off.
        /// </summary>
        public QueueLengthReport()
        {
            _timeZones = QLStorage.GetInstance().GetSimpleTimeZones();
            ChartView = true;
        }

        /// <summary>
        /// Deserialization does not run the default constructor, so _timeZones is loaded again
        /// here. The keys read here must match the ones GetObjectData writes.
        /// </summary>
        protected QueueLengthReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _timeZones = QLStorage.GetInstance().GetSimpleTimeZones();
            ChartView = (System.Boolean)info.GetValue(ReflectionUtility.GetMemberName(() => ChartView), typeof(bool));
            TimeZone = (string)info.GetValue(ReflectionUtility.GetMemberName(() => TimeZone), typeof(string));
        }

        /// <summary>
        /// Adds only the two settings on top of the base state; _timeZones is loaded again on
        /// deserialization rather than stored.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => ChartView), this.ChartView);
            si.AddValue(ReflectionUtility.GetMemberName(() => TimeZone), this.TimeZone);
        }

        /// <summary>
        /// Xlsx is written cell by cell. Any other format is rendered from the template source and
        /// exported by the format's name.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            Log.Debug("Generate QueueLength report!");
            if (reportFormat != ReportFormat.Xlsx)
            {
                ReportExporter exporter = new ReportExporter();
                exporter.Export(GetReportSource(generateDate).Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, generateDate);
            }
        }

        /// <summary>
        /// The period is resolved against generateDate, so the same settings cover different ranges
        /// on different dates. The query is limited to SourceDescriptors and passes stepType along.
        /// </summary>
        internal override IEnumerable<QueueLengthData> GetReportData(DateTime generateDate, StepType stepType)
        {
            Log.Debug("Get QueueLength report data!");
            DateTime dateFrom = Period.GetFrom(generateDate);
            DateTime dateTo = Period.GetTo(generateDate);
            List<QueueLengthData> reportData = QLStorage.GetInstance().GetQueueLengthReportData(dateFrom, dateTo, SourceDescriptors, stepType);
            return reportData;
        }

        /// <summary>
        /// The resource name is the plugin namespace plus the key, so "Templates.table.rst" becomes
        /// "DRAREREX.Reporting.QueueLengthPlugin.Templates.table.rst". A missing resource gives a
        /// null stream, which the StreamReader constructor rejects with an exception.
        /// </summary>
        public static string getTemplateContent(string templateKey)
        {
            Log.Debug("Generate template content QueueLength report!");
            var codeBase = @"DRAREREX.Reporting.QueueLengthPlugin." + templateKey;
            var taskAssembly = Assembly.GetExecutingAssembly();
            var templaterStream = taskAssembly.GetManifestResourceStream(codeBase);
            var templaterStreamr = new StreamReader(templaterStream);
            var template = templaterStreamr.ReadToEnd();

            return template;
        }

        /// <summary>
        /// ChartView picks the layout: false gives the table template and true gives the chart
        /// template.
        /// </summary>
        internal IReportSource GetReportSource(DateTime generateDate)
        {
            Log.Debug("Get Report source for QueueLength report!");
            if (!ChartView)
            {
                return GetTableReportSource(generateDate);
            }

            return GetChartReportSource(generateDate);
        }

        /// <summary>
        /// Draws a 960 by 576 step-line chart with one series per DetectorName. GroupBy keeps
        /// detectors in the order they first appear and each detector's points in input order, and
        /// each point pairs DateStart with LengthQueue.
        /// </summary>
        private Image GetImageChart1(IEnumerable<QueueLengthData> data)
        {
            Log.Debug("QueueLength report get image chart");
            Chart result = new Chart();
            result.Width = (UnitW)(960);
            result.Height = (UnitW)(576);

            result.Font.Name = "Helvetica";

            result.Titles.Add("Title1");
            result.Titles["Title1"].Text = Resources.LoadReport;
            result.Titles["Title1"].Docking = Docking.Top;
            result.Titles["Title1"].Font = new Font("Helvetica", 24);

            ChartArea area = new ChartArea();

            area.AxisY.Title = Resources.CountPeople;
            area.AxisX.Title = Resources.TimeColumnText;

            area.AxisX.LabelStyle.Format = "dd-MM-yyyy HH:mm:ss";
            area.AxisX.LabelStyle.Angle = -60;
            area.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
            // With auto-fit off, the fixed -60 degree angle and date format set above stay as they
            // are.
            area.AxisX.IsLabelAutoFit = false;

            area.AxisX.TitleFont = new Font("Helvetica", 12);
            area.AxisY.TitleFont = new Font("Helvetica", 12);

            area.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            area.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;

            area.AxisX.LabelAutoFitMaxFontSize = 12;


            result.ChartAreas.Add(area);

            result.Legends.Add(new Legend("Legend1"));
            result.Legends["Legend1"].Docking = Docking.Bottom;
            result.Legends["Legend1"].Alignment = StringAlignment.Near;
            result.Legends["Legend1"].Font = new Font("Helvetica", 11);

            var groupByDet = data.GroupBy(g => g.DetectorName);
            foreach (var item in groupByDet)
            {
                var series = new System.Web.UI.DataVisualization.Charting.Series()
                {
                    ChartType = SeriesChartType.StepLine,
                    XValueType = ChartValueType.DateTime,
                    YValueType = ChartValueType.Int32,
                    Legend = "Legend1",
                    LegendText = item.Key,
                    IsVisibleInLegend = true,
                    BorderWidth = 4
                };

                foreach (var entry in item)
                {
                    series.Points.AddXY(entry.DateStart, entry.LengthQueue);
                }
                result.Series.Add(series);
            }
            // The chart is saved as PNG and read back as an Image, copied so that it outlives the
            // stream.
            using (MemoryStream imageStream = new MemoryStream())
            {
                result.SaveImage(imageStream, ChartImageFormat.Png);
                using (var image = Image.FromStream(imageStream))
                {
                    return new Bitmap(image);
                }
            }

        }

        /// <summary>
        /// The dictionary keys are the names the chart template binds to; the chart image and the
        /// product version are wrapped as XmlData.
        /// </summary>
        internal IReportSource GetChartReportSource(DateTime generateDate)
        {
            IEnumerable<QueueLengthData> data = GetReportData(generateDate, GetStepSize());
            IDictionary<string, object> items = new Dictionary<string, object>
                                               {
                                                   {"Image", new XmlData<Bitmap>(GetImageChart(data))},
                                                   {"VersionData", new XmlData<string>(GetProductVersion())}
                                               };

            using (var renderer = new ReportDocumentRenderer())
            {
                string template = getTemplateContent(LOAD_REPORT_RSS_TEMPLATE_FILE_PATH);
                var reportSource = renderer.RenderDocument(template, items);
                // Slashes in the display name become dashes, so a display name of
                // "QueueLength/QueueLengthReport" would give the document name
                // "QueueLength-QueueLengthReport".
                reportSource.Document.Name = DisplayName.Replace('/', '-');
                return reportSource;
            }
        }

        /// <summary>
        /// Unlike the chart source, this passes the raw rows under MainData for the template to lay
        /// out, along with default TemplateParameters.
        /// </summary>
        internal IReportSource GetTableReportSource(DateTime generateDate)
        {
            Log.Debug("Get table source for QueueLength report!");
            var data = GetReportData(generateDate, this.GetStepSize());
            var items = new Dictionary<string, object>
            {
                { "MainData", data }, 
                { "VersionData", new XmlData<string>(GetProductVersion()) },
                { "Parameters", new TemplateParameters() }
            };

            using (var renderer = new ReportDocumentRenderer())
            {
                var template = getTemplateContent(LOAD_REPORT_TABLE_RSS_TEMPLATE_FILE_PATH);
                var reportSource = renderer.RenderDocument(template, items);
                reportSource.Document.Name = DisplayName.Replace('/', '-');
                return reportSource;
            }
        }

        /// <summary>
        /// Column widths handed to OpenXmlCreator for the sheet.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            return new List<int> { 20, 30, 20 };
        }

        /// <summary>
        /// Only Xlsx and Pdf are offered; Generate sends every format other than Xlsx through the
        /// exporter.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new IReportFormat[]
            {
                ReportFormat.Xlsx,
                ReportFormat.Pdf
            };
        }

        /// <summary>
        /// Uses the current time as the generate date, so the period is resolved against now.
        /// </summary>
        public void generateReportXlsxTable(Stream stream)
        {
            generateReportXlsxTable(stream, DateTime.Now);
        }

        private void generateReportXlsxTable(Stream stream, DateTime generateDate)
        {
            // Uses the generateDate passed to Generate, so this export covers the same period as
            // the PDF.
            var data = GetReportData(generateDate, GetStepSize());
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // Sheet layout: a title row, a row with the period dates, a header row with four
            // columns, then one row per data item in the order GetReportData returns them.
            using (var helper = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), _getColumnWidth()))
            {
                helper.OpenRow();
                helper.addMergeCellElement(1u, 0, 8);
                helper.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", REPORT_NAME), 12, 1);
                helper.CloseRow();
                helper.OpenRow();
                helper.AddCell(String.Format(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Period2"), from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 13, 8);
                helper.CloseRow();
                helper.OpenRow();
                helper.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Detector"), 9, 1);
                helper.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Date"), 9, 1);
                helper.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Period"), 9, 1);
                helper.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("QueueLength/LoadReport", "Congestion"), 9, 1);
                helper.CloseRow();

                // The style id switches between 11 and 10 on each data row, so neighbouring rows
                // differ.
                int fillId = 11;
                foreach (var item in data)
                {
                    helper.OpenRow();
                    helper.AddCell(item.DetectorName, fillId, 1);
                    helper.AddCell(item.Date, fillId, 1);
                    helper.AddCell(item.PeriodTime, fillId, 1);
                    helper.AddCell(item.LengthQueue, fillId, 1);
                    helper.CloseRow();
                    fillId = (fillId == 11) ? 10 : 11;
                }

            }
        }
    }

    /// <summary>
    /// Builds the tree items once, with ToList, so the selected flags are fixed at construction;
    /// enumeration just walks that list.
    /// </summary>
    public class SelectSourceDescriptorList : IEnumerable<SelectTreeItem2>
    {
        private readonly IEnumerable<SelectTreeItem2> _treeItems;

        public SelectSourceDescriptorList(string itemName, IEnumerable<Source> items, IEnumerable<string> selectedIds)
        {
            Guard.ArgumentNotNull(items, "items");

            _treeItems = items.Select(item => new SelectTreeItem2
            {
                text = item.Name,
                id = item.Id,
                state = new Dictionary<string, bool>
                                                                    {
                                                                        { "selected", isSelected(item, selectedIds) }
                                                                    }
            }).ToList();
        }

        public IEnumerator<SelectTreeItem2> GetEnumerator()
        {
            return _treeItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Null selectedIds means nothing is selected; otherwise the check is an exact,
        /// case-sensitive match on Id.
        /// </summary>
        private static bool isSelected(Source item, IEnumerable<string> selectedIds)
        {
            return selectedIds != null && selectedIds.Any(id => id == item.Id);
        }
    }
}
