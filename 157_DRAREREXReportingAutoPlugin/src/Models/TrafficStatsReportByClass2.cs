/*
 * Builds a traffic statistics report for one detector and a chosen set of its lanes over a period,
 * with rows broken down by vehicle class. Both constructors take the shared TrafficStorage
 * instance and load the detector and lane lists from it, and the three user parameters travel
 * through custom serialization. InitializeAdditionalViewData feeds the parameter editors: a
 * detector dropdown, a lane tree that depends on the chosen detector, and the allowed period
 * types. Generate sends pdf and csv through GetReportSource, which renders an embedded template
 * with class-filtered rows and per-class pie charts; any other format is written cell by cell in
 * generateXLS. Both paths fetch their rows through getReportData.
 */
using DRAREREX.Intellect.Auto;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Reporting.AutoPlugin.Classes;
using DRAREREX.Reporting.AutoPlugin.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using MoreLinq;
using PerpetuumSoft.Reporting.Components;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using InternalStatistic = DRAREREX.Intellect.Auto.Models.InternalStatisticDT;
using System.Web.UI.DataVisualization.Charting;
namespace DRAREREX.Reporting.AutoPlugin.Models
{
	/// <summary>
	/// Only Lanes, Period and SourceDescriptor are written by GetObjectData and read back by the
	/// protected constructor; the detector and lane lists are not serialized but reloaded from
	/// storage each time an instance is built.
	/// </summary>
	[AllowRole(Name = "AutoOperator")]
	[ReportMetadata(Name = REPORT_NAME, Guid = "B4F81B56-BE5F-47F7-AC54-6C6CDD5130F2")]
	[Serializable]
	public class TrafficStatsReportByClass2 : ReportBase
	{
		public const string REPORT_NAME = "Auto/TrafficStatsReportByClass";

		private const string VEHICLETYPES_VIEWDATA_KEY = "VehicleTypesValues";

		private const string SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY = "SourceDescriptorPossibleValues";

		protected const string LINES_POSSIBLEVALUES_VIEWDATA_KEY = "LanesPossibleValues";

		protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

		private const string TEMPLATE_FILE_PATH = "Templates.TrafficStatsReport2.rst";

		/// <summary>
		/// Storage instance that supplies detectors, lanes and statistics; set in both constructors
		/// before any list is read from it.
		/// </summary>
		private TrafficStorage _trafficDetectorDataSource;

		/// <summary>
		/// Holds a detector Id, because the dropdown uses Id as the value and Name as the text;
		/// GetReportSource calls Contains on it, so it must be set before a pdf or csv is produced.
		/// </summary>
		[DropDownListView(ViewDataKey = SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, IsRequired = true)]
		[LocalizedDisplayName("Auto", "VehicleDetector")]
		public string SourceDescriptor { get; set; }

		/// <summary>
		/// Holds lane Id strings of the selected detector; getReportData parses each one with
		/// int.Parse.
		/// </summary>
		[LocalizedDisplayName("Lanes")]
		[TreeView(LINES_POSSIBLEVALUES_VIEWDATA_KEY, DependOn = "SourceDescriptor", EnableSaveState = false)]
		public IEnumerable<string> Lanes { get; set; }

