/*
 * Builds a serializable traffic report for one road-zone detector over a chosen period, and writes
 * it as PDF or as an Excel workbook. Both constructors load the road zones from the shared traffic
 * storage. Those zones fill the detector drop-down and supply the source name printed in the
 * workbook. Generate branches on the format's extension: PDF goes through GetReportSource, which
 * renders an embedded template against the data, and any other format goes to generateXLS. Both
 * paths call getReportData, which resolves the period against the generation time and queries
 * storage by the selected detector id. Chart helpers turn per-vehicle-type statistics into a PNG
 * line chart, and calculateDataPeriod picks a bucket length in seconds.
 */
using DRAREREX.Intellect.Auto;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Utility;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using System.Web.UI.DataVisualization.Charting;
using PerpetuumSoft.Reporting.Components;
using DRAREREX.Reporting.AutoPlugin.Classes;
namespace DRAREREX.Reporting.AutoPlugin.Models
{
    /// <summary>
    /// Being serializable, with the serialization constructor and GetObjectData, lets saved report
    /// settings round-trip; only Period and SourceDescriptor are persisted, and the zone list is
    /// reloaded instead.
    /// </summary>
    [Serializable]
    [AllowRole(Name = "AutoOperator")]
    [ReportMetadata(Name = REPORT_NAME, Guid = "D858018F-93CD-4C1B-A91C-578440D9D41C")]
    public class TrafficRoadReport : ReportBase
    {
        /// <summary>
        /// Also the localization key, under "Menu", for the workbook title row.
        /// </summary>
        public const string REPORT_NAME = "Auto/TrafficRoadReport";
        /// <summary>
        /// These view-data keys are named both in the property attributes and in
        /// InitializeAdditionalViewData, so the two uses must stay equal.
        /// </summary>
        private const string SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY = "SourceDescriptorPossibleValues";
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        private const string TEMPLATE_FILE_PATH = "Templates.TrafficRoadReport.rst";
        /// <summary>
        /// Filled from TrafficStorage in both constructors; read by the drop-down builder and by
        /// the source-name lookup in generateXLS.
        /// </summary>
        protected List<RoadZone> _sourceDescriptorsDictionary;
        /// <summary>
        /// Read by GetImageChart as the X axis interval, counted in seconds because of the
        /// IntervalType set there.
        /// </summary>
        private double IntervalChart;

        /// <summary>
        /// Holds a zone's IntellectDeviceID as a string; it is passed to the storage query and
        /// compared with each zone id when the workbook header is written.
        /// </summary>
        [DropDownListView(
            ViewDataKey = SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY,
            IsRequired = true)]
        [LocalizedDisplayName("Auto", "VehicleDetector")]
        public string SourceDescriptor { get; set; }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period")]
        public DateTimePeriod Period { get; set; }

        internal TrafficRoadReport()
        {
            var lcZone = SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME);
            // New reports default to the current day.
            Period = new DateTimePeriod
                         {
                             CurrentPeriodType = DatePeriodType.CurrentDay
                         };
            Period.MaxCountDays = 31;
            _sourceDescriptorsDictionary = TrafficStorage.GetInstance().GetRoadZones();
        }

