/*
 * Builds a report of how many selected POS terminals are open in each store across a period,
 * sampled every Interval minutes, and exports it as a line chart or a table. Both outputs come
 * from getReportData. It takes each terminal's last login or logout before the period as the
 * starting state, replays the in-period events in time order and records per-store samples through
 * addGroupSamples. The chart path turns those samples into series and a PNG bitmap, and the table
 * path turns them into a DataTable; either result is rendered with an embedded template and
 * exported. Settings round-trip through ISerializable and reach the parameter editors through view
 * data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.UI.DataVisualization.Charting;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Resources;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.Pos.Reports
{
    /// <summary>
    /// Serializable report with custom serialization, registered under REPORT_NAME by its metadata
    /// attribute and tagged for the PosOperator role.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "B4B65FFC-609E-45C9-88B8-0E7F3A656278")]
    [AllowRole(Name = "PosOperator")]
    public class OpenedPosReport : ReportBase
    {
        public const string REPORT_NAME = "Pos/OpenPos";
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        /// <summary>
        /// Period types offered in the period editor. They are passed to the view under
        /// AVAILABLEPERIODTYPES_VIEWDATA_KEY, which the Period property's editor attribute also
        /// names.
        /// </summary>
        protected const DatePeriodType AVAILABLE_PERIOD_TYPES = DatePeriodType.CurrentDay |
                                                                DatePeriodType.LastDay |
                                                                DatePeriodType.Week |
                                                                DatePeriodType.SpecificWeek |
                                                                DatePeriodType.Month |
                                                                DatePeriodType.SpecificMonth;
        private const string POS_DICTIONARY_VIEWDATA_KEY = "PosDictionary";
        private const string POS_TERMINALS_PROPERTY_NAME = "PosTerminals";
        /// <summary>
        /// These keys are relative to the resource prefix added in getTemplateContent. The table
        /// and chart paths each pick the portrait or landscape key from Orientation.
        /// </summary>
        const string CHART_TEMPLATE = @"Templates.chart.rst";
        const string TABLE_TEMPLATE = @"Templates.table.rst";
        const string CHART_LANDSCAPE_TEMPLATE = @"Templates.chart-landscape.rst";
        const string TABLE_LANDSCAPE_TEMPLATE = @"Templates.table-landscape.rst";

        /// <summary>
        /// Storage used both for the terminal list and for the login and logout events read in
        /// getReportData.
        /// </summary>
        PosStorage _storage;
        /// <summary>
        /// All known terminals, used to build the selection tree and to map terminals and stores to
        /// names and store Ids.
        /// </summary>
        IEnumerable<IPosTerminal> _posDictionary;

        /// <summary>
        /// Defaults for a new report are chart output, zero suppression on, 30-minute sampling and
        /// portrait. The terminal list is loaded only when storage reports available terminals, so
        /// _posDictionary can stay null here.
        /// </summary>
        internal OpenedPosReport()
        {
            _storage = PosStorage.GetInstance();
            if (_storage.checkAvailablePOS())
            {
                _posDictionary = _storage.GetPosTerminals(null);
            }
            ChartView = true;
            RemoveZeros = true;
            Period = new DateTimePeriod();
            Interval = 30;
            Orientation = "Portrait";
        }

        /// <summary>
        /// Restores the settings written by GetObjectData under the same member-name keys. The
        /// terminal list is reloaded from storage rather than read from the stream.
        /// </summary>
        protected OpenedPosReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = PosStorage.GetInstance();
            _posDictionary = _storage.GetPosTerminals(null);
            var posTerminals = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => PosTerminals), typeof(IEnumerable<string>));
            // Drops saved terminal Ids that are no longer in storage, so a restored report never
            // asks for a removed terminal. A null saved value or dictionary leaves it unset.
            if (posTerminals != null && _posDictionary != null)
                PosTerminals = posTerminals.Intersect(_posDictionary.Select(p => p.Id)).ToArray();
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
            Interval = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Interval), typeof(int));
            ChartView = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ChartView), typeof(bool));
            Orientation = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Orientation), typeof(string));
            RemoveZeros = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => RemoveZeros), typeof(bool));
        }

        /// <summary>
        /// Writes each setting under its property name, matching the keys the deserializing
        /// constructor reads, so a new setting must be added in both places.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => PosTerminals), PosTerminals);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName(() => Interval), Interval);
            si.AddValue(ReflectionUtility.GetMemberName(() => ChartView), ChartView);
            si.AddValue(ReflectionUtility.GetMemberName(() => Orientation), Orientation);
            si.AddValue(ReflectionUtility.GetMemberName(() => RemoveZeros), RemoveZeros);
        }

        /// <summary>
        /// Filled from the tree editor bound to POS_DICTIONARY_VIEWDATA_KEY, capped at 30
        /// selections and required. getReportData filters every event by this list.
        /// </summary>
        [Display(Name = "PosList", ResourceType = typeof(Resources))]
        [TreeView(POS_DICTIONARY_VIEWDATA_KEY, MaxCountSelectItem = 30, ErrorLimitMaxSelected = "Pos,ErrorLimitMaxSelectedTerminals",
            StaticSearch = true,
            IsRequired = true)]
        public IEnumerable<string> PosTerminals { get; set; }

        /// <summary>
        /// Each key added here must equal the ViewDataKey on the matching property attribute, such
        /// as "Intervals" for Interval and "RemoveZero" for RemoveZeros. The tree receives the full
        /// terminal list and the current selection.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add("Intervals", Interval);
            data.Add("Chart", ChartView);
            data.Add("RemoveZero", RemoveZeros);
            data.Add(POS_DICTIONARY_VIEWDATA_KEY,
                new SelectPosTree(POS_TERMINALS_PROPERTY_NAME, "StoreList", _posDictionary, PosTerminals));
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, AVAILABLE_PERIOD_TYPES);
            data.Add("Orientations", OrientationHelper.GetOrientationViewData(Orientation));
        }

        [Display(Name = "Period", ResourceType = typeof(PluginResources))]
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        public DateTimePeriod Period { get; set; }

        [Display(Name = "Interval", ResourceType = typeof(PluginResources))]
        [PropertyEditor(ViewDataKey = "Intervals", TemplateName = "Int32Parameter")]
        public int Interval { get; set; }

        [PropertyEditor(ViewDataKey = "Chart", TemplateName = "Boolean")]
        [Display(Name = "ChartView", ResourceType = typeof(PluginResources))]
        public bool ChartView { get; set; }

        [Display(Name = "Orientation", ResourceType = typeof(PluginResources))]
        [DropDownListView(ViewDataKey = "Orientations")]
        public string Orientation { get; set; }

        [PropertyEditor(ViewDataKey = "RemoveZero", TemplateName = "Boolean")]
        [Display(Name = "RemoveZeroValues", ResourceType = typeof(Resources))]
        public bool RemoveZeros { get; set; }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // A non-positive Interval is reset to 30 before any sampling, since getReportData
            // divides by it and addGroupSamples steps by it.
            if (Interval <= 0)
                Interval = 30;
            generate(stream, GetReportSource(generateDate), reportFormat.Name);
        }

        private static void generate(Stream stream, IReportSource reportSource, string exportFormat)
        {
            var reportExporter = new ReportExporter();
            reportExporter.Export(reportSource.Document, stream, exportFormat);
        }

        internal IReportSource GetReportSource(DateTime generateDate)
        {
            // Chooses the table or chart pipeline by ChartView; both recompute the samples for
            // generateDate.
            return !ChartView ? getTableReportSource(generateDate) : getChartReportSource(generateDate);
        }

        /// <summary>
        /// Flattens the per-store samples into rows of store name, time and rounded open-terminal
        /// count, with each store's rows sorted by time.
        /// </summary>
        internal DataTable GetTableData(DateTime generateDate)
        {
            var groupedResult = getReportData(generateDate);
            var pasSeries = new DataTable();
            pasSeries.Columns.Add("Store");
            pasSeries.Columns.Add("Time");
            pasSeries.Columns.Add("LoadValue");
            // Distinct stores of all known terminals. The query is lazy and runs again for each
            // lookup in the loop.
            var stores = _posDictionary.GroupBy(p => p.Store).Select(g => g.Key).Distinct();
            foreach (var store in groupedResult)
            {
                // A store Id with no matching store gets the FakeStore name, which is the
                // unknown-store resource text.
                var storeName = (stores.FirstOrDefault(s => s.Id == store.Key) ?? new FakeStore()).Name;
                store.Value.OrderBy(r => r.DateTime).ToList().ForEach(r => pasSeries.Rows.Add(storeName, r.DateTime, Math.Round(r.Value)));
            }
            return pasSeries;
        }

        /// <summary>
        /// Renders the table template with the rows as MainData along with the product version.
        /// </summary>
        private IReportSource getTableReportSource(DateTime generateDate)
        {
            var pasSeries = GetTableData(generateDate);
            var contextValues = new Dictionary<string, object> 
            {
                { "MainData", pasSeries },
                { "VersionData", new XmlData<string>(GetProductVersion()) }
            };
            using (var reportDocumentRenderer = new ReportDocumentRenderer())
            {
                string template = getTemplateContent(OrientationHelper.IsPortrait(Orientation) ? TABLE_TEMPLATE : TABLE_LANDSCAPE_TEMPLATE);
                var report = reportDocumentRenderer.RenderDocument(template, contextValues);
                // Unlike the chart path, the table document name carries no period bounds.
                report.Document.Name = DisplayName.Replace('/', '-');
                return report;
            }
        }

        /// <summary>
        /// Renders the chart template with the chart image as MainData, the product version, and
        /// the series count as Parameters.
        /// </summary>
        private IReportSource getChartReportSource(DateTime generateDate)
        {
            var chartSeries = getSeriesData(generateDate);
            var contextValues = new Dictionary<string, object> 
            {
                { "MainData", new XmlData<Image>(GetImageLineChart(chartSeries)) },
                { "VersionData", new XmlData<string>(GetProductVersion()) },
                { "Parameters", new XmlData<int>(chartSeries.Length) }
            };
            using (var reportDocumentRenderer = new ReportDocumentRenderer())
            {
                string template = getTemplateContent(OrientationHelper.IsPortrait(Orientation) ? CHART_TEMPLATE : CHART_LANDSCAPE_TEMPLATE);
                var report = reportDocumentRenderer.RenderDocument(template, contextValues);
                // The name joins DisplayName with the resolved period bounds, and spaces, slashes
                // and colons from the date text become underscores.
                report.Document.Name = string.Format("{0}_{1}-{2}", DisplayName, Period.GetFrom(generateDate), Period.GetTo(generateDate))
                             .Replace(" ", "_")
                             .Replace("/", "_")
                             .Replace(":", "_");
                return report;
            }
        }

        /// <summary>
        /// Builds one FastLine series per store, with the sample time as X and the value rounded to
        /// int as Y.
        /// </summary>
        private Series[] getSeriesData(DateTime generateDate)
        {
            var reportData = getReportData(generateDate);
            var stores = _posDictionary.GroupBy(p => p.Store).Select(g => g.Key).Distinct();
            var Xmin = Period.GetFrom(generateDate);
            var Xmax = Period.GetTo(generateDate);
            // With RemoveZeros, the X range shrinks to the first and last positive sample across
            // all stores, so leading and trailing idle time is cut from every series alike. If no
            // sample is positive, the full period stays.
            if (RemoveZeros)
            {
                var min = reportData.SelectMany(s => s.Value).Where(v => v.Value > 0);
                Xmin = (min.Count() > 0) ? min.Min(m => m.DateTime) : Xmin;
                Xmax = (min.Count() > 0) ? min.Max(m => m.DateTime) : Xmax; 
            }
            return reportData.Select(store =>
                                            {
                                                var storeName = (stores.FirstOrDefault(s => s.Id == store.Key) ?? new FakeStore()).Name;
                                                // The legend name must match the Legend added in
                                                // GetImageLineChart for the store name to show
                                                // there.
                                                var result = new Series
                                                                 {
                                                                     ChartType = SeriesChartType.FastLine,
                                                                     XValueType = ChartValueType.DateTime,
                                                                     YValueType = ChartValueType.Int32,
                                                                     BorderWidth = 4,
                                                                     Legend = "Legend1",
                                                                     IsVisibleInLegend = true,
                                                                     LegendText = storeName
                                                                 };
                                                // Points outside the trimmed range are dropped only
                                                // when RemoveZeros is set; otherwise every sample is
                                                // kept.
                                                var points = 
                                                    RemoveZeros
                                                    ? store.Value.Where(d => d.DateTime >= Xmin && d.DateTime <= Xmax).Select(d => new Sample { DateTime = d.DateTime, Value = (int)Math.Round(d.Value) })
                                                    : store.Value.Select(d => new Sample { DateTime = d.DateTime, Value = (int)Math.Round(d.Value) });
                                                foreach (var p in points)
                                                {
                                                    result.Points.AddXY(p.DateTime, p.Value);
                                                }
                                                return result;
                                            })
                .ToArray();
        }

        /// <summary>
        /// Draws the series on an off-screen chart sized by Orientation and returns it as a bitmap.
        /// </summary>
        private Image GetImageLineChart(Series[] series)
        {
            var chart1 = new Chart { 
                
            };

            chart1.Titles.Add("Title1");
            chart1.Titles["Title1"].Text = Resources.OpenPosReport;
            chart1.Titles["Title1"].Docking = Docking.Top;
            chart1.Titles["Title1"].Font = new Font("Helvetica", 24f);
            // Only the exact string "Landscape" selects the larger size; any other value,
            // including null, gets the portrait size.
            if (Orientation == "Landscape")
            {
                chart1.Width = 1280;
                chart1.Height = 720;
            }
            else
            {
                chart1.Width = 960;
                chart1.Height = 576;
            }
            var chartArea = new ChartArea
                                {
                                    AxisY = { Title = Resources.GridColumn_item_count },
                                    AxisX = { Title = Resources.Time }
                                };
            chartArea.AxisX.LabelStyle.Format = "dd-MM-yyyy HH:mm:ss";
            // Label spacing follows the sampling Interval, counted in minutes.
            chartArea.AxisX.Interval = Interval;
            chartArea.AxisX.IntervalType = DateTimeIntervalType.Minutes;
            chartArea.AxisX.TitleFont = new Font("Helvetica", 12f);
            chartArea.AxisY.TitleFont = new Font("Helvetica", 12f);
            chartArea.AxisX.MajorGrid.LineColor = Color.LightGray;
            chartArea.AxisY.MajorGrid.LineColor = Color.LightGray;
            chartArea.AxisX.LabelAutoFitMaxFontSize = 14;
            chart1.ChartAreas.Add(chartArea);
            chart1.Legends.Add(new Legend("Legend1"));
            chart1.Legends["Legend1"].Docking = Docking.Bottom;
            chart1.Legends["Legend1"].Alignment = System.Drawing.StringAlignment.Near;
            chart1.Legends["Legend1"].Font = new Font("Helvetica", 12f);
            foreach (var s in series)
            {
                chart1.Series.Add(s);
            }
            // The chart is saved as PNG in memory and copied into a new Bitmap. An Image from
            // Image.FromStream needs its stream open for its whole life, and both the stream and
            // that image are disposed here.
            using (var stream = new MemoryStream())
            {
                chart1.SaveImage(stream, ChartImageFormat.Png);
                stream.Position = 0;
                using (var image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
        }

        private static string getTemplateContent(string templateKey)
        {
            const string nameSpace = "DRAREREX.Reporting.Pos.";
            var fullResourcePath = nameSpace + templateKey;
            // GetExecutingAssembly is this report's assembly, so the templates must be embedded in
            // it.
            var assembly = Assembly.GetExecutingAssembly();
            var resourceStream = assembly.GetManifestResourceStream(fullResourcePath);
            // The template is looked up as an embedded resource under the "DRAREREX.Reporting.Pos."
            // prefix plus the relative key, such as "Templates.chart.rst".
            return new StreamReader(resourceStream).ReadToEnd();
        }

        /// <summary>
        /// Returns, for each store of the known terminals, the open-terminal count for each
        /// Interval slot from the period start. For example, period 08:00-10:00 with Interval 30
        /// gives 4 slots at 08:00, 08:30, 09:00 and 09:30.
        /// </summary>
        private Dictionary<string, List<Sample>> getReportData(DateTime generateDate)
        {
            var startTime = Period.GetFrom(generateDate);
            // The end is capped at the current time, so a period that is still running is not
            // sampled into the future.
            var endTime = Period.GetTo(generateDate) < DateTime.Now ? Period.GetTo(generateDate) : DateTime.Now;

            var funcOpen = _storage.KnownFunctions("login");
            var funcClose = _storage.KnownFunctions("logout");
            // lastEvents holds events before startTime and seeds the open set; the two in-period
            // queries supply the events to replay.
            var lastEvents = _storage.GetPosLastEventsFiltered(startTime, funcOpen, funcClose);
            var openedPosTerminalEvents = _storage.GetPosEventsFiltered(funcOpen, startTime, endTime);
            var closedPosTerminalEvents = _storage.GetPosEventsFiltered(funcClose, startTime, endTime);

            // Events of unselected terminals are dropped. Each remaining event is tagged Open or
            // Close and sorted by time, since the replay below needs chronological order.
            var posOpenCloseEventsToHandle =
                openedPosTerminalEvents.Concat(closedPosTerminalEvents)
                                    .Where(a => PosTerminals.Contains(a.PosGUID))
                                    .Select(a => new PosOpenCloseEvent
                                    {
                                        PosGUID = a.PosGUID,
                                        State = a.FunctionNumber == funcOpen ? PosOpenClose.Open : PosOpenClose.Close,
                                        Timestamp = a.TimeStamp
                                    }).OrderBy(a => a.Timestamp).ToList();

            var span = endTime.Subtract(startTime);
            // The slot count rounds half away from zero. 105 minutes at Interval 30 gives 3.5, so
            // 4 slots; 95 minutes gives 3.17, so 3.
            var totalIntevalsCount = (int)Math.Round(span.TotalMinutes / Interval, MidpointRounding.AwayFromZero);
            var stores = _posDictionary.Select(p => p.Store).Distinct();
            var groupedResult = stores.ToDictionary(s => s.Id, s => new List<Sample>());
            // Selected terminals whose latest login/logout event before startTime is a login count as open.
            // This is the starting set before the in-period events are replayed.
            var openedTerminals = new HashSet<string>(lastEvents.Where(e => PosTerminals.Contains(e.PosGUID)).GroupBy(e => e.PosGUID).Where(gg => gg.Any() && gg.OrderByDescending(e => e.TimeStamp).First().FunctionNumber == funcOpen).Select(e => e.Key));
            int fromIndex = 0;
            foreach (var handledEvent in posOpenCloseEventsToHandle)
            {
                // The cast applies to TotalMinutes before the integer division, so the index is
                // the slot holding the event. An event 45 minutes after the start with Interval 30
                // gives 1.
                int lastIndex = (int)handledEvent.Timestamp.Subtract(startTime).TotalMinutes / Interval;
                // Slots before the event's slot are filled with the state before the event.
                // Several events in one slot make fromIndex equal lastIndex, so that slot records
                // only the state after the last of them.
                addGroupSamples(startTime, groupedResult, openedTerminals, fromIndex, lastIndex);

                if (handledEvent.State == PosOpenClose.Open)
                {
                    openedTerminals.Add(handledEvent.PosGUID);
                }
                else
                {
                    openedTerminals.Remove(handledEvent.PosGUID);
                }
                // The event's own slot is filled on the next step, so it shows the state after the
                // event.
                fromIndex = lastIndex;
            }

            // Fills the remaining slots up to the slot count with the final open set.
            addGroupSamples(startTime, groupedResult, openedTerminals, fromIndex, totalIntevalsCount);
            return groupedResult;
        }

        /// <summary>
        /// For each store, counts the open terminals that belong to it and adds one sample per slot
        /// i in [fromIndex, lastIndex), timed at from plus i times Interval minutes.
        /// </summary>
        private void addGroupSamples(DateTime from, Dictionary<string, List<Sample>> groupedResult, HashSet<string> openedTerminals, int fromIndex, int lastIndex)
        {
            foreach (var store in groupedResult.Keys)
            {
                // An open terminal missing from _posDictionary falls back to FakePosTerminal,
                // whose store is a FakeStore.
                var currentCount = openedTerminals.Where(p => (_posDictionary.FirstOrDefault(pos => pos.Id == p) ?? new FakePosTerminal()).Store.Id == store).Count();
                // With RemoveZeros, a store with no open terminals gets no samples for these
                // slots, which leaves a gap rather than zeros.
                if (currentCount == 0 && RemoveZeros)
                    continue;
                for (int i = fromIndex; i < lastIndex; i++)
                {
                    groupedResult[store].Add(new Sample { DateTime = from.AddMinutes(i * Interval), Value = currentCount });
                }
            }
        }

        /// <summary>
        /// Whether a replayed event opens or closes a terminal.
        /// </summary>
        enum PosOpenClose
        {
            Open, Close
        };

        /// <summary>
        /// One login or logout event, reduced to terminal, direction and time for the replay.
        /// </summary>
        [DebuggerDisplay("PosGUID={PosGUID} State={State} {Timestamp}")]
        class PosOpenCloseEvent
        {
            public string PosGUID
            {
                get; set;
            }
            public PosOpenClose State
            {
                get; set;
            }
            public DateTime Timestamp
            {
                get; set;
            }

        }

        /// <summary>
        /// Fallback store whose Name is the unknown-store resource text, used when a store Id has
        /// no match; equality compares Id only.
        /// </summary>
        class FakeStore : IStore, IEquatable<IStore>
        {
            public string Id
            {
                get { return string.Empty; }
            }

            public string Name
            {
                get { return Resources.UnknownStore; }
            }


            public bool Equals(IStore other)
            {
                return other.Id == Id;
            }
        }

        /// <summary>
        /// Fallback terminal for open terminal Ids not found in _posDictionary; each access to
        /// Store returns a new FakeStore.
        /// </summary>
        class FakePosTerminal : IPosTerminal
        {
            public string Id
            {
                get { return string.Empty; }
            }

            public string Name
            {
                get { return string.Empty; }
            }

            public IStore Store
            {
                get { return new FakeStore(); }
            }
        }
    }
}
