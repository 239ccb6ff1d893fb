/*
 * Builds a load report for occupancy counters from an analytics storage. The constructor loads all
 * OCCUPANCY_COUNTER descriptors and selects every one of them by default. The Period, Interval,
 * SourceDescriptors and ChartView properties then shape the query. Generate sends one storage
 * request per selected counter and turns the responses into either chart series or a flat table.
 * It fills an embedded template with that data and exports the rendered document to the caller's
 * stream. Serialization saves the four properties and takes the storage back from the streaming
 * context.
 */
namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Runtime.Serialization;

	using DRAREREX.Reporting.Plugin;
	using DRAREREX.Reporting.Plugin.Attributes;
	using DRAREREX.Reporting.Plugin.Templating;
	using DRAREREX.Reporting.Utility;
	using DRAREREX.Utility;

	using DatePeriodType = DRAREREX.Intellect.DataTypes.DatePeriodType;
	using DateTimePeriod = DRAREREX.Intellect.DataTypes.DateTimePeriod;
	using DRAREREX.Intellect.Analytics.Contract;
	using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
	using DRAREREX.Intellect.Analytics.Contract.RequestResampling;
	using PerpetuumSoft.Reporting.Components;
	using PerpetuumSoft.Reporting.DOM;
	using PerpetuumSoft.Charts;

	using System.Data;


	[Serializable]
	[ReportMetadata(Name = REPORT_NAME, DisplayName = "LoadReport", ResourceType = typeof(Resources))]
	public class LoadReport : ReportBase
	{
		public const string REPORT_NAME = "CustomerBehavior/LoadReport";
		private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
		private const string SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY = "SourceDescriptorsDictionary";
		private const string SOURCEDESCRIPTORS_PROPERTY_NAME = nameof(SourceDescriptors);
		/// <summary>
		/// Period types handed to the period editor through view data under
		/// AVAILABLEPERIODTYPES_VIEWDATA_KEY.
		/// </summary>
		protected const DatePeriodType AVAILABLE_PERIOD_TYPES = (DatePeriodType)49119;
		/// <summary>
		/// Both template keys are appended to the plugin namespace by getTemplateContent to form
		/// manifest resource names.
		/// </summary>
		private const string LOAD_REPORT_RSS_TEMPLATE_FILE_PATH = "Templates.chart.rst";
		private const string LOAD_REPORT_TABLE_RSS_TEMPLATE_FILE_PATH = "Templates.table.rst";
		/// <summary>
		/// Every descriptor the storage reports for OCCUPANCY_COUNTER. It feeds the selection tree
		/// and also maps source ids back to display names for captions.
		/// </summary>
		private IEnumerable<ISourceDescriptor> _sourceDescriptorsDictionary;
		private IEnumerable<string> _selectedsourceDescriptorIds;
		private IAnalyticsStorage _storage;

		[PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
		[LocalizedDisplayName("Period", ResourceType = typeof(Resources))]
		public DateTimePeriod Period
		{
			get;
			set;
		}

		/// <summary>
		/// Resampling bucket length in minutes; the constructor sets 60, giving one averaged value
		/// per hour.
		/// </summary>
		[PropertyEditor(TemplateName = "Int32Parameter")]
		[LocalizedDisplayName("Interval", ResourceType = typeof(Resources))]
		public Int32 Interval
		{
			get;
			set;
		}

		[LocalizedDisplayName("SourceDescriptorList", ResourceType = typeof(Resources))]
		[TreeView(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY)]
		public IEnumerable<string> SourceDescriptors
		{
			get
			{
				return _selectedsourceDescriptorIds;
			}

			// A new selection invalidates the view data, because InitializeAdditionalViewData
			// captures the current selection in the tree it builds.
			set
			{
				_selectedsourceDescriptorIds = value;
				InvalidateAdditionalViewData();
			}
		}

		[LocalizedDisplayName("ChartView", ResourceType = typeof(Resources))]
		public bool ChartView { get; set; }

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);

			// The tree shows the full descriptor list with the current selection marked, under the
			// key named by the TreeView attribute.
			var selectSourceDescriptorList = new SelectSourceDescriptorList(
				nameof(SourceDescriptors),
				_sourceDescriptorsDictionary,
				SourceDescriptors);

			data.Add(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY, selectSourceDescriptorList);
			data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, AVAILABLE_PERIOD_TYPES);
		}

		/// <summary>
		/// The storage is required; the defaults are a day period, 60-minute buckets and chart
		/// output.
		/// </summary>
		internal LoadReport(IAnalyticsStorage storage)
		{
			_storage = Guard.ArgumentNotNull(storage, nameof(storage));

			Period = new DateTimePeriod { CurrentPeriodType = DatePeriodType.Day };
			Interval = 60;

			ChartView = true;

			_sourceDescriptorsDictionary = _storage.GetSourceDescriptors("OCCUPANCY_COUNTER");

			// When the storage returns null, SourceDescriptors stays null and nothing is
			// preselected.
			if (_sourceDescriptorsDictionary != null)
				SourceDescriptors = _sourceDescriptorsDictionary.Select(item => item.Id).ToArray();
		}

		protected LoadReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The caller must pass an IAnalyticsStorage as the StreamingContext's Context, because
			// descriptors are reloaded from it.
			_storage = (IAnalyticsStorage)context.Context;

			_sourceDescriptorsDictionary = _storage.GetSourceDescriptors("OCCUPANCY_COUNTER");

			Period = (DateTimePeriod)info.GetValue(
				nameof(Period), typeof(DateTimePeriod));
			Interval = (int)info.GetValue(			
				nameof(Interval), typeof(int));

			var sourceDescriptors = (IEnumerable<string>)info.GetValue(
				nameof(SourceDescriptors), typeof(IEnumerable<string>));

			// Saved ids are kept only if the storage still knows them, and Intersect also removes
			// duplicates. For example, saved {A,B} against a current list {B,C} gives {B}.
			SourceDescriptors = sourceDescriptors
				.Intersect(_sourceDescriptorsDictionary.Select(item => item.Id)).ToArray();

			ChartView = (bool)info.GetValue(
				nameof(ChartView), typeof(bool));
		}

		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(nameof(Period), Period);
			si.AddValue(nameof(Interval), Interval);
			si.AddValue(nameof(SourceDescriptors), SourceDescriptors);
			si.AddValue(nameof(ChartView), ChartView);
		}

		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{
			// ChartView picks which template and data shape are rendered, and the export format is
			// chosen by the format's Name.
			generate(stream, GetReportSource(generateDate), reportFormat.Name);
		}

		#region implementation

		/// <summary>
		/// Builds one request per selected id, each limited to that counter's OCCUPANCY protocol
		/// within the Period resolved against generateDate. Each request is downsampled by
		/// averaging into Interval-minute buckets, and all requests go to the storage in a single
		/// MakeRequests call.
		/// </summary>
		internal IEnumerable<Response> GetReportData(DateTime generateDate)
		{
			return _storage.MakeRequests(SourceDescriptors.Select(sd => new Request
			{
				Criteria = 
					new Criterion[]
					{
						new TimeRange
						{
							From = Period.GetFrom(generateDate),
							To = Period.GetTo(generateDate),
						},
						new ProtocolCriterion
						{
							Protocols = new SourceProtocol[]
							{
								new SourceProtocol
								{
									Action = "OCCUPANCY",
									SourceId = sd,
									SourceType = "OCCUPANCY_COUNTER"
								}
							}
						}
					},

				Resampling = new AverageDownsampling
				{
					Interval = TimeSpan.FromMinutes(Interval)
				}
			}).ToArray());
		}

		internal Series[] GetSeriesData(DateTime generateDate)
		{
			IEnumerable<Response> responses = GetReportData(generateDate);

			Series[] series = responses.Select(r =>
				{
					// The caption comes from matching the response's protocol SourceId against the
					// descriptor list. First throws if no descriptor with that Id is present.
					var serie = new Series
					{
						Caption =
							r.Request.Criteria.Where(c => c is ProtocolCriterion).SelectMany(
								c => ((ProtocolCriterion)c).Protocols, (c, p) => new { c, p })
							.Join(_sourceDescriptorsDictionary, c => c.p.SourceId, d => d.Id, (c, d) => d.Name).First(),
					};

					// Values are rounded to whole numbers with Math.Round's default banker's
					// rounding, so 2.5 becomes 2 and 3.5 becomes 4.
					serie.Values.AddRange(
						r.Data.Select(d => new SeriesValue
							{
								Argument = d.DateTime,
								Value = (int)Math.Round(d.Value),
							}).ToArray());

					return serie;
				}).ToArray();

			return series;
		}

		internal DataTable GetTableData(DateTime generateDate)
		{
			IEnumerable<Response> responses = GetReportData(generateDate);

			DataTable table = new DataTable();
			// Columns added by name only are string-typed, so times and rounded values are stored
			// as their string forms.
			table.Columns.Add("Detector");
			table.Columns.Add("Time");
			table.Columns.Add("LoadValue");

			responses.ToList().ForEach(r =>
			{
				// Same caption lookup as in GetSeriesData, done once per response and repeated on
				// every row of that detector.
				string detectorCaption = r.Request.Criteria.Where(c => c is ProtocolCriterion).SelectMany(
							c => ((ProtocolCriterion)c).Protocols, (c, p) => new { c, p })
						.Join(_sourceDescriptorsDictionary, c => c.p.SourceId, d => d.Id, (c, d) => d.Name).First();

				r.Data.ToList().ForEach(s =>
				{
					table.Rows.Add(
						detectorCaption,
						s.DateTime,
						Math.Round(s.Value));
				});
			});

			return table;
		}


		public static string getTemplateContent(string templateKey)
		{
			// For example, "Templates.chart.rst" resolves to
			// "DRAREREX.Reporting.CustomerBehaviorPlugin.Templates.chart.rst" in this assembly. A
			// missing resource makes the stream null, so StreamReader throws.
			string filename = "DRAREREX.Reporting.CustomerBehaviorPlugin." + templateKey;

			Assembly _assembly= Assembly.GetExecutingAssembly();
			Stream ReportTemplateStream = _assembly.GetManifestResourceStream(filename);
			string filecontent = new StreamReader(ReportTemplateStream).ReadToEnd();

			return filecontent;
		}

		internal IReportSource GetReportSource(DateTime generateDate)
		{
			return ChartView
				? GetChartReportSource(generateDate)
				: GetTableReportSource(generateDate);
		}

		internal IReportSource GetChartReportSource(DateTime generateDate)
		{
			Series[] seriesArray = GetSeriesData(generateDate);

			// MainData gives the template the resolved from/to bounds, and SeriesCount tells it
			// how many Serie entries to read.
			IDictionary<string, object> dataItems = new Dictionary<string, object>
			{
				{ "MainData", new { single = true, from = Period.GetFrom(generateDate), to = Period.GetTo(generateDate) } },
				{ "VersionData", new { ProductVersion = GetProductVersion() } },
				{ "Parameters", new { SeriesCount = seriesArray.Length } }
			};

			// Each series gets its own key, so three series become Serie0, Serie1 and Serie2.
			for (int i = 0; i < seriesArray.Length; i++)
				dataItems.Add("Serie" + i, new { series = seriesArray[i] });

			using (var renderer = new ReportDocumentRenderer())
			{
				string ReportTemplate = getTemplateContent(LOAD_REPORT_RSS_TEMPLATE_FILE_PATH);
				return renderer.RenderDocument(ReportTemplate, dataItems);
		  }
		}

		internal IReportSource GetTableReportSource(DateTime generateDate)
		{
			DataTable table = GetTableData(generateDate);

			// Unlike the chart path, MainData here is the DataTable itself.
			IDictionary<string, object> dataItems = new Dictionary<string, object>
			{
				{ "MainData", table},
				{ "VersionData", new { ProductVersion = GetProductVersion() } },
			};

			using (var renderer = new ReportDocumentRenderer())
			{
				string TableReportTemplate = getTemplateContent(LOAD_REPORT_TABLE_RSS_TEMPLATE_FILE_PATH);

				return renderer.RenderDocument(TableReportTemplate, dataItems);
			}
		}

		private static void generate(Stream stream, IReportSource reportSource, string exportFormat)
		{
			// Writes the rendered document into the caller's stream in the requested format.
			var exporter = new ReportExporter();
            exporter.Export(reportSource.Document, stream, exportFormat);
		}

		#endregion
	}
}