		[PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
		[LocalizedDisplayName("Period")]
		public DateTimePeriod Period { get; set; }

		/// <summary>
		/// Detector list used to turn SourceDescriptor back into a display name in both output
		/// paths.
		/// </summary>
		protected IEnumerable<TsModule> _sourceDescriptorsDictionary;

		/// <summary>
		/// Lane list of all detectors, filtered per detector by getLanesValues.
		/// </summary>
		protected IEnumerable<Source> _lanesDictionary;

		/// <summary>
		/// A new report defaults to a day period; the lane and detector selections start as null.
		/// </summary>
		internal TrafficStatsReportByClass2()
		{
			_trafficDetectorDataSource = TrafficStorage.GetInstance();
			_sourceDescriptorsDictionary = _trafficDetectorDataSource.GetTrafficDetectors();
			_lanesDictionary = _trafficDetectorDataSource.GetLanes();
			Period = new DateTimePeriod
			{
				CurrentPeriodType = DatePeriodType.Day
			};
		}

		protected TrafficStatsReportByClass2(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The discarded cast still throws InvalidCastException when the streaming context
			// holds an object other than a List<object>; a null context passes.
			_ = (List<object>)context.Context;
			_trafficDetectorDataSource = TrafficStorage.GetInstance();
			// Keys come from ReflectionUtility.GetMemberName, the same helper GetObjectData uses,
			// so renaming a property keeps writer and reader in step.
			Lanes = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Lanes), typeof(IEnumerable<string>));
			Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
			SourceDescriptor = (string)info.GetValue(ReflectionUtility.GetMemberName(() => SourceDescriptor), typeof(string));
			_sourceDescriptorsDictionary = _trafficDetectorDataSource.GetTrafficDetectors();
			_lanesDictionary = _trafficDetectorDataSource.GetLanes();
		}

		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(ReflectionUtility.GetMemberName(() => Lanes), Lanes);
			si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
			si.AddValue(ReflectionUtility.GetMemberName(() => SourceDescriptor), SourceDescriptor);
		}

		/// <summary>
		/// Lane tree items for one detector, numbered by position within that detector's lanes
		/// rather than by Id: lanes with Ids "7" and "9" get the prefix followed by 1 and 2. An
		/// item is marked selected only when the detector is the current SourceDescriptor and its
		/// Id is in Lanes, so another detector shows nothing selected.
		/// </summary>
		protected IEnumerable<SelectTreeItem2> getLanesValues(string detector)
		{
			return _lanesDictionary
				.Where((Source q) => q.DetectorId == detector)
				.Select((Source s, int i) => new SelectTreeItem2
				{
					text = SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "LanePrefix") + (i + 1),
					id = s.Id,
					state = new Dictionary<string, bool>
					{
						{
							"selected",
							Lanes != null && SourceDescriptor == detector && Lanes.Any((string x) => x.ToString() == s.Id)
						}
					}
				}).ToList();
		}

		/// <summary>
		/// Reads detectors from storage again, drops those with blank names and sorts the rest by
		/// name; the anonymous Id and Name fields match the field names given to SelectList.
		/// </summary>
		private IEnumerable getSourceDescriptorValues()
		{
			List<TsModule> detectors = _trafficDetectorDataSource.GetTrafficDetectors();
			return (from d in detectors.OrderBy((TsModule d) => d.Name)
			where !string.IsNullOrWhiteSpace(d.Name)
			select d into d
			select new { d.Id, d.Name }).ToList();
		}

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);
			// The lane entry is a delegate rather than a list, so the tree can ask for lanes of
			// whichever detector is chosen.
			data.Add(LINES_POSSIBLEVALUES_VIEWDATA_KEY, new Func<string, IEnumerable<SelectTreeItem2>>(getLanesValues));
			data.Add(SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, new SelectList(getSourceDescriptorValues(), "Id", "Name", SourceDescriptor));
			// The period editor offers day, month and year, combined as flags.
			data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.Day | DatePeriodType.Month | DatePeriodType.Year);
		}

		protected List<InternalStatistic> getReportData(DateTime generateDate)
		{
			// Every selected lane id must parse as an int, or int.Parse throws before any data is
			// fetched. The period bounds are resolved against generateDate, so a relative period
			// such as "current day" moves with the generation time. No lane chosen (null) is an
			// empty selection, which gives no rows.
			List<InternalStatistic> statistics = _trafficDetectorDataSource.GetDetectorStaticticDT(Period.GetFrom(generateDate), Period.GetTo(generateDate), SourceDescriptor, (Lanes ?? Enumerable.Empty<string>()).Select((string s) => int.Parse(s)).ToArray());
			foreach (InternalStatistic item in statistics)
			{
				// Report rows name a lane by its LaneId, so a lane with Id 9 reads as the prefix,
				// a space and 9, unlike the positional numbering in the lane tree.
				item.LaneName = string.Format("{0} {1}", Resources.LanePrefix, item.LaneId);
				item.GroupName = VehicleGroupType.GetDisplayName(item.GroupType);
				item.ClassName = VehicleType.GetDisplayName(item.Class);
			}
			// OrderBy is stable, so rows with the same class name keep the order storage returned
			// them in.
			return statistics.OrderBy((InternalStatistic o) => o.ClassName).ToList();
		}

		/// <summary>
		/// Draws a 620 by 440 pie for one vehicle class, with the title showing the class name and
		/// the sum of the four violation counts: jams 1, overspeed 3, opposite traffic 0 and stops
		/// 2 give a total of 6. Slices are added in the order overspeed, opposite traffic, stops,
		/// jams.
		/// </summary>
		private System.Drawing.Image GetImageChart(VehicleClass auto, Statistic statistic)
		{
			string countViolationsText = SharpShooterMultiLanguage.GetInstance(null).GetString("Auto", "CountViolations");
			int violationsTotal = statistic.JamCount + statistic.OverspeedCount + statistic.OppositeTrafficCount + statistic.StopsCount;
			System.Web.UI.DataVisualization.Charting.Chart chart = new System.Web.UI.DataVisualization.Charting.Chart();
			chart.Width = 620;
			chart.Height = 440;
			chart.Titles.Add("Title1");
			chart.Titles["Title1"].Text = $"{VehicleType.GetDisplayName(auto)}\n{countViolationsText}:{violationsTotal}";
			chart.Titles["Title1"].Docking = Docking.Top;
			chart.Titles["Title1"].Font = new Font("Times New Roman", 14f);
			ChartArea chartArea = new ChartArea();
			chartArea.AxisY.Title = SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Count");
			chartArea.BackColor = Color.White;
			chartArea.BackSecondaryColor = Color.LightSteelBlue;
			chartArea.BackGradientStyle = GradientStyle.DiagonalRight;
			chartArea.AxisY.TitleFont = new Font("Times New Roman", 12f);
			chartArea.AxisX.TitleFont = new Font("Times New Roman", 12f);
			chartArea.AxisX.LabelAutoFitMaxFontSize = 12;
			chartArea.AxisX.MajorGrid.LineColor = Color.LightSlateGray;
			chartArea.AxisY.MajorGrid.LineColor = Color.LightSlateGray;
			chart.ChartAreas.Add(chartArea);
			chart.Legends.Add(new Legend("Legend1"));
			chart.Legends["Legend1"].Docking = Docking.Bottom;
			chart.Legends["Legend1"].Alignment = StringAlignment.Center;
			chart.Legends["Legend1"].BackGradientStyle = GradientStyle.Center;
			chart.Legends["Legend1"].Font = new Font("Times New Roman", 12f);
			chart.Legends["Legend1"].BorderColor = Color.Gold;
			chart.Legends["Legend1"].BorderDashStyle = ChartDashStyle.Dot;
			chart.Legends["Legend1"].BackColor = Color.LightYellow;
			chart.Legends["Legend1"].BackSecondaryColor = Color.White;
			chart.Legends["Legend1"].BorderWidth = 2;
			chart.Legends["Legend1"].MaximumAutoSize = 40f;
			string displayName = VehicleType.GetDisplayName(auto);
			chart.Series.Add(displayName);
			chart.Series[displayName].ChartType = SeriesChartType.Pie;
			chart.Series[displayName].IsValueShownAsLabel = true;
			chart.Series[displayName].Points.AddXY(SharpShooterMultiLanguage.GetInstance(null).GetString("Auto", "OverspeedCount"), statistic.OverspeedCount);
			chart.Series[displayName].Points.AddXY(SharpShooterMultiLanguage.GetInstance(null).GetString("Auto", "OppositeTrafficCount"), statistic.OppositeTrafficCount);
			chart.Series[displayName].Points.AddXY(SharpShooterMultiLanguage.GetInstance(null).GetString("Auto", "StopsCount"), statistic.StopsCount);
			chart.Series[displayName].Points.AddXY(SharpShooterMultiLanguage.GetInstance(null).GetString("Auto", "JamCount"), statistic.JamCount);
			// Each slice shows its count as the label and its category as the legend text; a slice
			// whose value is not above zero is marked empty, so in the example the opposite
			// traffic slice is not drawn.
			foreach (DataPoint point in chart.Series[displayName].Points)
			{
				point.Label = "#VALY";
				point.LegendText = "#VALX";
				point.IsEmpty = !point.YValues.Any((double s) => s > 0.0);
			}
			// The image reads from this stream for as long as it lives, so the stream is not
			// disposed here.
			MemoryStream stream = new MemoryStream();
			chart.SaveImage(stream, ChartImageFormat.Png);
			stream.Position = 0;
			return System.Drawing.Image.FromStream(stream);
		}

		/// <summary>
		/// Builds the data for the pdf and csv template: class-filtered rows, one pie image per
		/// class that has violations, and the period bounds, all under the keys MainData,
		/// VersionData and Parameters.
		/// </summary>
		public virtual IReportSource GetReportSource(DateTime generateDate)
		{
			ReportDescriptor reportDescriptor = new ReportDescriptor(GetType());
			// Rows whose class is not a defined VehicleClass member are dropped here and so appear
			// neither in the table nor in the charts; generateXLS does not apply this filter.
			List<InternalStatistic> rows = (from q in getReportData(generateDate)
			where Enum.IsDefined(typeof(VehicleClass), q.Class)
			select q).ToList();
			List<System.Drawing.Image> images = new List<System.Drawing.Image>();
			List<IGrouping<VehicleClass, InternalStatistic>> classGroups = (from k in rows
			group k by k.Class).ToList();
			foreach (IGrouping<VehicleClass, InternalStatistic> group in classGroups)
			{
				// Per-class totals are summed across all lanes and rows of that class, so one pie
				// covers the whole selection.
				InternalStatistic internalStatistic = new InternalStatistic();
				internalStatistic.Class = group.Key;
				internalStatistic.OppositeTrafficCount = group.Sum((InternalStatistic s) => s.OppositeTrafficCount);
				internalStatistic.OverspeedCount = group.Sum((InternalStatistic s) => s.OverspeedCount);
				internalStatistic.StopsCount = group.Sum((InternalStatistic s) => s.StopsCount);
				internalStatistic.JamCount = group.Sum((InternalStatistic s) => s.JamCount);
				// A pie is rendered only for classes with at least one counted violation, so images
				// may be empty even when the table has rows.
				if (internalStatistic.OppositeTrafficCount > 0 || internalStatistic.OverspeedCount > 0 || internalStatistic.StopsCount > 0 || internalStatistic.JamCount > 0)
				{
					images.Add(GetImageChart(group.Key, internalStatistic));
				}
			}
			IDictionary<string, object> data = new Dictionary<string, object>
			{
				{
					"MainData",
					new { DisplayName = reportDescriptor.DisplayName, ContainsDtCaptures = SourceDescriptor.Contains("DTS"), AreFloors = true, Data = rows, DetectorName = _sourceDescriptorsDictionary.Where((TsModule s) => s.Id == SourceDescriptor).Select((TsModule s) => s.Name).SingleOrDefault(), Images = images, IsEmpty = rows.Count == 0 }
				},
				{
					"VersionData",
					new { Version = GetProductVersion() }
				},
				{
					"Parameters",
					new TemplateParameters
					{
						StartDate = Period.GetFrom(generateDate),
						EndDate = Period.GetTo(generateDate)
					}
				}
			};
			using (ReportDocumentRenderer reportDocumentRenderer = new ReportDocumentRenderer())
			{
				string templateContent = getTemplateContent(TEMPLATE_FILE_PATH);
				IReportSource reportSource = reportDocumentRenderer.RenderDocument(templateContent, data);
				// Any '/' in the display name becomes '-', so a name such as A/B is stored as A-B.
				reportSource.Document.Name = base.DisplayName.Replace('/', '-');
				return reportSource;
			}
		}

		/// <summary>
		/// Reads an embedded template from this assembly. The key is appended to the assembly's
		/// namespace prefix, giving DRAREREX.Reporting.AutoPlugin.Templates.TrafficStatsReport2.rst
		/// for this report; a missing resource yields a null stream, and the StreamReader
		/// constructor then throws ArgumentNullException.
		/// </summary>
		public static string getTemplateContent(string templateKey)
		{
			string name = "DRAREREX.Reporting.AutoPlugin." + templateKey;
			System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(name);
			return new StreamReader(manifestResourceStream).ReadToEnd();
		}

		protected override IEnumerable<IReportFormat> GetAvailableFormats()
		{
			return new ReportFormat[3]
			{
				ReportFormat.Xlsx,
				ReportFormat.Pdf,
				ReportFormat.Csv
			};
		}

		/// <summary>
		/// The choice is made by extension: pdf and csv go through the rendered template, and every
		/// other format, xlsx included, is written directly by generateXLS.
		/// </summary>
		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{
			if (reportFormat.Extension == "pdf" || reportFormat.Extension == "csv")
			{
				ReportExporter reportExporter = new ReportExporter();
				reportExporter.Export(GetReportSource(generateDate).Document, stream, reportFormat.Name);
			}
			else
			{
				generateXLS(stream, generateDate);
			}
		}

		/// <summary>
		/// Nine widths, one for each column of the header row in generateXLS; the second is wider
		/// than the rest.
		/// </summary>
		protected List<int> getColumnWidth()
		{
			return new List<int>
			{
				30,
				40,
				30,
				30,
				30,
				30,
				30,
				30,
				30
			};
		}

		/// <summary>
		/// Writes the spreadsheet as a title row, a period row, a detector row, an empty spacer row
		/// and a nine-column header. After that, each lane gets one summary row followed by one row
		/// per vehicle class in that lane.
		/// </summary>
		protected void generateXLS(Stream stream, DateTime generateDate)
		{
			DateTime periodStart = Period.GetFrom(generateDate);
			DateTime periodEnd = Period.GetTo(generateDate);
			// Rows here keep classes that GetReportSource filters out and stay sorted by class
			// name. Lane groups therefore appear in the order each lane first occurs in that
			// sorted list.
			List<InternalStatistic> reportData = getReportData(generateDate);
			using (OpenXmlCreator openXmlCreator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), getColumnWidth()))
			{
				openXmlCreator.OpenRow();
				openXmlCreator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", "Auto/TrafficStatsReportByClass"), 9, 12);
				openXmlCreator.CloseRow();
				openXmlCreator.OpenRow();
				openXmlCreator.AddCell(string.Format(Resources.DateIntervalFromTo, periodStart.ToString(DateTimeFormat.DateAndTime), periodEnd.ToString(DateTimeFormat.DateAndTime)), 9, 13);
				openXmlCreator.CloseRow();
				openXmlCreator.OpenRow();
				openXmlCreator.AddCell(string.Format("{0}: {1}", Resources.Source, _sourceDescriptorsDictionary.Where((TsModule s) => s.Id == SourceDescriptor).Select((TsModule s) => s.Name).SingleOrDefault()), 9, 13);
				openXmlCreator.CloseRow();
				openXmlCreator.OpenRow();
				openXmlCreator.CloseRow();
				openXmlCreator.OpenRow();
				openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_Name, 1, 1);
				openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_Count, 1, 1);
				openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_AverageSpeed, 1, 1);
				openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_ViolationCount, 1, 1);
				openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_OverspeedViolationCount, 1, 1);
				openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_WrongSideViolationCount, 1, 1);
				openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_StoppedCount, 1, 1);
				openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_AverageOccupancy, 1, 1);
				openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_TrafficJam, 1, 1);
				openXmlCreator.CloseRow();
				List<IGrouping<int, InternalStatistic>> laneGroups = (from g in reportData
				group g by g.LaneId).ToList();
				foreach (IGrouping<int, InternalStatistic> group in laneGroups)
				{
					openXmlCreator.OpenRow();
					openXmlCreator.AddCell(group.First().LaneName, 10, 1);
					openXmlCreator.AddCell(group.Sum((InternalStatistic s) => s.Count), 10, 1);
					// Average speed counts only rows with a nonzero speed: speeds 0, 40 and 60
					// give 50. The Any check yields 0 when no row has a positive speed, which
					// keeps Average from throwing on an empty sequence.
					openXmlCreator.AddCell((double)(group.Any((InternalStatistic v) => v.AverageSpeed > 0L) ? group.Where((InternalStatistic c) => c.AverageSpeed != 0L).Average((InternalStatistic s) => s.AverageSpeed) : 0L), 10, 1);
					// The violation count is overspeed plus opposite traffic, in the lane row and
					// in the class rows below.
					openXmlCreator.AddCell(group.Sum((InternalStatistic c) => c.OverspeedCount) + group.Sum((InternalStatistic c) => c.OppositeTrafficCount), 10, 1);
					openXmlCreator.AddCell(group.Sum((InternalStatistic c) => c.OverspeedCount), 10, 1);
					openXmlCreator.AddCell(group.Sum((InternalStatistic c) => c.OppositeTrafficCount), 10, 1);
					openXmlCreator.AddCell(group.Sum((InternalStatistic c) => c.StopsCount), 10, 1);
					// Occupancy is averaged the same way, leaving out zero values and falling back
					// to 0.
					openXmlCreator.AddCell(group.Any((InternalStatistic v) => v.AverageOccupancy > 0) ? group.Where((InternalStatistic c) => c.AverageOccupancy != 0).Average((InternalStatistic s) => s.AverageOccupancy) : 0, 10, 1);
					openXmlCreator.AddCell(group.Sum((InternalStatistic c) => c.JamCount), 10, 1);
					openXmlCreator.CloseRow();
					// DistinctBy keeps only the first row of each class in the lane. If storage
					// returns two rows for one lane and class with counts 3 and 4, the lane row
					// above shows 7 and the class row shows 3.
					IEnumerable<InternalStatistic> classRows = (from g in @group
					select g).DistinctBy((InternalStatistic d) => d.Class);
					foreach (InternalStatistic item in classRows)
					{
						openXmlCreator.OpenRow();
						openXmlCreator.AddCell(item.ClassName, 11, 1);
						openXmlCreator.AddCell(item.Count, 11, 1);
						openXmlCreator.AddCell((double)item.AverageSpeed, 11, 1);
						// As in the lane row, the class violation count is overspeed plus opposite
						// traffic only; stops and jams get their own columns.
						openXmlCreator.AddCell(item.OverspeedCount + item.OppositeTrafficCount, 11, 1);
						openXmlCreator.AddCell(item.OverspeedCount, 11, 1);
						openXmlCreator.AddCell(item.OppositeTrafficCount, 11, 1);
						openXmlCreator.AddCell(item.StopsCount, 11, 1);
						openXmlCreator.AddCell(item.AverageOccupancy, 11, 1);
						openXmlCreator.AddCell(item.JamCount, 11, 1);
						openXmlCreator.CloseRow();
					}
				}
			}
		}
	}
}
