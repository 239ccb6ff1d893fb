/*
 * Holds the settings shared by queue-length reports, which are a reporting period and a selection
 * of source descriptor ids. It gives these to the report editor as additional view data and saves
 * them through custom serialization. Both constructors load the descriptor list from QLStorage and
 * select every id by default. Deserialization then keeps only the stored ids that still exist.
 * Subclasses supply rows through GetReportData. The chart helpers turn those rows into
 * PNG-rendered bitmaps with one series per detector, and GetStepSize picks a step type from the
 * period's length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.WebControls;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.QueueLength;
using DRAREREX.Intellect.QueueLength.Models;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.QueueLengthPlugin.Models
{
    /// <summary>
    /// Serialization is custom: the protected constructor and GetObjectData must read and write the
    /// same member names.
    /// </summary>
    [Serializable]
    public abstract class QueueLengthReportBase : ReportBase
    {
        /// <summary>
        /// Key for the period editor's allowed types, tied by the PropertyEditor attribute on
        /// Period to the entry added in InitializeAdditionalViewData.
        /// </summary>
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        /// <summary>
        /// Key linking the TreeView attribute on SourceDescriptors to the descriptor list built in
        /// InitializeAdditionalViewData.
        /// </summary>
        protected const string SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY = "SourceDescriptorsDictionary";

        protected const string SOURCEDESCRIPTORS_PROPERTY_NAME = "SourceDescriptors";

        /// <summary>
        /// Passed to the editor as the allowed period types, boxed as a nullable DatePeriodType.
        /// </summary>
        protected const DatePeriodType AVAILABLE_PERIOD_TYPES = (DatePeriodType)105935;

        /// <summary>
        /// Full descriptor list from storage, loaded in each constructor. When storage returns
        /// null, no default selection is made and a deserialized selection becomes null.
        /// </summary>
        private readonly IEnumerable<Source> _sourceDescriptorsDictionary;

        /// <summary>
        /// Ids of the selected descriptors, held behind SourceDescriptors so that every assignment
        /// also invalidates view data.
        /// </summary>
        private IEnumerable<string> _selectedsourceDescriptorIds;

        public QueueLengthReportBase()
        {
            // MaxCountDays is set to 31 after the period is created, and the deserialization
            // constructor sets it again after restoring Period.
            Period = new DateTimePeriod { CurrentPeriodType = (DatePeriodType)256 };
            Period.MaxCountDays = 31;

            _sourceDescriptorsDictionary = QLStorage.GetInstance().GetSourceDescriptors("OCCUPANCY_COUNTER");

            if (_sourceDescriptorsDictionary != null)
            {
                // Selects every available id by default. ToArray copies the ids, so the selection
                // no longer depends on the storage enumerable.
                SourceDescriptors = _sourceDescriptorsDictionary.Select(item => item.Id).ToArray();
            }
        }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period", ResourceType = typeof(Resources))]
        public DateTimePeriod Period { get; set; }

        [LocalizedDisplayName("SourceDescriptorList", ResourceType = typeof(Resources))]
        [TreeView(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY)]
        public IEnumerable<string> SourceDescriptors
        {
            get { return _selectedsourceDescriptorIds; }
            set
            {
                _selectedsourceDescriptorIds = value;
                // Assigning the selection invalidates the additional view data, which
                // InitializeAdditionalViewData builds from the current selection.
                InvalidateAdditionalViewData();
            }
        }

        /// <summary>
        /// Calls the base first, then adds the descriptor tree source and the allowed period types
        /// under the keys named by the attributes.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // The member name comes from an expression instead of a literal, so it stays in step
            // if the property is renamed.
            var selectDataSource = new SelectSourceDescriptorList(
                ReflectionUtility.GetMemberName(() => SourceDescriptors), _sourceDescriptorsDictionary, SourceDescriptors);

            data.Add(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY, selectDataSource);
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, (DatePeriodType?)AVAILABLE_PERIOD_TYPES);
        }

        /// <summary>
        /// Implemented by each concrete report to produce the rows that the chart helpers group by
        /// DetectorName.
        /// </summary>
        internal abstract IEnumerable<QueueLengthData> GetReportData(DateTime generateDate, StepType stepType);

        /// <summary>
        /// Defaults to DisplayName, and subclasses may override it to give a different title.
        /// </summary>
        protected virtual string GetDocumentTitle()
        {
            return DisplayName;
        }

        #region ISerializable members

        /// <summary>
        /// The descriptor list is reloaded from storage instead of being deserialized, so the
        /// restored selection is checked against the current list.
        /// </summary>
        protected QueueLengthReportBase(SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
            _sourceDescriptorsDictionary = QLStorage.GetInstance().GetSourceDescriptors("OCCUPANCY_COUNTER");

            if (_sourceDescriptorsDictionary != null)
            {
                SourceDescriptors = _sourceDescriptorsDictionary.Select(item => item.Id).ToArray();
            }

            #region DateTimePeriod

            // The stored period replaces the default one, and the 31-day cap is then applied again
            // to it.
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
            Period.MaxCountDays = 31;

            #endregion

            // The stored selection is read under the same member name that GetObjectData wrote.
            var query = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), typeof(IEnumerable<string>));
            
            // Keeps only the stored ids that still exist, and Intersect also drops duplicates. For
            // example, stored {a, b, b, c} with current ids {b, c, d} gives {b, c}. The result is
            // null when either side is null.
            SourceDescriptors = query == null || _sourceDescriptorsDictionary == null
                ? null
                : query.Intersect(_sourceDescriptorsDictionary.Select(item => item.Id)).ToArray();
        }

        /// <summary>
        /// Writes the base data, then Period and SourceDescriptors under their member names, which
        /// the protected constructor reads back.
        /// </summary>
        public override void GetObjectData(SerializationInfo si,
            StreamingContext context)
        {
            base.GetObjectData(si, context);

            #region DateTimePeriod

            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);

            #endregion

            si.AddValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), SourceDescriptors);
        }

        #endregion

        /// <summary>
        /// Draws a 960x576 step-line chart with one series per detector. Each series is padded with
        /// a zero at the period's start and end.
        /// </summary>
        protected System.Drawing.Bitmap GetImageChart(IEnumerable<QueueLengthData> data)
        {
            Log.Debug("QueueLength report get image chart");

            var chart = new Chart
               {
                   Width = new Unit(960),
                   Height = new Unit(576),
                   Font =
                    {
                        Name = "Helvetica"
                    }
               };

            chart.Titles.Add("Title1");
            chart.Titles["Title1"].Text = Resources.LoadReport;
            chart.Titles["Title1"].Docking = Docking.Top;
            chart.Titles["Title1"].Font = new System.Drawing.Font("Helvetica", 24);

            var chartArea = new ChartArea();
            chartArea.AxisY.Title = Resources.CountPeople;
            chartArea.AxisX.Title = Resources.TimeColumnText;
            chartArea.AxisX.LabelStyle.Format = "dd-MM-yyyy HH:mm:ss";
            chartArea.AxisX.LabelStyle.Angle = -60;
            chartArea.AxisX.IsLabelAutoFit = true;
            chartArea.AxisX.Interval = 1;
            chartArea.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
            chartArea.AxisX.TitleFont = new System.Drawing.Font("Helvetica", 12);
            chartArea.AxisY.TitleFont = new System.Drawing.Font("Helvetica", 12);
            chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea.AxisX.LabelAutoFitMaxFontSize = 12;
            chart.ChartAreas.Add(chartArea);

            chart.Legends.Add(new Legend("Legend1"));
            chart.Legends["Legend1"].Docking = Docking.Bottom;
            chart.Legends["Legend1"].Alignment = System.Drawing.StringAlignment.Near;
            chart.Legends["Legend1"].Font = new System.Drawing.Font("Helvetica", 11);

            // Each DetectorName group becomes one series, labelled with the group key in the
            // legend.
            var detectors = data.GroupBy(g => g.DetectorName);

            foreach (var responses in detectors)
            {
                var series = new Series
                {
                    ChartType = SeriesChartType.StepLine,
                    XValueType = ChartValueType.DateTime,
                    YValueType = ChartValueType.Int32,
                    Legend = "Legend1",
                    LegendText = responses.Key,
                    IsVisibleInLegend = true,
                    BorderWidth = 4
                };

                // The period bounds are worked out from DateTime.Now for each series.
                var start = Period.GetFrom(DateTime.Now);
                var end = Period.GetTo(DateTime.Now);

                // Adds zero points at both bounds so every step line starts and ends at zero. For
                // example, a period from 08:00 to 18:00 with a single row of 5 at 12:00 plots 0 at
                // 08:00, 5 at 12:00 and 0 at 18:00.
                series.Points.AddXY(start, 0d);
                
                foreach (var r in responses)
                {
                    // Points are added in the order the group yields them, which follows the order
                    // of the input rows.
                    series.Points.AddXY(r.DateStart, r.LengthQueue);
                }

                series.Points.AddXY(end, 0d);

                chart.Series.Add(series);
            }

            // The chart is saved to PNG in memory and the decoded bitmap is copied, so the
            // returned image does not depend on the stream disposed here.
            using (var ms = new System.IO.MemoryStream())
            {
                chart.SaveImage(ms, ChartImageFormat.Png);
                using (var image = new System.Drawing.Bitmap(ms))
                {
                    return new System.Drawing.Bitmap(image);
                }
            }
        }

        /// <summary>
        /// Draws a plain line chart, one series per detector, with no padding points and x-axis
        /// labels every 3 hours.
        /// </summary>
        protected System.Drawing.Image GetImageLineChart(IEnumerable<QueueLengthData> responses)
        {
            var chart = new Chart
            {
                Width = new System.Web.UI.WebControls.Unit(960),
                Height = new System.Web.UI.WebControls.Unit(576),
                Font = { Name = "Helvetica" }
            };

            chart.Titles.Add("Title1");
            chart.Titles["Title1"].Text = Resources.LimitOverflowReport;
            chart.Titles["Title1"].Docking = Docking.Top;
            chart.Titles["Title1"].Font = new System.Drawing.Font("Helvetica", 24);

            // Unlike GetImageChart, the x-axis uses a fixed 3-hour interval instead of
            // variable-count auto intervals.
            var chartArea = new ChartArea { AxisY = { Title = Resources.CountPeople } };
            chartArea.AxisX.Title = Resources.TimeColumnText;
            chartArea.AxisX.LabelStyle.Format = "dd-MM-yyyy HH:mm:ss";
            chartArea.AxisX.Interval = 3;
            chartArea.AxisX.IntervalType = DateTimeIntervalType.Hours;
            chartArea.AxisX.TitleFont = new System.Drawing.Font("Helvetica", 12);
            chartArea.AxisY.TitleFont = new System.Drawing.Font("Helvetica", 12);
            chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea.AxisX.LabelAutoFitMaxFontSize = 12;
            chart.ChartAreas.Add(chartArea);

            chart.Legends.Add(new Legend("Legend1"));
            chart.Legends["Legend1"].Docking = Docking.Bottom;
            chart.Legends["Legend1"].Alignment = System.Drawing.StringAlignment.Near;
            chart.Legends["Legend1"].Font = new System.Drawing.Font("Helvetica", 11);

            var detectors = responses.GroupBy(g => g.DetectorName);

            foreach (var items in detectors)
            {
                var series = new Series
                {
                    ChartType = SeriesChartType.Line,
                    XValueType = ChartValueType.DateTime,
                    YValueType = ChartValueType.Int32,
                    Legend = "Legend1",
                    LegendText = items.Key,
                    IsVisibleInLegend = true,
                    BorderWidth = 4,
                };

                foreach (var qld in items)
                {
                    series.Points.AddXY(qld.DateStart, qld.LengthQueue);
                }

                chart.Series.Add(series);
            }

            // Renders to PNG in memory and copies the image, as in GetImageChart, so the result
            // stays valid after the stream is disposed.
            using (var ms = new System.IO.MemoryStream())
            {
                chart.SaveImage(ms, ChartImageFormat.Png);
                using (var image = System.Drawing.Image.FromStream(ms))
                {
                    return new System.Drawing.Bitmap(image);
                }
            }
        }

        /// <summary>
        /// Picks a step type from the number of whole days in the period, a count that drops any
        /// part of a day. A span of 23 hours gives 0 days and step type 2, 13.5 days gives 13 and
        /// step type 3, and 14 or more days gives step type 4.
        /// </summary>
        protected StepType GetStepSize()
        {
            var dateTo = Period.GetTo(DateTime.Now);
            var dateFrom = Period.GetFrom(DateTime.Now);
            var interval = (dateTo - dateFrom).Days;
            if (interval < 1)
            {
                return (StepType)2;
            }
            if (interval < 14)
            {
                return (StepType)3;
            }
            return (StepType)4;
        }
    }
}
