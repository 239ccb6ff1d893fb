/*
 * Builds the queue limit overflow report: the user picks a period, a limit, an interval, a step
 * type and the occupancy counters to include, and the report turns the matching queue-length rows
 * into either a table or two charts. Both constructors load the counter list from QLStorage, and
 * that list serves as the tree of choices in the editor and as the set that restored selections
 * are filtered against. Generate stores the generation date in _generateDate before it renders,
 * because the chart methods read that field and not a parameter. PDF output renders the chart
 * template with two images, and every other format renders the table template. Both paths fetch
 * rows through GetReportDataValues and fill an embedded template with a parameters dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Data;
using System.Runtime.Serialization;
using System.Web.Mvc;
using System.Web.UI.DataVisualization.Charting;

using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Intellect.QueueLength;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.QueueLengthPlugin.Code;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;

using PerpetuumSoft.Reporting.Components;
using DRAREREX.Intellect.QueueLength.Models;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.QueueLengthPlugin.Models
{
    /// <summary>
    /// The attributes give the report its metadata name, guid and role name. Being serializable,
    /// its settings are saved by GetObjectData and restored by the protected constructor.
    /// </summary>
    [AllowRole(Name = "QueueLengthOperator")]
    [ReportMetadata(Name = REPORT_NAME, Guid = "0C784DFF-91D4-4F05-9FDA-9828E9BB4AF8")]
    [Serializable]
    public class LimitOverflowReport : ReportBase
    {
        public const string REPORT_NAME = "QueueLength/LimitOverflowReport";

        /// <summary>
        /// Each view-data key links a property's editor to the entry with the same key that
        /// InitializeAdditionalViewData adds.
        /// </summary>
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        private const string SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY = "SourceDescriptorsDictionary";
        private const string SOURCEDESCRIPTORS_PROPERTY_NAME = "SourceDescriptors";
        /// <summary>
        /// Template paths are dotted resource names that getTemplateContent appends to the plugin
        /// namespace.
        /// </summary>
        private const string TABLE_TEMPLATE_FILE_PATH = "Templates.threshold_crossing_table.rst";
        private const string CHART_TEMPLATE_FILE_PATH = "Templates.threshold_crossing_chart.rst";

        /// <summary>
        /// A flag combination of the period choices, handed to the Period editor through view data.
        /// </summary>
        protected const DatePeriodType AVAILABLE_PERIOD_TYPES = DatePeriodType.CurrentDay | DatePeriodType.LastDay |
                                                                DatePeriodType.CurrentWeek | DatePeriodType.LastWeek |
                                                                DatePeriodType.CurrentMonth | DatePeriodType.LastMonth |
                                                                DatePeriodType.UserDefinedPeriod;
        
        private const int maxResultCount = 10000;
      
        /// <summary>
        /// Set by Generate and read by both chart methods to work out the period length; it holds
        /// the last generation date.
        /// </summary>
        private DateTime _generateDate;
        /// <summary>
        /// Counters of type "OCCUPANCY_COUNTER" loaded at construction; this may be null if storage
        /// returns none.
        /// </summary>
        private IEnumerable<Source> _sourceDescriptorsDictionary;
        private IEnumerable<string> _selectedsourceDescriptorIds;
        
        [LocalizedDisplayName("Period", ResourceType = typeof(Resources))]
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]        
        public DateTimePeriod Period { get; set; }

        [LocalizedDisplayName("Limit", ResourceType = typeof(Resources))]
        [PropertyEditor(ViewDataKey = "Thresholds", TemplateName = "Int32Parameter")]
        public int Threshold { get; set; }

        [PropertyEditor(ViewDataKey = "Intervals", TemplateName = "Int32Parameter")]
        [LocalizedDisplayName("Interval", ResourceType = typeof(Resources))]
        public int Interval { get; set; }

        [DropDownListView(ViewDataKey = "stepType")]
        [LocalizedDisplayName("stepType", ResourceType = typeof(Resources))]
        public StepType Step { get; set; }


        [TreeView(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY)]
        [LocalizedDisplayName("SourceDescriptorList", ResourceType = typeof(Resources))]
        public IEnumerable<string> SourceDescriptors
        {
            get { return _selectedsourceDescriptorIds; }
            // Invalidating view data makes the tree be rebuilt, so its selected flags follow the
            // new selection.
            set
            {
                _selectedsourceDescriptorIds = value;
                InvalidateAdditionalViewData();
            }
        }

        protected virtual string GetDocumentTitle()
        {
            return DisplayName;
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // Each known counter becomes a tree node that is marked selected when its id is in
            // SourceDescriptors. When the dictionary is null the list is empty, so Contains is
            // never reached even if no selection was ever set.
            List<SelectTreeItem2> sourceDescriptorsDictionary = (_sourceDescriptorsDictionary ?? Enumerable.Empty<Source>()).Select(item =>
                                                                new SelectTreeItem2
                                                                {
                                                                    text = item.Name,
                                                                    id = item.Id,
                                                                    state = new Dictionary<string, bool> { { "selected", SourceDescriptors.Contains(item.Id) } }
                                                                }).ToList();

            data.Add(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY, sourceDescriptorsDictionary);
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, AVAILABLE_PERIOD_TYPES);
          
            // The Int32 editors read their current value from these entries, so the keys must
            // match the PropertyEditor attributes on Interval and Threshold.
            data.Add("Intervals", Interval);
            data.Add("Thresholds", Threshold);

            // One drop-down item for each StepType value: the text is looked up by the value's
            // name, the value is its integer, and the item equal to Step is selected.
            data.Add("stepType", Enum.GetValues(typeof(DRAREREX.Intellect.QueueLength.Models.StepType)).Cast<DRAREREX.Intellect.QueueLength.Models.StepType>()
            .Select(v => new SelectListItem()
            {
                Text = DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.QueueLength", v.ToString()),
                Value = ((int)v).ToString(),
                Selected = (Step == v)
            }).ToList()
            );
        }

        /// <summary>
        /// Twenty colours that the chart methods cycle through in order. Item 21 wraps back to the
        /// first colour.
        /// </summary>
        private Color[] colors = new[]{   Color.DodgerBlue,
                                          Color.Gold,
                                          Color.ForestGreen,
                                          Color.OrangeRed,
                                          Color.Chocolate,
                                          Color.LightPink,
                                          Color.LightSkyBlue,
                                          Color.MediumPurple,
                                          Color.Orange,
                                          Color.OliveDrab,
                                          Color.DarkSlateBlue,
                                          Color.SaddleBrown,
                                          Color.Firebrick,
                                          Color.DimGray,
                                          Color.Violet,
                                          Color.Indigo,
                                          Color.MidnightBlue,
                                          Color.DarkRed,
                                          Color.BlueViolet,
                                          Color.Teal
                                      };

        /// <summary>
        /// Defaults are the current day, a 31-day cap, a limit of 5 and an interval of 60, with
        /// every known counter preselected.
        /// </summary>
        internal LimitOverflowReport()
        {
            Period = new DRAREREX.Intellect.DataTypes.DateTimePeriod()
            {
                CurrentPeriodType = DatePeriodType.CurrentDay
            };
            Period.MaxCountDays = 31;
            Threshold = 5;
            Interval = 60;

            _sourceDescriptorsDictionary = DRAREREX.Intellect.QueueLength.QLStorage.GetInstance().GetSourceDescriptors("OCCUPANCY_COUNTER");            
            if (_sourceDescriptorsDictionary != null)
            {                               
                // Assigning through the property also invalidates view data, so the tree shows all
                // counters as selected.
                SourceDescriptors = _sourceDescriptorsDictionary.Select(item => item.Id).ToArray();
            }
        }
        
        protected LimitOverflowReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            colors = new[]{     Color.DodgerBlue,
                                Color.Gold,
                                Color.ForestGreen,
                                Color.OrangeRed,
                                Color.Chocolate,
                                Color.LightPink,
                                Color.LightSkyBlue,
                                Color.MediumPurple,
                                Color.Orange,
                                Color.OliveDrab,
                                Color.DarkSlateBlue,
                                Color.SaddleBrown,
                                Color.Firebrick,
                                Color.DimGray,
                                Color.Violet,
                                Color.Indigo,
                                Color.MidnightBlue,
                                Color.DarkRed,
                                Color.BlueViolet,
                                Color.Teal
                            };
            // The counters are reloaded here so that the restored selection below can be checked
            // against the current list.
            _sourceDescriptorsDictionary = DRAREREX.Intellect.QueueLength.QLStorage.GetInstance().GetSourceDescriptors("OCCUPANCY_COUNTER");            
            if (_sourceDescriptorsDictionary != null)
            {                
                SourceDescriptors = _sourceDescriptorsDictionary.Select(item => item.Id).ToArray();
            }

            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
            // The 31-day cap is applied again to the restored period, as the other constructor
            // does.
            Period.MaxCountDays = 31;
            Threshold = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Threshold), typeof(int));
            Interval = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Interval), typeof(int));
            // Step is found by scanning the entries because GetValue throws a
            // SerializationException for a name that is not present.
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == ReflectionUtility.GetMemberName(() => Step))
                    Step = (StepType)info.GetValue(entry.Name, typeof(StepType));
            }
            var collection = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), typeof(IEnumerable<string>));

            // Saved ids that are no longer known counters are dropped; saved {a,b,c} against
            // current {a,c,d} gives {a,c}. If no counters load, the selection becomes empty.
            SourceDescriptors = collection.Intersect((_sourceDescriptorsDictionary ?? Enumerable.Empty<Source>()).Select(item => item.Id)).ToArray();
        }

        /// <summary>
        /// These keys are built from member names, so they must stay in step with the reads in the
        /// serialization constructor. Step is read only when present, so a report saved without it
        /// starts with the default step value.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName(() => Threshold), Threshold);
            si.AddValue(ReflectionUtility.GetMemberName(() => Interval), Interval);
            si.AddValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), SourceDescriptors);
            si.AddValue(ReflectionUtility.GetMemberName(() => Step), Step);
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // Must be set before either report source is built, because the chart images read it.
            _generateDate = generateDate;           

            var exporter = new ReportExporter();
            // PDF gets the chart layout and every other format gets the table layout.
            var pdf = reportFormat.Name == ReportFormat.Pdf.Name;

            IReportSource reportSource = pdf ? GetChartReportSource(generateDate) : GetTableReportSource(generateDate);
            exporter.Export(reportSource.Document, stream, reportFormat.Name);
        }

        public List<QueueLengthData> GetReportDataValues(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            // The end is clamped to the current time, so a period that ends at midnight but is
            // generated at 14:00 queries only up to 14:00.
            var to = Period.GetTo(generateDate) < DateTime.Now ? Period.GetTo(generateDate) : DateTime.Now;
            // The storage query takes the selected counter ids, step type, interval and limit, and
            // returns the rows the report shows.
            var data = QLStorage.GetInstance().GetQueueLengthLimitOverflowReportData(from, to, SourceDescriptors, Step, Interval, Threshold);            
            Log.Debug(String.Format("Limit overflow report get data values. Data count: {0}",data.Count()));
            return data;            
        }

        /// <summary>
        /// Reads an embedded template as text. A missing resource gives a null stream, and the
        /// StreamReader constructor then throws.
        /// </summary>
        public static string getTemplateContent(string templateKey)
        {
            // The manifest resource name is the plugin namespace followed by the dotted template
            // path, for example
            // "DRAREREX.Reporting.QueueLengthPlugin.Templates.threshold_crossing_table.rst".
            string resourceName = string.Format("DRAREREX.Reporting.QueueLengthPlugin.{0}", templateKey);
            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream templateStream = assembly.GetManifestResourceStream(resourceName);
            return new StreamReader(templateStream).ReadToEnd();
        }

        internal IReportSource GetTableReportSource(DateTime generateDate)
        {
            var responses = GetReportDataValues(generateDate);
                        
            // Rows are grouped by detector name and object id and counted; three rows for (A,1)
            // and one for (B,2) give (A,1,3) and (B,2,1).
            var responsesApply = responses.GroupBy(g => new { g.DetectorName, g.ObjId }).Select(s => new Tuple<string, string, int>(s.Key.DetectorName, s.Key.ObjId, s.Count())).ToList();
                     
            // MainData carries six items in this order: grouped counts, raw rows, start, clamped
            // end, interval and limit. The end is clamped the same way as the query.
            var parameters = new Dictionary<string, object>
            {
                               {"MainData", new Tuple<List<Tuple<string, string, int>>, List<QueueLengthData>, DateTime, DateTime, int, int>(responsesApply, responses, Period.GetFrom(generateDate), Period.GetTo(generateDate) < DateTime.Now ? Period.GetTo(generateDate) : DateTime.Now, Interval, Threshold)},
                               {"Parameters", new TemplateParameters()},
                               {"VersionData", new Tuple<string>(GetProductVersion())}
            };

            using (var report = new ReportDocumentRenderer())
            {                
                var getContent = getTemplateContent(TABLE_TEMPLATE_FILE_PATH);
                var reportSource = report.RenderDocument(getContent, parameters);               
                // Slashes in the display name become hyphens in the document name, so "a/b"
                // becomes "a-b".
                reportSource.Document.Name = DisplayName.Replace('/','-');                
                return reportSource;
            }
        }

        internal IReportSource GetChartReportSource(DateTime generateDate)
        {
            var responses = GetReportDataValues(generateDate);

            // The first image is the line chart for each detector and the second is the column
            // chart of all rows.
            var parameters = new Dictionary<string, object>
            {
                               {"Image", new Tuple<Image, Image>(GetImageLineChart(responses), GetImageColumnChart(responses)) },
                               {"Parameters", new TemplateParameters()},
                               {"VersionData", new Tuple<string>(GetProductVersion())}
            };            
            
            using (var report = new ReportDocumentRenderer())
            {                                              
                var getContent = getTemplateContent(CHART_TEMPLATE_FILE_PATH);                                              
                var reportSource = report.RenderDocument(getContent, parameters);                
                reportSource.Document.Name = DisplayName.Replace('/', '-');                             
                return reportSource;
            }
        }

        //graph 1
        private Image GetImageLineChart(List<QueueLengthData> responses)
        {
            // Unlike the data query, the end here is not clamped to now, so the label step follows
            // the full selected period.
            var from = Period.GetFrom(_generateDate);
            var to = Period.GetTo(_generateDate);
            // Days counts whole days only; a week gives 7 and a 3-hour label step, while a single
            // day gives 0 or 1 and a 1-hour step.
            int daysCount = (to - from).Days;

            var chart = new Chart();
            chart.Width = new System.Web.UI.WebControls.Unit(960);
            chart.Height = new System.Web.UI.WebControls.Unit(576);
            chart.Font.Name = "Helvetica";
            chart.Titles.Add("Title1");
            chart.Titles["Title1"].Text = Resources.LimitOverflowReport;
            chart.Titles["Title1"].Docking = Docking.Top;
            chart.Titles["Title1"].Font = new Font("Helvetica", 24);

            var area = new ChartArea();
            area.AxisY.Title = Resources.CountPeople;
            area.AxisX.Title = Resources.TimeColumnText;
            area.AxisX.LabelStyle.Format = DateTimeFormat.DateShortAndTimeShort;
            area.AxisX.Interval = daysCount > 1 ? 3 : 1;
            area.AxisX.IntervalType = DateTimeIntervalType.Hours;
            area.AxisX.TitleFont = new Font("Helvetica", 12);
            area.AxisY.TitleFont = new Font("Helvetica", 12);            
            area.AxisX.MajorGrid.LineColor = Color.LightGray;
            area.AxisY.MajorGrid.LineColor = Color.LightGray;
            area.AxisX.LabelAutoFitMaxFontSize = 12;            
            chart.ChartAreas.Add(area);

            chart.Legends.Add(new Legend("Legend1"));
            chart.Legends["Legend1"].Docking = Docking.Bottom;
            chart.Legends["Legend1"].Alignment = StringAlignment.Near;
            chart.Legends["Legend1"].Font = new Font("Helvetica", 11);

            // Each distinct detector name gets one line series, so rows from different objects
            // that share a name are drawn as one line.
            var dataSeries = responses.GroupBy(g => g.DetectorName);
            var i = 0;
            foreach (var sea in dataSeries)
            {
                var series = new Series()
                {
                    ChartType = System.Web.UI.DataVisualization.Charting.SeriesChartType.FastLine,
                    XValueType = ChartValueType.DateTime,
                    YValueType = ChartValueType.Int32,                    
                    Legend = "Legend1",
                    LegendText = sea.Key,
                    IsVisibleInLegend = true,
                    BorderWidth = 4
                };

                foreach (var val in sea)
                {
                    // Each point plots a row's start time against its queue length, in the order
                    // the rows arrive.
                    series.Points.AddXY(val.DateStart, val.LengthQueue);                    
                }
                
                // Series colours follow the palette in group order; the 21st detector reuses the
                // first colour.
                series.Color = colors[i];
                chart.Series.Add(series);
                i = (i != colors.Length - 1) ? i + 1 : 0;
            }

            // The chart is rendered to PNG and copied into a new Bitmap. An image from
            // Image.FromStream needs its stream to stay open, and the copy lets both the stream
            // and the image be disposed here.
            using (var memoryStream = new MemoryStream())
            {
                chart.SaveImage(memoryStream, ChartImageFormat.Png);
                using (var image = Image.FromStream(memoryStream))
                {
                    return new Bitmap(image);
                }
            }
        }

        //graph 2
        private Image GetImageColumnChart(IEnumerable<QueueLengthData> responses)
        {
            var from = Period.GetFrom(_generateDate);
            var to = Period.GetTo(_generateDate);
            int daysCount = (to - from).Days;

            var chart = new Chart();
            chart.Width = new System.Web.UI.WebControls.Unit(960);
            chart.Height = new System.Web.UI.WebControls.Unit(576);            
            var area = new ChartArea();
            area.AxisY.Title = Resources.Workload;
            area.AxisX.Title = Resources.TimeColumnText;    
            area.AxisY.TitleFont = new Font("Helvetica", 12);
            area.AxisX.TitleFont = new Font("Helvetica", 12);
            area.AxisX.LabelAutoFitMaxFontSize = 12;
            area.AxisX.LabelStyle.Format = DateTimeFormat.DateShortAndTimeShort;            
            // The same label step as the line chart: 3 hours when the period spans more than one
            // whole day, otherwise 1 hour.
            area.AxisX.Interval = daysCount > 1 ? 3 : 1;
            area.AxisX.IntervalType = DateTimeIntervalType.Hours;
            chart.ChartAreas.Add(area);

            // All rows go into this single column series, with no grouping by detector.
            var series = new Series()
            {
                ChartType = System.Web.UI.DataVisualization.Charting.SeriesChartType.Column,
                YValueType = ChartValueType.Int32,
                XValueType = ChartValueType.DateTime
            };

            var i = 0;
            foreach (var history in responses)
            {
                var dataPoint = new DataPoint();
                dataPoint.SetValueXY(history.DateStart, history.LengthQueue);                
                // Column colours cycle through the palette by row position, not by detector, so
                // one colour does not identify a counter.
                dataPoint.Color = colors[i];
                series.Points.Add(dataPoint);
                i = (i != colors.Length - 1) ? i + 1 : 0;
            }

            chart.Series.Add(series);            

            using (var memoryStream = new MemoryStream())
            {
                chart.SaveImage(memoryStream, ChartImageFormat.Png);
                using (var image = Image.FromStream(memoryStream))
                {
                    return new Bitmap(image);
                }
            }
        }

        private class GetTableDataResult
        {
            public DataTable Pivot { get; set; }

            public DataTable Detail { get; set; }
        }
    }
}
