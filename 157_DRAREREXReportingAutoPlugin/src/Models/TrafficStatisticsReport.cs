/*
 * Builds a traffic statistics report for one chosen detector, a set of its lanes and a date
 * period, and renders it either through an embedded report template (PDF and CSV) or straight into
 * an Excel sheet. Per-lane event counts are read from the shared traffic storage and laid out by
 * `getData` in one table: one row per event subtype, one column per selected lane and a running
 * total. `Lanes`, `SourceDescriptor` and `Period` must be set before generation, whether by the
 * editor, by deserialization or by `SetReportViewModel`. A small helper type maps vehicle size
 * groups to localized display names through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;

using DRAREREX.Intellect.Auto;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using MoreLinq;
using Newtonsoft.Json;

using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;

using ReportDocumentRenderer = DRAREREX.Reporting.Utility.ReportDocumentRenderer;

using TemplateParameters = DRAREREX.Reporting.AutoPlugin.Classes.TemplateParameters;

using Resources = DRAREREX.Reporting.AutoPlugin.Resources;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
namespace DRAREREX.Reporting.AutoPlugin.Models
{
	/// <summary>
	/// Report parameters are the three public properties below; they travel through binary
	/// serialization and through the view model's string dictionary.
	/// </summary>
	[Serializable]
	[AllowRole(Name = "AutoOperator")]
	[ReportMetadata(Name = REPORT_NAME, Guid = "B9F81B57-BE5F-47F7-AC54-6C6CDD5130F2")]
	public class TrafficStatisticsReport : ReportBase
	{
		#region Fields

        /// <summary>
        /// Used both as the metadata name and as `ReportName` in the view model.
        /// </summary>
        public const string REPORT_NAME = "Auto/TrafficStatisticsReport";

        /// <summary>
        /// These view-data keys double as keys in `BaseReportViewModel.Values`, so renaming one
        /// changes the round-trip format as well.
        /// </summary>
        protected const string LINES_POSSIBLEVALUES_VIEWDATA_KEY = "LanesPossibleValues";
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        private const string SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY = "SourceDescriptorPossibleValues";
		/// <summary>
		/// Relative key only; `getTemplateContent` prefixes the assembly's namespace to form the
		/// manifest resource name.
		/// </summary>
		private const string TEMPLATE_FILE_PATH = "Templates.TrafficStatisticsReport.rst";
		private const string TABLE_NAME = "DataTable";
        private const string SUBTYPE_COLUMN_NAME = "SubType";
        private const string EVENT_COLUMN_NAME = "Event";
        /// <summary>
        /// Lane columns are named by concatenation, e.g. lane "2" becomes "Lane2"; `prepareTable`,
        /// `addFormatedRowsForEventGroup` and `generateXLS` must build the same names.
        /// </summary>
        private const string LANE__COLUMN_PREFIX_NAME = "Lane";
        private const string LANE_TOTAL_COLUMN_NAME = "LaneTotal";

        /// <summary>
        /// Rows for this event are added in a separate pass so they always come after every other
        /// event in the table.
        /// </summary>
        private const string VEHICLE_TRAFFIC_STATISTICS_EVENT = "VehicleTransitAnalytic";

		#endregion

		#region Private memebers

        /// <summary>
        /// Singleton storage; the detector list below is cached at construction and used for lane
        /// lookup and for the detector name shown in outputs.
        /// </summary>
        private readonly TrafficStorage _trafficDetectorDataSource;
        protected IEnumerable<TsModule> _sourceDescriptorsDictionary;

		#endregion

		#region Properties

        [LocalizedDisplayName("Auto", "VehicleDetector")]
        [DropDownListView(ViewDataKey = SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, IsRequired = true)]
        public string SourceDescriptor { get; set; }

        /// <summary>
        /// Holds lane values as strings; `getData` parses each with `int.Parse`, so any non-numeric
        /// entry fails at generation time.
        /// </summary>
        [LocalizedDisplayName("Lanes")]
        [TreeView(LINES_POSSIBLEVALUES_VIEWDATA_KEY, DependOn = "SourceDescriptor", EnableSaveState = false)]
        public IEnumerable<string> Lanes { get; set; }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period")]
        public DateTimePeriod Period { get; set; }
		
		#endregion

		/// <summary>
		/// New reports default to the current day; detector and lanes stay unset until the editor
		/// fills them.
		/// </summary>
		internal TrafficStatisticsReport()
            : base()
        {
            _trafficDetectorDataSource = TrafficStorage.GetInstance();
            _sourceDescriptorsDictionary = _trafficDetectorDataSource.GetTrafficDetectors();

            Period = new DateTimePeriod() { CurrentPeriodType = DatePeriodType.CurrentDay };
		}

        /// <summary>
        /// Deserialization constructor: restores the three parameters by the same member names
        /// `GetObjectData` writes, and refetches the detector list instead of reading it from the
        /// stream.
        /// </summary>
        protected TrafficStatisticsReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
            List<DRAREREX.Reporting.Plugin.IReportFormat> formats = context.Context as List<DRAREREX.Reporting.Plugin.IReportFormat>;

            _trafficDetectorDataSource = TrafficStorage.GetInstance();

            Lanes = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Lanes), typeof(IEnumerable<string>));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
            SourceDescriptor = (string)info.GetValue(ReflectionUtility.GetMemberName(() => SourceDescriptor), typeof(string));

            _sourceDescriptorsDictionary = _trafficDetectorDataSource.GetTrafficDetectors();
		}

        /// <summary>
        /// Writes only the three user parameters; storage and the cached detector list are rebuilt
        /// on load.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => Lanes), Lanes);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName(() => SourceDescriptor), SourceDescriptor);
        }

        /// <summary>
        /// Supplies tree items for the lanes editor, called with the currently chosen detector id.
        /// Item text and id come from the lane's 1-based position, while the selected flag compares
        /// the stored `Lanes` against the lane value itself, and only when the saved detector
        /// equals `detectorId`. Example: lanes ["3","5"] give ids "1","2", and the second item is
        /// selected if `Lanes` contains "5".
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getLanesValues(string detectorId)
        {
            // An unknown or null detector id yields an empty list rather than an error.
            TsModule detector = _sourceDescriptorsDictionary.Where(q => q.Id == detectorId).FirstOrDefault();
            if (detector == null)
            {
                return new List<SelectTreeItem2>();
            }
            var result = (from s in detector.Lanes select s)
                .Select((s, i) => new SelectTreeItem2
                {
                    text = SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "LanePrefix") + " " + (i + 1).ToString(),
                    id = (i + 1).ToString(),
                    state = new Dictionary<string, bool> { { "selected", Lanes != null && SourceDescriptor == detectorId && Lanes.Any(x => x.ToString() == s) } }
                })
                .ToList();

            return result;
        }

		/// <summary>
		/// Queries storage afresh rather than using the cache, sorts by name, drops detectors with
		/// blank names and projects to Id/Name pairs for the drop-down.
		/// </summary>
		private System.Collections.IEnumerable getSourceDescriptorValues()
        {
            List<TsModule> detectors = _trafficDetectorDataSource.GetTrafficDetectors();
            return detectors.OrderBy(d => d.Name).Where(d => !string.IsNullOrWhiteSpace(d.Name)).Select(d => new { Id = d.Id, Name = d.Name }).ToList();
        }

        /// <summary>
        /// The lanes entry is a delegate, not a list, so the tree view can ask for lanes of
        /// whichever detector is picked; the drop-down preselects the current `SourceDescriptor`.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(LINES_POSSIBLEVALUES_VIEWDATA_KEY, (Func<string, IEnumerable<SelectTreeItem2>>)getLanesValues);
            data.Add(SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, new SelectList(getSourceDescriptorValues(), "Id", "Name", SourceDescriptor));
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.Any);
        }

        /// <summary>
        /// Column order is SubType, Event, one untyped column per selected lane, then an int
        /// `LaneTotal`; a null `Lanes` throws here.
        /// </summary>
        private DataTable prepareTable()
        {
            var result = new DataTable();
            result.TableName = TABLE_NAME;
            result.Columns.Add(SUBTYPE_COLUMN_NAME);
            result.Columns.Add(EVENT_COLUMN_NAME);
            foreach (var lane in Lanes)
            {
                result.Columns.Add(LANE__COLUMN_PREFIX_NAME + lane);
            }
            result.Columns.Add(LANE_TOTAL_COLUMN_NAME, typeof(int));

            return result;
        }

        /// <summary>
        /// Sorts by Event, Type and SubType, groups by Event and Type, emits an optional header row
        /// per group, then one row per subtype. Header rows carry only the type name in the Event
        /// column, so their `LaneTotal` stays DBNull. Example: a subtype with 4 on lane 1 and 3 on
        /// lane 2 gives "4", "3" and total 7.
        /// </summary>
        private DataTable addFormatedRowsForEventGroup(DataTable table, List<InternalStatistic> data)
        {
            var groupedStat = from e in data
                              orderby e.Event, e.Type, e.SubType
                              group e by new { Event = e.Event, Type = e.Type };

            foreach (var statGroup in groupedStat)
            {
                var typeName = statGroup.First().TypeName;
                if (!string.IsNullOrEmpty(typeName))
                {
                    var groupHeaderRow = table.NewRow();
                    groupHeaderRow[EVENT_COLUMN_NAME] = statGroup.First().TypeName;
                    table.Rows.Add(groupHeaderRow);
                }

                var formatedStat = from e in statGroup
                                   group e by e.SubType;

                foreach (var statForSubType in formatedStat)
                {
                    var newRow = table.NewRow();
                    foreach (var lane in Lanes)
                    {
                        // Prefilling "0" makes selected lanes with no data for this subtype show
                        // zero instead of blank.
                        newRow[LANE__COLUMN_PREFIX_NAME + lane] = "0";
                    }
                    int lineTotalValue = 0;

                    foreach (var s in statForSubType)
                    {
                        // Falls back to the event name when the statistic has no subtype.
                        newRow[SUBTYPE_COLUMN_NAME] = string.IsNullOrEmpty(s.SubType) ? s.EventName : s.SubTypeName;
                        // Assumes storage returns only requested lanes; a lane without a matching
                        // column makes the row indexer throw.
                        newRow[LANE__COLUMN_PREFIX_NAME + s.Lane] = s.Count.ToString();
                        lineTotalValue += s.Count;
                    }
                    newRow[LANE_TOTAL_COLUMN_NAME] = lineTotalValue;

                    table.Rows.Add(newRow);
                }
            }

            return table;
        }

        /// <summary>
        /// Period bounds are resolved against `generateDate`, so relative periods such as the
        /// current day shift with the generation time.
        /// </summary>
        private DataSet getData(DateTime generateDate)
        {
            List<InternalStatistic> data = _trafficDetectorDataSource.GetDetectorStatictics(Period.GetFrom(generateDate), Period.GetTo(generateDate), SourceDescriptor, Lanes.Select(s => int.Parse(s)).ToArray());

            var result = new DataSet();
            DataTable table = prepareTable();
            table = addFormatedRowsForEventGroup(table, data.Where(e => e.Event != VEHICLE_TRAFFIC_STATISTICS_EVENT).ToList());
            table = addFormatedRowsForEventGroup(table, data.Where(e => e.Event == VEHICLE_TRAFFIC_STATISTICS_EVENT).ToList());
            result.Tables.Add(table);
            return result;
        }

        /// <summary>
        /// `Json` is serialized before `Report` is assigned, so it captures only the name and the
        /// parameter values. Dates use the sortable "s" format that `SetReportViewModel` parses
        /// back.
        /// </summary>
        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var model = new BaseReportViewModel();
            model.ReportName = TrafficStatisticsReport.REPORT_NAME;
            model.Values = new Dictionary<string, object>();
            model.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            model.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            model.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            model.Values.Add(LINES_POSSIBLEVALUES_VIEWDATA_KEY, string.Join(",", Lanes));
            model.Values.Add(SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, SourceDescriptor);

            model.Json = JsonConvert.SerializeObject(model);

            model.Report = GetReportSource(generateDate);

            return model;
        }

        /// <summary>
        /// Inverse of `GetReportModel`. An empty lanes string splits into a single empty entry,
        /// which later fails `int.Parse` in `getData`.
        /// </summary>
        public override void SetReportViewModel(BaseReportViewModel model)
        {
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
            Lanes = model.Values[LINES_POSSIBLEVALUES_VIEWDATA_KEY].ToString().Split(',');
            SourceDescriptor = model.Values[SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY].ToString();
        }

        /// <summary>
        /// The three data source names and their member names are what the embedded template binds
        /// to. `NoData` is true when not even a header row was produced, and `DetectorDescription`
        /// is null for an unknown detector. If two detectors shared an id, `SingleOrDefault` would
        /// throw.
        /// </summary>
        public virtual IReportSource GetReportSource(DateTime generateDate)
        {
            var data = getData(generateDate);
            IDictionary<string, object> dataSources = new Dictionary<string, object>
			{
				{
					"MainData", 
					new
					{
						ReportTitle = DisplayName,
						DataTable = data,
                        Lanes = Lanes,
                        countVariableCells = Lanes.Count(),
                        DetectorDescription = _sourceDescriptorsDictionary.Where(s => s.Id == SourceDescriptor).Select(s => s.Name).SingleOrDefault(),
                        NoData = data.Tables[0].Rows.Count == 0,
					}
				},
				{
					"VersionData", 
					new {ProductVersion = GetProductVersion()}
				},
                {
                    "Parameters", new TemplateParameters
                    {
                        StartDate = Period.GetFrom(generateDate),
                        EndDate = Period.GetTo(generateDate),
                    }
                }
			};
            // The renderer is disposed after the source is returned. Slashes in the display name
            // become hyphens for the document name.
            using (var renderer = new ReportDocumentRenderer())
			{
				string rptFileContent = getTemplateContent(TEMPLATE_FILE_PATH);
				var reportSource = renderer.RenderDocument(rptFileContent, dataSources);
				reportSource.Document.Name = DisplayName.Replace('/', '-');
				return reportSource;
			}
		}

        /// <summary>
        /// A missing resource returns a null stream, which makes the `StreamReader` constructor
        /// throw.
        /// </summary>
        public static string getTemplateContent(string templateKey)
        {
            string resourceName = "DRAREREX.Reporting.AutoPlugin." + templateKey;
            var reflectionType = System.Reflection.Assembly.GetExecutingAssembly();
            var stream = reflectionType.GetManifestResourceStream(resourceName);

            var result = new StreamReader(stream).ReadToEnd();

            return result;
        }

		protected override IEnumerable<IReportFormat> GetAvailableFormats()
		{
			return new[] { ReportFormat.Xlsx, ReportFormat.Pdf, ReportFormat.Csv };
        }

		/// <summary>
		/// PDF and CSV go through the template and exporter; any other format, in practice XLSX, is
		/// built directly by `generateXLS` without the template.
		/// </summary>
		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{ 
            if (reportFormat.Extension == "pdf" || reportFormat.Extension == "csv")
			{
				var exporter = new ReportExporter();
				exporter.Export(GetReportSource(generateDate).Document, stream, reportFormat.Name);
			}
			else
			{
                generateXLS(stream, generateDate);
			}
		}

        /// <summary>
        /// One width per written column: two fixed, one per lane, one for the total. Example: 3
        /// lanes give [25, 30, 20, 20, 20, 20]. The count must stay in step with the columns
        /// `generateXLS` writes.
        /// </summary>
        protected List<int> getColumnWidth()
        {
            var result = new List<int> { 25, 30 };
            Lanes.ForEach(l => result.Add(20));
            result.Add(20);
            return result;
        }

        /// <summary>
        /// Writes title, period, detector and a blank row, then a header row, one row per table row
        /// and a closing grand-total row.
        /// </summary>
        protected void generateXLS(Stream stream, DateTime generateDate)
        {
            var startDate = Period.GetFrom(generateDate);
            var endDate = Period.GetTo(generateDate);
            var data = getData(generateDate);

            using (OpenXmlCreator xls = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), getColumnWidth()))
            {
                xls.OpenRow();
                xls.AddHeaderCell(DisplayName, 9, 13);
                xls.CloseRow();

                xls.OpenRow();
                xls.AddCell(string.Format(Resources.DateIntervalFromTo, startDate.ToString(DateTimeFormat.DateAndTime), endDate.ToString(DateTimeFormat.DateAndTime)), 9, 13);
                xls.CloseRow();

                xls.OpenRow();
                xls.AddCell(string.Format("{0}: {1}", Resources.Source, _sourceDescriptorsDictionary.Where(s => s.Id == SourceDescriptor).Select(s => s.Name).SingleOrDefault()), 9, 13);
                xls.CloseRow();

                xls.OpenRow();
                xls.CloseRow();

                xls.OpenRow();
                xls.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "TypeEvent"), 1, 1);
                xls.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Event"), 1, 1);
                foreach (var lane in Lanes)
                {
                    xls.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "LanePrefix") + " " + lane.ToString(), 1, 1);
                }
                xls.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Total"), 1, 1);
                xls.CloseRow();

                // Header rows have DBNull in `LaneTotal` and count as 0, so only subtype rows add
                // to the grand total.
                long totalEvents = 0;

                foreach (DataRow row in data.Tables[0].Rows)
                {
                    xls.OpenRow();
                    // Event comes first here although the table stores SubType first, so header
                    // rows show their type name in the leftmost column.
                    xls.AddCell(row[EVENT_COLUMN_NAME].ToString(), 11, 1);
                    xls.AddCell(row[SUBTYPE_COLUMN_NAME].ToString(), 11, 1);
                    foreach (var lane in Lanes)
                    {
                        xls.AddCell(row[LANE__COLUMN_PREFIX_NAME + lane.ToString()].ToString(), 11, 1);
                    }
                    xls.AddCell(row[LANE_TOTAL_COLUMN_NAME].ToString(), 10, 1);                 

                    totalEvents += row[LANE_TOTAL_COLUMN_NAME] == DBNull.Value ? 0 : (int)row[LANE_TOTAL_COLUMN_NAME];
                    
                    xls.CloseRow();
                }

                // Spans the label over both text columns and all lane columns, leaving the grand
                // total under the per-row totals. Example: 3 lanes give 5.
                int totalEventsCellColSpan = 2 + Lanes.Count();

                xls.OpenRow();
                xls.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "TotalEvents"), 10, totalEventsCellColSpan);
                xls.AddHeaderCell(totalEvents.ToString(), 10, 1);
                xls.CloseRow();
            }
        }
	}

	/// <summary>
	/// Three size flags whose property names are also `VehicleSize` member names; localized labels
	/// come from their display attributes.
	/// </summary>
	public class VehicleGroupType
	{
		[LocalizedDisplayName("VehicleGroupType_S", ResourceType = typeof(Resources))]
		public bool Small { get; set; }

		[LocalizedDisplayName("VehicleGroupType_M", ResourceType = typeof(Resources))]
		public bool Middle { get; set; }

		[LocalizedDisplayName("VehicleGroupType_L", ResourceType = typeof(Resources))]
		public bool Large { get; set; }

		/// <summary>
		/// Reads a property by name; a name that is not a property makes `GetProperty` return null
		/// and the call throw.
		/// </summary>
		public bool GetValue(string name)
		{
			return (bool)GetType().GetProperty(name).GetValue(this, null);
		}

		/// <summary>
		/// Every property type here is `bool`, which is public, so all three properties are
		/// returned.
		/// </summary>
		public static LocalizedConstParam[] GetNames()
		{
			return typeof (VehicleGroupType).GetProperties()
			                                .Where(pi => pi.PropertyType.IsPublic)
			                                .Select(pi => new LocalizedConstParam
			                                              	{
			                                              		Name = pi.Name.ToString(),
			                                              		LocalizedName = pi.getDisplayName()
			                                              	}).ToArray();
		}

		/// <summary>
		/// `Enum.Parse` is case-sensitive in this overload and throws for names that are not
		/// `VehicleSize` members.
		/// </summary>
		public static VehicleSize ToSize(string name)
		{
			return (VehicleSize)Enum.Parse(typeof (VehicleSize), name);
		}

		/// <summary>
		/// Values other than the three listed sizes yield an empty string.
		/// </summary>
		public static string GetDisplayName(VehicleSize group)
		{
			switch (group)
			{
				case VehicleSize.Small:
					return typeof(VehicleGroupType).GetProperty("Small").getDisplayName();
				case VehicleSize.Middle:
					return typeof(VehicleGroupType).GetProperty("Middle").getDisplayName();
				case VehicleSize.Large:
					return typeof(VehicleGroupType).GetProperty("Large").getDisplayName();
				default:
					return string.Empty;
			}
		}
    }
}