        /// <summary>
        /// Reads Period and SourceDescriptor under their member names, which must match the keys
        /// written by GetObjectData.
        /// </summary>
        protected TrafficRoadReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
            SourceDescriptor = (string)info.GetValue(
                ReflectionUtility.GetMemberName(() => SourceDescriptor),
                typeof(string));
            // The zone list is taken from storage again rather than deserialized, so it reflects
            // the zones present when the report is loaded.
            _sourceDescriptorsDictionary = TrafficStorage.GetInstance().GetRoadZones();
        }
        /// <summary>
        /// Any new persisted property needs a matching AddValue here and a GetValue in the
        /// serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
            si.AddValue(
                 ReflectionUtility.GetMemberName(() => SourceDescriptor),
                    SourceDescriptor);
        }

        /// <summary>
        /// Maps zones to id/name pairs in storage order; a blank name becomes the localized
        /// "Detector" plus the 1-based position, so an unnamed third zone shows as "Detector 3".
        /// </summary>
        private List<Source> getSourceDescriptorValues()
        {
            return _sourceDescriptorsDictionary.Select(
                     (s, i) => new Source()
                     {
                         Id = s.IntellectDeviceID.ToString(),
                         Name = string.IsNullOrWhiteSpace(s.name) ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Detector") + " " + (i + 1) : s.name
                     }).ToList();
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // SelectList binds to the Id and Name properties and preselects the current
            // SourceDescriptor.
            data.Add(SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, new SelectList(getSourceDescriptorValues(), "Id", "Name", SourceDescriptor));
            // The offered period types are OR-ed into one flags value and passed as a nullable.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY,
                (DatePeriodType?)(DatePeriodType.UserDefinedPeriod |
                DatePeriodType.EightDays | DatePeriodType.Hour |
                    DatePeriodType.NDaysAgo |
                    DatePeriodType.CurrentDay | DatePeriodType.TwentyDays |
                    DatePeriodType.NHoursAgo | DatePeriodType.Twice2Hours | DatePeriodType.Halfhour
                ));
        }

        /// <summary>
        /// Both bounds come from Period relative to generateDate, so the same settings give
        /// different ranges on different runs.
        /// </summary>
        protected List<TrafficData> getReportData(DateTime generateDate)
        {
            var start = Period.GetFrom(generateDate);
            var end = Period.GetTo(generateDate);
            return TrafficStorage.GetInstance().GetTrafficRoadData(start, end, SourceDescriptor);
        }
        /// <summary>
        /// Returns a bucket length in seconds chosen by period type, never below dataPeriodFromDB.
        /// For example, TwentyDays gives 300, but with a stored period of 900 the result is 900.
        /// HasFlag is called on the constant, so each of those branches matches when the current
        /// type's bits all lie inside that constant.
        /// </summary>
        protected double calculateDataPeriod(int dataPeriodFromDB, DateTime start, DateTime end)
        {
            double dataPeriod = 0;
            if (Period.CurrentPeriodType == DatePeriodType.TwentyDays || Period.CurrentPeriodType == DatePeriodType.EightDays)
            {
                dataPeriod = 300;
            }
            else if (DatePeriodType.Hour.HasFlag(Period.CurrentPeriodType))
            {
                dataPeriod = 3600;
            }
            else if (DatePeriodType.ThreeDays.HasFlag(Period.CurrentPeriodType))
            {
                dataPeriod = 43200;
            }
            else if (DatePeriodType.Day.HasFlag(Period.CurrentPeriodType))
            {
                dataPeriod = 86400;
            }
            else if (DatePeriodType.NDaysAgo == Period.CurrentPeriodType)
            {
                // A lookback of up to seven days gets 12-hour buckets, so NDaysAgo = 7 gives 43200
                // and 8 gives 86400.
                if (Period.NDaysAgo <= 7)
                {
                    dataPeriod = 43200;
                }
                else
                {
                    dataPeriod = 86400;
                }
            }
            else if (DatePeriodType.UserDefinedPeriod == Period.CurrentPeriodType)
            {
                // TimeSpan.Days truncates, so a span of 5 days 23 hours counts as 5 and still gets
                // 6-hour buckets (21600).
                int daysCount = (end - start).Days;
                if (daysCount <= 5)
                {
                    dataPeriod = 21600;
                }
                else
                {
                    dataPeriod = 86400;
                }
            }
            else
            {
                // Any type not matched above keeps the stored period as is.
                dataPeriod = dataPeriodFromDB;
            }
            // The stored period acts as a floor.
            if (dataPeriod < dataPeriodFromDB)
            {
                return dataPeriodFromDB;
            }
            return dataPeriod;
        }
        /// <summary>
        /// Adds one line series per distinct AutoTransport, in order of first appearance, with
        /// points in list order.
        /// </summary>
        private void createSeries(TypeViolation? violation, List<TrafficDataByVehicleType> statistic, ref Chart chart)
        {
            var vehcilesTypeList = statistic.DistinctBy(d => d.AutoTransport).Select(s => s.AutoTransport).ToList();
            foreach (var vehicle in vehcilesTypeList)
            {
                var summaryStatistic = statistic.Where(q => q.AutoTransport == vehicle).ToList();
                var series = new Series()
                {
                    Name = vehicle.ToString(),
                    ChartType = SeriesChartType.Line,
                    LegendText = vehicle,
                    XValueType = ChartValueType.DateTime,
                    YValueType = ChartValueType.Double
                };

                foreach (var item in summaryStatistic)
                {
                    // With no violation, the series plots vehicle counts. With TypeViolation.AverageSpeed
                    // it plots average speed. Any other value adds no points, which leaves the
                    // series empty.
                    if (!violation.HasValue)
                    {
                        series.Points.Add(createPoint(item.DateTime, item.Count));

                    }
                    else
                        if (violation.Value == TypeViolation.AverageSpeed)
                        {
                            series.Points.Add(createPoint(item.DateTime, item.AverageSpeed));
                        }
                }
                chart.Series.Add(series);
            }
        }

        /// <summary>
        /// Draws a 620×440 chart; the title comes from the "Auto" localization key "Chart_" plus
        /// the violation name, so null gives "Chart_Count" and AverageSpeed gives
        /// "Chart_AverageSpeed".
        /// </summary>
        private Image GetImageChart(TypeViolation? violation, List<TrafficDataByVehicleType> statistic)
        {

            string chartText = SharpShooterMultiLanguage.GetInstance().GetString("Auto", "Chart_" + (violation.HasValue ? violation.ToString() : "Count"));
            var chart = new Chart();
            chart.Width = 620;
            chart.Height = 440;
            chart.Titles.Add("Title1");
            chart.Titles["Title1"].Text = chartText;
            chart.Titles["Title1"].Docking = Docking.Top;
            chart.Titles["Title1"].Font = new Font("Times New Roman", 14);
            ChartArea chartArea = new ChartArea();
            chartArea.BackColor = Color.White;
            chartArea.BackSecondaryColor = Color.LightSteelBlue;
            chartArea.BackGradientStyle = GradientStyle.DiagonalRight;
            chartArea.AxisY.TitleFont = new Font("Times New Roman", 12);
            chartArea.AxisX.TitleFont = new Font("Times New Roman", 12);
            chartArea.AxisX.LabelAutoFitMaxFontSize = 12;
            chartArea.AxisX.MajorGrid.LineColor = Color.LightSlateGray;
            chartArea.AxisY.MajorGrid.LineColor = Color.LightSlateGray;
            // X labels show date and time, and ticks step by IntervalChart seconds.
            chartArea.AxisX.LabelStyle.Format = DRAREREX.Reporting.Plugin.Code.DateTimeFormat.DateShortAndTimeShort;
            chartArea.AxisX.Interval = IntervalChart;
            chartArea.AxisX.IntervalType = DateTimeIntervalType.Seconds;
            chart.ChartAreas.Add(chartArea);
            chart.Legends.Add(new Legend("Legend1"));
            chart.Legends["Legend1"].Docking = Docking.Bottom;
            chart.Legends["Legend1"].Alignment = StringAlignment.Center;
            chart.Legends["Legend1"].BackGradientStyle = GradientStyle.Center;
            chart.Legends["Legend1"].Font = new Font("Times New Roman", 12);
            chart.Legends["Legend1"].BorderColor = Color.Gold;
            chart.Legends["Legend1"].BorderDashStyle = ChartDashStyle.Dot;
            chart.Legends["Legend1"].BackColor = Color.LightYellow;
            chart.Legends["Legend1"].BackSecondaryColor = Color.White;
            chart.Legends["Legend1"].BorderWidth = 2;
            chart.Legends["Legend1"].MaximumAutoSize = 40;

            createSeries(violation, statistic, ref chart);
            // The image reads from this stream for as long as it lives, so the stream is not
            // disposed here.
            var stream = new MemoryStream();
            // Rewinding is needed so Image.FromStream reads the PNG from its first byte instead of
            // the end.
            chart.SaveImage(stream, ChartImageFormat.Png);
            stream.Position = 0;
            return Image.FromStream(stream);
        }

        /// <summary>
        /// A zero value is marked as an empty point, so the chart control treats a zero count or
        /// speed as missing rather than plotting it.
        /// </summary>
        private DataPoint createPoint(DateTime x, double y)
        {
            var point = new DataPoint();
            point.SetValueXY(x, new object[] { y });
            point.IsEmpty = y == 0;
            return point;
        }
        /// <summary>
        /// Reads an embedded resource as text; a key with no matching resource gives a null stream,
        /// which the StreamReader constructor rejects with ArgumentNullException.
        /// </summary>
        public static string getTemplateContent(string templateKey)
        {
            // Manifest resource names are the assembly's root namespace plus the dotted path.
            // TEMPLATE_FILE_PATH resolves to
            // "DRAREREX.Reporting.AutoPlugin.Templates.TrafficRoadReport.rst".
            var templatePath = "DRAREREX.Reporting.AutoPlugin." + templateKey;
            var asm = Assembly.GetExecutingAssembly();
            var manifestResourceStream = asm.GetManifestResourceStream(templatePath);
            return new StreamReader(manifestResourceStream).ReadToEnd();
        }
        /// <summary>
        /// Only these two formats are offered, which matches the PDF branch and the workbook
        /// fallback in Generate.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[] { ReportFormat.Xlsx, ReportFormat.Pdf };
        }

        /// <summary>
        /// The report rendered from its template, with the data, the product version and the period, as the other
        /// traffic reports hand them to their templates.
        /// </summary>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            // The template binds to these three keys, so renaming one breaks the rendered report.
            var dataSources = new Dictionary<string, object>
            {
                { "MainData", getReportData(generateDate) },
                { "VersionData", new XmlData<string>(GetProductVersion()) },
                { "Parameters", new TemplateParameters { StartDate = Period.GetFrom(generateDate), EndDate = Period.GetTo(generateDate) } }
            };
            using (var renderer = new ReportDocumentRenderer())
            {
                var reportSource = renderer.RenderDocument(getTemplateContent(TEMPLATE_FILE_PATH), dataSources);
                // Slashes are replaced so the name can serve as a file name; "A/B" becomes "A-B".
                reportSource.Document.Name = DisplayName.Replace('/', '-');
                return reportSource;
            }
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // The extension is compared exactly with "pdf", so every other extension, xlsx
            // included, takes the workbook path.
            if (reportFormat.Extension == "pdf")
            {
                var exporter = new ReportExporter();
                exporter.Export(GetReportSource(generateDate).Document, stream, reportFormat.Name);
                return;
            }
            generateXLS(stream, generateDate);
        }
        /// <summary>
        /// One width per column of the five-column table header.
        /// </summary>
        protected List<int> getColumnWidth() {
            return new List<int> { 30, 40, 30, 30, 30 };
        }
        /// <summary>
        /// Writes a title row, a date-range row, a source row and a blank row, then the main table
        /// with one row per record. For each vehicle type it adds a blank row, a heading and a
        /// table of its own.
        /// </summary>
        protected void generateXLS(Stream stream, DateTime generateDate)
        {
            var start = Period.GetFrom(generateDate);
            var end = Period.GetTo(generateDate);
            var reportResult = getReportData(generateDate);
            using (var creator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), getColumnWidth()))
            {
                creator.OpenRow();
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 9, 12);
                creator.CloseRow();
                creator.OpenRow();
                creator.AddCell(string.Format(Resources.DateIntervalFromTo,
                     start.ToString(DRAREREX.Reporting.Plugin.Code.DateTimeFormat.DateAndTime),
                        end.ToString(DRAREREX.Reporting.Plugin.Code.DateTimeFormat.DateAndTime)), 9, 13);
                creator.CloseRow();
                creator.OpenRow();
                // SingleOrDefault yields null when no zone id matches, leaving nothing after the
                // colon, and throws if two zones share the id.
                creator.AddCell(string.Format("{0}: {1}", Resources.Source, _sourceDescriptorsDictionary.Where(s => s.IntellectDeviceID.ToString() == SourceDescriptor).Select(s => s.name).SingleOrDefault()), 9, 13);
                creator.CloseRow();
                creator.OpenRow();
                creator.CloseRow();
                generateHeaderTableExcel(creator);
                foreach (var item in reportResult)
                {

                    // Cells follow the header order: time, quantity, speed, density, occupancy.
                    creator.OpenRow();
                    creator.AddCell(item.DataTime.ToString(DRAREREX.Reporting.Plugin.Code.DateTimeFormat.DateAndTime), 1, 1);
                    creator.AddCell(item.VehicleQty, 1, 1);
                    creator.AddCell(item.AvSpeed, 1, 1);
                    creator.AddCell(item.Dencity, 1, 1);
                    creator.AddCell(item.Occupancy, 1, 1);
                    creator.CloseRow();
                }
                // Per-vehicle statistics from all records are flattened into one list and then
                // grouped by AutoTransport.
                var statistic = reportResult.SelectMany(s => s.VehicleTypesList).ToList();
                var vehcilesTypeList = statistic.DistinctBy(d => d.AutoTransport).Select(s => s.AutoTransport).ToList();
                foreach (var vehicle in vehcilesTypeList)
                {
                    creator.OpenRow();
                    creator.CloseRow();
                    creator.OpenRow();
                    creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "Chart_" + vehicle.ToString()), 9, 12);
                    creator.CloseRow();
                    // The five-column header is repeated, while each row below fills only date,
                    // count and average speed.
                    generateHeaderTableExcel(creator);
                    var summaryStatistic = statistic.Where(q => q.AutoTransport == vehicle).ToList();
                    foreach (var item in summaryStatistic)
                    {
                        creator.OpenRow();
                        creator.AddCell(item.DateTime.ToString(DRAREREX.Reporting.Plugin.Code.DateTimeFormat.DateAndTime), 1, 1);
                        creator.AddCell(item.Count, 1, 1);
                        creator.AddCell(item.AverageSpeed, 1, 1);
                        creator.CloseRow();
                    }


                }

            }

        }
        /// <summary>
        /// Writes header cells in the same order as the cells written for each main-table record.
        /// </summary>
        protected void generateHeaderTableExcel(OpenXmlCreator creator)
        {
            creator.OpenRow();
            creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "DateTime"), 1, 1);
            creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "SharedVehicleQty"), 1, 1);
            creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "AverageSpeed"), 1, 1);
            creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "Dencity"), 1, 1);
            creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "Occupancy"), 1, 1);
            creator.CloseRow();
        }
    }
}
