/*
 * Builds a PDF heat map report for the selected detectors over the report period. GetReportSource
 * walks the period in AveragingStep intervals and fetches one averaged sample per detector and
 * interval. Unless absolute values are requested, it rescales each sample to its own maximum. It
 * then composes a snapshot-plus-heat-map image with zone outlines, a legend and a validation
 * message for each sample, and renders these into a template. Generate exports that result to the
 * stream. The three report settings are serialized alongside the base report state and are offered
 * to the editor through view data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.CustomerBehavior;
using DRAREREX.Intellect.CustomerBehavior.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Reporting.CustomerBehaviorPlugin.Classes;
using DRAREREX.Reporting.CustomerBehaviorPlugin.Models.Helpers;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models
{
	[Serializable]
	[ReportMetadata(Name = REPORT_NAME, Guid = "F18C4AD7-41EF-4A41-B416-B80AC31ED257")]
	public class ZoneHeatMapReport : BasicHeatMapReport
	{
		/// <summary>
		/// Width shared by the enlarged snapshot, the legend and the generated default snapshot.
		/// </summary>
		private const int _defaultWidth = 1000;

		/// <summary>
		/// Grid size handed to ToHeatMapImage when each sample's values are turned into a heat map.
		/// </summary>
		public const int HeatMapWidth = 80;
		public const int HeatMapHeight = 60;

		/// <summary>
		/// Built once per type by tiling the empty-snapshot resource; passed to ToImage alongside
		/// each sample's snapshot.
		/// </summary>
		private static readonly Image DefaultSnapshot = makeDefaultSnapshot();
		public const string REPORT_NAME = "CustomerBehavior/ZoneHeatMapReport";
		private const string REPORT_TEMPLATE_FILE_PATH = @"Templates.zoneheatmap.rst";

		protected const string DATATRANSFORMATION_VIEWDATA_KEY = "DataTransformation";
		protected const string AVERAGINGSTEP_VIEWDATA_KEY = "AveragingStepKey";

		#region props

		[LocalizedDisplayName("UseAbsoluteValues")]
		[PropertyEditor(ViewDataKey = "UseAbsoluteValue", TemplateName = "Boolean")]
		public bool UseAbsoluteValues { get; set; }

		[LocalizedDisplayName("DataTransformationFunction")]
		[DropDownListView(ViewDataKey = DATATRANSFORMATION_VIEWDATA_KEY, IsRequired = true, IsEditable = false)]
		public DataTransformationFunction DataTransformationFunction { get; set; }

		[DropDownListView(ViewDataKey = AVERAGINGSTEP_VIEWDATA_KEY, DependOn = "Period", IsEditable = false)]
		[LocalizedDisplayName("GridColumn", "Interval")]
		public AveragingStep AveragingStep { get; set; }

		#endregion

		/// <summary>
		/// AveragingStep is left at its enum default here.
		/// </summary>
		internal ZoneHeatMapReport()
		{
			UseAbsoluteValues = false;
			DataTransformationFunction = DataTransformationFunction.Linear;
		}

		/// <summary>
		/// The keys come from the property names and must match those written in GetObjectData.
		/// </summary>
		protected ZoneHeatMapReport(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			try
			{
				UseAbsoluteValues = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => UseAbsoluteValues), typeof(bool));

				DataTransformationFunction =
					(DataTransformationFunction)info.GetValue(ReflectionUtility.GetMemberName(() => DataTransformationFunction), typeof(DataTransformationFunction));

				AveragingStep = (AveragingStep)info.GetValue(ReflectionUtility.GetMemberName(() => AveragingStep), typeof(AveragingStep));
			}
			catch (Exception exp)
			{
				// When any of the three values is missing, values read before the failure stay
				// set, and UseAbsoluteValues is forced to true, which turns off per-sample
				// rescaling for such reports.
				Logging.Log.Error(exp, "old ZoneHeatMapReport format detected. resave to fix.");
				UseAbsoluteValues = true;
			}
		}

		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(ReflectionUtility.GetMemberName(() => UseAbsoluteValues), UseAbsoluteValues);
			si.AddValue(ReflectionUtility.GetMemberName(() => DataTransformationFunction), DataTransformationFunction);
			si.AddValue(ReflectionUtility.GetMemberName(() => AveragingStep), AveragingStep);
		}

		/// <summary>
		/// Each zone entry becomes a tree node keyed by its source Uid string and is marked
		/// selected when SourceDescriptors contains that key. A null dictionary yields an empty
		/// list.
		/// </summary>
		protected override IEnumerable<SelectTreeItem2> getAvailableDetectorsMap()
		{
			return _zoneDictionary != null ? _zoneDictionary.Select(d => new SelectTreeItem2
			{
				id = d.Source.Uid.ToString(),
				text = d.Area.Name + " / " + d.Source.Name,
				children = null,
				state = new Dictionary<string, bool> { { "selected", SourceDescriptors != null && SourceDescriptors.Contains(d.Source.Uid.ToString()) } }
			}) : new List<SelectTreeItem2>();
		}

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);
			// This key, and the two below, match the ViewDataKey values in the property
			// attributes. The averaging-step entry is a function because that list depends on the
			// chosen Period.
			data.Add("UseAbsoluteValue", UseAbsoluteValues);

			data.Add(DATATRANSFORMATION_VIEWDATA_KEY, Enum.GetValues(typeof(DataTransformationFunction)).Cast<DataTransformationFunction>().ToArray().ToSelectList(DataTransformationFunction));
			data.Add(AVERAGINGSTEP_VIEWDATA_KEY, new Func<string, IEnumerable<SelectListItem>>(selectSteps));
		}

		protected IEnumerable<SelectListItem> selectSteps(string period)
		{
			// If the period string does not parse, type stays at its zero value. HasFlag with zero
			// returns true, so that case takes the first branch.
			DatePeriodType type;
			Enum.TryParse(period, out type);

			var all = Enum.GetValues(typeof(AveragingStep)).Cast<AveragingStep>().ToArray();

			AveragingStep[] stepsForPeriod;
			// Each test checks whether every bit of type lies within the named group, and the
			// first group that matches wins.
			if (DatePeriodType.AnyYears.HasFlag(type))
			{
				stepsForPeriod = new[] { AveragingStep.OneHour, AveragingStep.Minute, AveragingStep.Second };
			}
			else if (DatePeriodType.AnyDays.HasFlag(type))
			{
				stepsForPeriod = new[] { AveragingStep.OneHour, AveragingStep.Minute, AveragingStep.Second, AveragingStep.Customer, AveragingStep.FiveSeconds };
			}
			else if (DatePeriodType.AnyWeeks.HasFlag(type))
			{
				stepsForPeriod = new[] { AveragingStep.OneHour, AveragingStep.Minute, AveragingStep.Second, AveragingStep.Customer, AveragingStep.FiveSeconds, AveragingStep.OneDay, AveragingStep.Datetime };
			}
			else if ((DatePeriodType.UserDefinedPeriod | DatePeriodType.UserDefinedPeriodWithTime).HasFlag(type))
			{
				stepsForPeriod = new[] { AveragingStep.Customer, AveragingStep.FiveSeconds, AveragingStep.OneDay, AveragingStep.Datetime };
			}
			else
			{
				stepsForPeriod = all.ToArray();
			}

			// Union adds Customer only when it is absent, so no duplicate entry appears.
			if (type == DatePeriodType.UserDefinedPeriod)
				stepsForPeriod = stepsForPeriod.Union(new[] { AveragingStep.Customer }).ToArray();

			// Display text is the plugin resource whose name equals the enum name, and the current
			// AveragingStep is preselected.
			return stepsForPeriod.Select(f => new SelectListItem { Text = Plugin.Resources.PluginResources.ResourceManager.GetString(f.ToString(), Resources.Culture), Value = f.ToString(), Selected = Equals(f, AveragingStep) }).ToList();
		}

		internal IReportSource GetReportSource(DateTime generateDate)
		{
			var start = Period.GetFrom(generateDate);
			var to = Period.GetTo(generateDate);

			var samples = new List<Tuple<DetectorConfig, AverageDetectorSample>>();
			foreach (var detector in getSelectedDetectors())
			{
				// Each interval runs from dt to AddTo(dt), so the last interval can extend past
				// `to`. AddTo must move dt forward, or the loop never ends.
				for (var dt = start; dt <= to; dt = AveragingStep.AddTo(dt))
				{
					var sample = CustomerBehaviorStorage.GetInstance().GetAverageDetectorSample(detector, dt, AveragingStep.AddTo(dt), WeekDaysFilter);

					// Intervals with no values are dropped, so they get neither an image nor a
					// validation message.
					if (sample.Value.Length <= 0)
						continue;

					samples.Add(Tuple.Create(detector, sample));
				}
			}

			if (!UseAbsoluteValues)
				foreach (var tuple in samples)
				{
					if (tuple.Item2 == null)
						continue;

					if (tuple.Item2.Value == null)
						continue;

					if (!tuple.Item2.Value.Any())
						continue;

					var maxVal = tuple.Item2.Value.Max();
					if (maxVal == 0)
						continue;

					// This rescales values in place to 0–100 against the sample's own maximum.
					// With a maximum of 200, a value of 50 becomes (byte)(50*100.0/200) = 25 and
					// the maximum becomes 100. A zero maximum is skipped because there is nothing
					// to scale against.
					tuple.Item2.Value = tuple.Item2.Value.Select(a => (byte)(a * 100.0 / maxVal)).ToArray();
				}

			// The legend is built once and shared by every detector entry.
			var legend = HeatMapImageHelper.Legend(DataTransformationFunction, _defaultWidth);
			var parameters = new Dictionary<string, object>
			{
				{
					"Parameters", new TemplateParameters
					{
						StartDate = Period.GetFrom(generateDate),
						EndDate = Period.GetTo(generateDate),
						Title = Resources.ZoneHeatMapReport,
						WeekDays = WeekDaysFilter.GetDisplayName()
					}
				},
				{"VersionData", new { Version = GetProductVersion() }},
				{
					"Detector",
					samples.Select(tuple => new
					{
						Name = tuple.Item1.Area.Name + " / " + tuple.Item1.Source.Name,
						Image = HeatMapImageHelper.DrawZones(
							ImageHelper
								.Join(
									ImageHelper.Enlarge(ImageHelper.ToImage(tuple.Item2.Snapshot, DefaultSnapshot), _defaultWidth),
									HeatMapImageHelper.ToHeatMapImage(tuple.Item2.Value, DataTransformationFunction, HeatMapWidth, HeatMapHeight)
								),
							((Func<List<HeatMapImageHelper.DrawableZone>>)(() =>
								getSelectedDetectors().Select(s => new HeatMapImageHelper.DrawableZone
								{
									Title = tuple.Item1.Area.Name + " / " + tuple.Item1.Source.Name,
									Color = HeatMapImageHelper.GetColor(_rnd.Next(1, 100)),
									Points = tuple.Item1.Source.Zones.SelectMany(p => p.Polygon).ToArray()
								}).ToList()))()),
						Legend = legend,
						PeriodStart = tuple.Item2.From,
						PeriodEnd = tuple.Item2.To,
						Validation = validate(tuple.Item2, start, to, WeekDaysFilter)
					}).ToArray()
				}
			};

			// Zone entries take their title and polygon points from the current sample's detector
			// and a random colour from _rnd. Validation checks the whole report period, not the
			// sample's own From and To.
			using (var renderer = new ReportDocumentRenderer())
			{
				var templateContent = getTemplateContent(REPORT_TEMPLATE_FILE_PATH);
				var source = renderer.RenderDocument(templateContent, parameters);
				// Spaces, slashes and colons in the title and the period bounds are replaced by
				// underscores in the document name.
				if (!string.IsNullOrWhiteSpace(GetDocumentTitle()))
					source.Document.Name =
						string.Format("{0}_{1}-{2}", GetDocumentTitle(), Period.GetFrom(generateDate), Period.GetTo(generateDate))
							.Replace(" ", "_")
							.Replace("/", "_")
							.Replace(":", "_");

				return source;
			}
		}

		protected virtual string GetDocumentTitle()
		{
			return DisplayName;
		}

		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{
			generate(stream, GetReportSource(generateDate), reportFormat.Name);
		}

		/// <summary>
		/// The export format is passed by name, taken from the IReportFormat that Generate
		/// receives.
		/// </summary>
		private static void generate(Stream stream, IReportSource reportSource, string exportFormat)
		{
			var exporter = new ReportExporter();
			exporter.Export(reportSource.Document, stream, exportFormat);
		}

		/// <summary>
		/// Returns an empty string when the sample is valid, otherwise a localized error message.
		/// </summary>
		private static string validate(AverageDetectorSample sample, DateTime start, DateTime to, WeekDaysFilter filter)
		{
			//validate interval
			var days = (to.Date - start.Date).Days + 1;
			// Eight or more consecutive days always include both workdays and weekend days, so
			// only shorter ranges need this check.
			if (filter != WeekDaysFilter.AnyDay && days <= 7)
			{
				var query = Enumerable.Range(0, days).Select(i => new
				{
					i,
					dayOfWeek = start.Date.AddDays(i).DayOfWeek
				}).Select(a => new
				{
					a,
					weekDayFilter = (a.dayOfWeek == DayOfWeek.Saturday || a.dayOfWeek == DayOfWeek.Sunday)
					? WeekDaysFilter.Weekend
					: WeekDaysFilter.Workdays
				}).Where(a => filter == a.weekDayFilter);
				// The interval error is returned when no day in the range falls into the filter's
				// category. For example, a Monday-to-Friday range with the Weekend filter has no
				// Saturday or Sunday.
				var exist = query.Select(a => false).Any();
				if (!exist)
					return Resources.HeatMapReportErrorIntervalParameters;
			}

			//validate data
			return sample == null || sample.Value == null || sample.Value.Length == 0
				? Resources.HeatMapReportErrorDataNotFound
				: string.Empty;
		}

		private static Image makeDefaultSnapshot()
		{
			// Produces a 1000×750 bitmap tiled with EmptySnapshot at its native size, with edge
			// tiles clipped. The Graphics object is disposed, but the bitmap is returned.
			Image bitmap = new Bitmap(_defaultWidth, 750);
			using (var graphics = Graphics.FromImage(bitmap))
			{
				var snapshot = Resources.EmptySnapshot;

				// SourceCopy with nearest-neighbour interpolation copies tile pixels unblended.
				graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
				graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
				graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

				for (var h = 0; h < bitmap.Height; h += Resources.EmptySnapshot.Height)
					for (var w = 0; w < bitmap.Width; w += Resources.EmptySnapshot.Width)
						graphics.DrawImage(snapshot, w, h, snapshot.Width, snapshot.Height);

				return bitmap;
			}
		}
		protected override IEnumerable<IReportFormat> GetAvailableFormats()
		{
			// PDF is the only export format this report offers.
			return new[] { ReportFormat.Pdf };
		}
	}
}
