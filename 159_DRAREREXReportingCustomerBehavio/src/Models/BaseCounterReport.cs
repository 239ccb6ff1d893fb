/*
 * Builds a people-counter report in chart or table form from settings the user edits: period,
 * interval, maximum value, selected sources and view mode. Subclasses supply the data through
 * GetReportData and getMaxValue. Generate calls GetReportSource, which fills a parameter
 * dictionary, renders an embedded template with ReportDocumentRenderer and exports the document to
 * the stream. The source descriptors fetched from storage under "PEOPLE_COUNTER" are shared by the
 * editor tree view, the filtering of deserialized selections and the lookup of detector captions.
 * Deserialization needs the IAnalyticsStorage passed in StreamingContext.Context.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Web.Mvc;
using System.Data;
using System.Data.SqlTypes;
using System.Reflection;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.Export.Pdf;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Charts;
using Drarerex.Analytics.DataContract;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;


namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models
{
    [Serializable]
    public abstract class BaseCounterReport : ReportBase
    {
        /// <summary>
        /// Flag set passed as view data to the Period editor, so it offers only year, month, day
        /// and hour periods.
        /// </summary>
        private const DatePeriodType AVAILABLE_PERIOD_TYPES =   DatePeriodType.Year | 
                                                                DatePeriodType.Month | 
                                                                DatePeriodType.Day | 
                                                                DatePeriodType.Hour;


        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        /// <summary>
        /// Sentinel value for MaxValue; when MaxValue equals it, the chart axis maximum comes from
        /// getMaxValue over the whole stored range.
        /// </summary>
        protected const string MaxValueByAllPeriod = "MaxValueByAllPeriod";
        private const string MAXVALUE_VIEWDATA_KEY = "MaxValues";
        private const string SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY = "SourceDescriptorsDictionary";
        private const string SOURCEDESCRIPTORS_PROPERTY_NAME = "SourceDescriptors";
        /// <summary>
        /// Template keys are appended to the plugin namespace prefix in getTemplateContent to form
        /// embedded resource names.
        /// </summary>
        private const string LOAD_REPORT_RSS_TEMPLATE_FILE_PATH = "Templates.peoplecounter-chart.rst";
        private const string LOAD_REPORT_TABLE_RSS_TEMPLATE_FILE_PATH = "Templates.peoplecounter-table.rst";

        /// <summary>
        /// Loaded from storage in both constructors; it feeds the tree view, filters restored
        /// selections and supplies detector names by Id.
        /// </summary>
        protected IEnumerable<ISourceDescriptor> _sourceDescriptorsDictionary;
        private IEnumerable<string> _selectedsourceDescriptorIds;

        protected IAnalyticsStorage _storage;


        /// <summary>
        /// Each Response needs a ProtocolCriterion whose protocol SourceId matches a descriptor Id,
        /// otherwise the First calls in the caption lookups throw.
        /// </summary>
        internal abstract IEnumerable<Response> GetReportData(DateTime generateDate);
        /// <summary>
        /// Called only when MaxValue holds the sentinel, with the widest range that SqlDateTime
        /// supports.
        /// </summary>
        protected abstract double getMaxValue(DateTime from, DateTime to);

        
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period", ResourceType = typeof(Resources))]
        public DateTimePeriod Period { get; set; }

        [PropertyEditor(TemplateName = "StringParameter")]
        [LocalizedDisplayName("Interval", ResourceType = typeof(Resources))]
        public int Interval { get; set; }

        [LocalizedDisplayName("MaxValue", ResourceType = typeof(Resources))]
        [DropDownListView(ViewDataKey = MAXVALUE_VIEWDATA_KEY, IsRequired = true, IsEditable = true)]
        public string MaxValue { get; set; }

        [TreeView(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY)]
        [LocalizedDisplayName("SourceDescriptorList", ResourceType = typeof(Resources))]
        public IEnumerable<string> SourceDescriptors
        {
            get { return _selectedsourceDescriptorIds; }
            set
            {
                _selectedsourceDescriptorIds = value;
                // Forces the additional view data to be rebuilt so the tree view reflects the new
                // selection.
                InvalidateAdditionalViewData();
            }
        }

        [LocalizedDisplayName("ChartView", ResourceType = typeof(Resources))]
        public bool ChartView { get; set; }

        protected virtual string GetDocumentTitle()
        {
            return DisplayName;
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            var sources = new SelectSourceDescriptorList(ReflectionUtility.GetMemberName(() => SourceDescriptors), _sourceDescriptorsDictionary, SourceDescriptors);
            
            // The list offers one entry; its Id is the sentinel MaxValueByAllPeriod, which is
            // also preselected, and the property stays editable so a number may be typed instead.
            data.Add(MAXVALUE_VIEWDATA_KEY, new SelectList(new[] {new {Id = MaxValueByAllPeriod, Name = Resources.MaxValueByAllPeriod}}, "Id", "Name", MaxValueByAllPeriod));
            data.Add(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY, sources);
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, AVAILABLE_PERIOD_TYPES);
        }

        /// <summary>
        /// New reports default to PDF, a daily period, an interval of 60 and chart view, with every
        /// known source selected.
        /// </summary>
        internal BaseCounterReport(IAnalyticsStorage storage)
        {
            _storage = Guard.ArgumentNotNull(storage, "storage");
            Format = ReportFormat.Pdf;
            Period = new DateTimePeriod { CurrentPeriodType = DatePeriodType.Day };
            Interval = 60;
            ChartView = true;
            _sourceDescriptorsDictionary = _storage.GetSourceDescriptors("PEOPLE_COUNTER");

            // If storage returns null, SourceDescriptors stays null and no source is selected.
            if (_sourceDescriptorsDictionary != null)
                SourceDescriptors = _sourceDescriptorsDictionary.Select(item => item.Id).ToArray();
        }

        /// <summary>
        /// context.Context must hold the IAnalyticsStorage; otherwise the cast throws, and a null
        /// context makes the next line throw.
        /// </summary>
        protected BaseCounterReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IAnalyticsStorage)context.Context;
            _sourceDescriptorsDictionary = _storage.GetSourceDescriptors("PEOPLE_COUNTER");

            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
            Interval = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Interval), typeof(int));
            // MaxValue may be absent from the stream; the resulting SerializationException is
            // swallowed and MaxValue stays null, which the chart path treats as automatic scaling.
            try { MaxValue = info.GetString(ReflectionUtility.GetMemberName(() => MaxValue)); }
            catch (SerializationException) { }
            var sourceDescriptors = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), typeof(IEnumerable<string>));
            // Drops saved ids that storage no longer knows: saved {A, B, C} with storage {A, C}
            // restores {A, C}.
            SourceDescriptors = (sourceDescriptors.Intersect(_sourceDescriptorsDictionary.Select(item => item.Id)).ToArray());
            ChartView = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ChartView), typeof(bool));
        }

        /// <summary>
        /// Entry names must match those the serialization constructor reads, since both derive them
        /// from the same property expressions.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName(() => Interval), Interval);
            si.AddValue(ReflectionUtility.GetMemberName(() => MaxValue), MaxValue);
            si.AddValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), SourceDescriptors);
            si.AddValue(ReflectionUtility.GetMemberName(() => ChartView), ChartView);
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            generate(stream, GetReportSource(generateDate), reportFormat.Name);
        }

        private Series[] getSeriesData(DateTime generateDate)
        {
            IEnumerable<Response> data = GetReportData(generateDate);

            // Produces one series per response, captioned with the matching descriptor name.
            // Values are rounded to int with Math.Round's default to-even rule, so 2.5 becomes 2
            // and 3.5 becomes 4.
            var result = data.Select(r =>
                          {
                              // Flattens every protocol of every ProtocolCriterion and joins it to
                              // the descriptors on SourceId; only the first matching name is used.
                              var detectorCaption =
                                    from c in r.Request.Criteria.Where(c => c is ProtocolCriterion).SelectMany(c => (c as ProtocolCriterion).Protocols, (c, p) => new { c, p })
                                    join d in _sourceDescriptorsDictionary on c.p.SourceId equals d.Id
                                    select d.Name;

                              var series = new Series()
                              {
                                  Caption = detectorCaption.First()
                              };
                              series.Values.AddRange(
                                          r.Data.Select(d => new SeriesValue()
                                          {
                                              Argument = d.DateTime,
                                              Value = (int)Math.Round(d.Value)
                                          })
                                              .ToArray());
                              return series;
                          })
                          .ToArray();

            return result;
        }

        internal DataTable GetTableData(DateTime generateDate)
        {
            IEnumerable<Response> data = GetReportData(generateDate);

            // Columns are added by name only, so they are string typed and each row value is
            // stored as text.
            var table = new DataTable();
            table.Columns.Add("Detector");
            table.Columns.Add("Time");
            table.Columns.Add("PeopleCountValue");

            data.ToList().ForEach(r =>
            {
                var detectorCaption =
                                (from c in r.Request.Criteria.Where(c => c is ProtocolCriterion).SelectMany(c => (c as ProtocolCriterion).Protocols, (c, p) => new { c, p })
                                join d in _sourceDescriptorsDictionary on c.p.SourceId equals d.Id
                                select d.Name).First();

                // Adds one row per data point, repeating the detector name; here the value is
                // rounded but stays a double.
                r.Data.ToList().ForEach(s => table.Rows.Add(detectorCaption, s.DateTime, Math.Round(s.Value)));
            });

            return table;
        }

        public static string getTemplateContent(string templateKey)
        {
            // Resource names are this prefix plus the template key, so a template key must match
            // the embedded resource path under the plugin namespace.
            const string PEOPLECOUNTERPLUGIN_PREFIX = "DRAREREX.Reporting.CustomerBehaviorPlugin.";

            // Resource names are the plugin namespace prefix plus the template key, e.g.
            // "DRAREREX.Reporting.CustomerBehaviorPlugin.Templates.peoplecounter-chart.rst".
            string resourcePath = PEOPLECOUNTERPLUGIN_PREFIX + templateKey;
            Assembly thisAssembly = Assembly.GetExecutingAssembly();

            // GetManifestResourceStream returns null for an unknown name, and the StreamReader
            // constructor then throws ArgumentNullException.
            Stream resourceStream = thisAssembly.GetManifestResourceStream(resourcePath);
            string fileContents = new StreamReader(resourceStream).ReadToEnd();
            return fileContents;
        }

        
        internal IReportSource GetReportSource(DateTime generateDate)
        {
            // ChartView picks the template and the parameter shape: false builds the table source
            // and true builds the chart source.
            if(!ChartView)
            {
                return GetTableReportSource(generateDate);
            }
            else
            {
                return GetChartReportSource(generateDate);
            }

        }

        internal IReportSource GetChartReportSource(DateTime generateDate)
        {
            var series = getSeriesData(generateDate);
            SmartValue maxValue;

            // Three outcomes: the sentinel gives the stored maximum; a number above 1 such as
            // "250" gives a fixed 250; null, "1" or "abc" gives SmartValue.Auto.
            if (MaxValueByAllPeriod == MaxValue)
            {
                var maxDateTime = getMaxValue(SqlDateTime.MinValue.Value, SqlDateTime.MaxValue.Value);
                maxValue = new SmartValue((double)maxDateTime);
            }
            else
            {
                var time = 0d;
                maxValue = (double.TryParse(MaxValue, out time) && time > 1)
                               ? new SmartValue(time)
                               : SmartValue.Auto;
            }

            // Keys and anonymous member names are what the chart template binds to; SeriesCount
            // tells it how many SerieN entries follow, and the Y axis always starts at 0.
            var parameters = new Dictionary<string, object>  
                { 
                    { "MainData", new {ChartView = true, From = Period.GetFrom(generateDate), To = Period.GetTo(generateDate)} }, 
                    { "VersionData", new { Version = GetProductVersion()} },
                    { "Parameters", new { SeriesCount = series.Length, MinY = new SmartValue(0), MaxY = maxValue, DocumentTitle = GetDocumentTitle()} }
                };

            // Adds series under keys Serie0, Serie1 and onward, in the order the responses were
            // returned.
            for (int i = 0; i < series.Length; i++)
            {
                parameters.Add("Serie" + i.ToString(), new { Serie = series[i] });
            }


            // The renderer is disposed after RenderDocument returns, so the returned source must
            // not depend on it.
            using (var renderer = new ReportDocumentRenderer())
            {
                var reportTemplateContent = getTemplateContent(LOAD_REPORT_RSS_TEMPLATE_FILE_PATH).ToString();

                return renderer.RenderDocument(reportTemplateContent, parameters);
            }

        }


        internal IReportSource GetTableReportSource(DateTime generateDate)
        {
            var dataTable = GetTableData(generateDate);

            // The table path passes the DataTable itself as MainData and sends no series count or
            // axis bounds.
            var parameters = new Dictionary<string, object>  
                { 
                    { "MainData", dataTable }, 
                    { "VersionData", new { Version = GetProductVersion()} },
                    { "Parameters", new { DocumentTitle = GetDocumentTitle() } }
                };

            using (var renderer = new ReportDocumentRenderer())
            {
                var reportTemplateContent = getTemplateContent(LOAD_REPORT_TABLE_RSS_TEMPLATE_FILE_PATH).ToString();

                return renderer.RenderDocument(reportTemplateContent, parameters);
            }
        }

        /// <summary>
        /// reportName is the requested format's name from Generate, which ReportExporter uses when
        /// it writes the rendered document to the stream.
        /// </summary>
        private static void generate(Stream stream, IReportSource reportSource, string reportName)
        {
            var exporter = new ReportExporter();
            exporter.Export(reportSource.Document, stream, reportName);
        }
    }
}
