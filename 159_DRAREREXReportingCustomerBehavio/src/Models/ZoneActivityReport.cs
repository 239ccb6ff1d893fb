/*
 * Builds a zone activity report. For each selected zone, it fetches averaged samples for the
 * report period from customer behaviour storage and turns them into time-span points. It groups
 * those points into report items: either one shared chart for all zones, or one item and chart per
 * zone. It renders a template against that data and exports the document to a stream. The
 * averaging step and the one-axis flag are serialized with the base report state. The step
 * dropdown's choices are recomputed from the chosen period through a delegate handed to the editor
 * view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using DRAREREX.Intellect.CustomerBehavior;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Resources;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.CustomerBehaviorPlugin.Classes;
using DRAREREX.Reporting.CustomerBehaviorPlugin.Models.Helpers;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.Export;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models
{
    [Serializable]
    [ReportMetadata(Name = ZoneActivityReport.REPORT_NAME, Guid = "71B7B26C-65C2-430D-A730-1F5EDBCD8FAE")]
    public class ZoneActivityReport : BasicHeatMapReport
    {
        public const string REPORT_NAME = "CustomerBehavior/ZoneActivityReport";
        private const string REPORT_TEMPLATE_FILE_PATH = "Templates.zoneactivity.rst";

        /// <summary>
        /// Every value of the AveragingStep enum, computed once; selectSteps falls back to this
        /// full list when no narrower period rule matches.
        /// </summary>
        private static readonly AveragingStep[] _averagingSteps = Enum.GetValues(typeof(AveragingStep)).Cast<AveragingStep>().ToArray();

        /// <summary>
        /// Отображать ли данные на одной оси?
        /// </summary>
        [LocalizedDisplayName("ShowInOneAxis")]
        [PropertyEditor(ViewDataKey = "InOneAxis", TemplateName = "Boolean")]
        public bool ShowInOneAxis { get; set; }

        /// <summary>
        /// Какие графики отображать.
        /// </summary>
        [LocalizedDisplayName("StepGraph")]
        [DropDownListView(ViewDataKey = "Steps", IsRequired = true, IsEditable = false, DependOn = "Period")]
        public AveragingStep AveragingStep { get; set; }

        /// <summary>
        /// A new report starts with per-minute averaging and all zones drawn on one shared axis.
        /// </summary>
        internal ZoneActivityReport()
        {
            AveragingStep = AveragingStep.Minute;
            ShowInOneAxis = true;
        }


        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add("InOneAxis", ShowInOneAxis);
            // Passes a delegate rather than a fixed list, so the editor can ask for the step
            // options again whenever the period string changes; selectSteps maps that string to
            // dropdown items.
            data.Add(STEP_VIEWDATA_KEY, new Func<string, IEnumerable<System.Web.Mvc.SelectListItem>>(selectSteps));
        }

        /// <summary>Конструктор</summary>
        /// <param name="info">Информация</param>
        /// <param name="context">Контекст</param>
        protected ZoneActivityReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The keys are the property names, so they must match what GetObjectData writes;
            // SerializationInfo.GetValue throws if a key is absent.
            AveragingStep = (AveragingStep)info.GetValue(ReflectionUtility.GetMemberName(() => AveragingStep), typeof(AveragingStep));
            ShowInOneAxis = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ShowInOneAxis), typeof(bool));
        }

        /// <summary>
        /// Returns backing object with serialize data.
        /// </summary>
        /// <param name="si">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // Base state is written first, mirroring the deserializing constructor, which runs the
            // base constructor before reading these two values.
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => AveragingStep), AveragingStep);
            si.AddValue(ReflectionUtility.GetMemberName(() => ShowInOneAxis), ShowInOneAxis);
        }

        /// <summary>
        /// Создаём список графиков из точек, разбивая список по промежуткам отрисовки(AveragingStep).
        /// </summary>
        /// <param name="series">Список точек.</param>
        /// <param name="step">Шаг отрисовки графика.</param>
        /// <returns>Список графиков.</returns>
        protected static IEnumerable<IEnumerable<DataPoint>> splitUpSeries(IEnumerable<DataPoint> series, AveragingStep step)
        {
            // Cuts the point sequence into runs of contiguous points, so each run can be drawn as
            // its own line and gaps in the data are not bridged.
            var buf = new List<DataPoint>();
            var beginPeriod = DateTime.MinValue;

            foreach (var point in series)
            {
                // Разбиваем один длинный график на несколько по шагу (Week -> 7 графиков по Hour; Day -> 1 график по Hour)
                if (beginPeriod < point.From)
                {
                    // The first point always fails the contiguity test against DateTime.MinValue,
                    // unless its From is MinValue; the empty buffer keeps that from yielding an
                    // empty run.
                    if (buf.Any())
                    {
                        yield return addDummyPointForOnePointSeries(buf);
                    }

                    buf = new List<DataPoint>();
                }

                buf.Add(point);

                // Each point from DataPoint.Create ends one millisecond before the next step
                // begins, so To + 1 ms is where an adjacent point would start. For example, with
                // hourly points, 10:00–10:59:59.999 gives 11:00:00.000, and a point at 11:00 joins
                // the same run, while a point at 13:00 is later and starts a new run.
                beginPeriod = point.To.AddMilliseconds(1);
            }

            // Flushes the last run. An empty input yields no runs at all, because the method is a
            // lazy iterator that only runs when enumerated.
            if (buf.Any())
            {
                yield return addDummyPointForOnePointSeries(buf);
            }
        }

        /// <summary>
        /// Если график состоит из одной точки, то добавляем к нему фиктивную для отрисовки, иначе точка не отобразится на графике.
        /// </summary>
        /// <returns>Список точек.</returns>
        /// <param name="series">Список точек графика.</param>
        private static IEnumerable<DataPoint> addDummyPointForOnePointSeries(IEnumerable<DataPoint> series)
        {
            // A lone point is given a zero-valued twin with the same time span, placed before it,
            // so the chart has two points to connect. The twin copies only From, To and Zone.
            if (series.Count() == 1)
            {
                var point = series.First();
                return new List<DataPoint>(new[] { new DataPoint { From = point.From, To = point.To, Zone = point.Zone, Value = 0 }, point });
            }

            return series;
        }

        /// <summary>
        /// Создаём малые чёрточки на оси абсцисс для кажной рассчитанной точки графика.
        /// </summary>
        /// <param name="from">Начало периода.</param>
        /// <param name="to">Конец периода.</param>
        /// <param name="step">Шаг отрисовки графика.</param>
        /// <returns>Список координат.</returns>
        protected static IEnumerable<DateTime> createBackgroundSeries(DateTime from, DateTime to, AveragingStep step)
        {
            // Tick positions start at SubtractFrom(step, from) and advance by AddTo(step, i) up to
            // and including AddTo(step, to). The range therefore reaches beyond the requested
            // period on both sides whenever those calls move the time by one step.
            var list = new List<DateTime>();
            for (var i = DRAREREX.Intellect.DataTypes.Extensions.AveragingStepExtensions.SubtractFrom(step, from); i <= DRAREREX.Intellect.DataTypes.Extensions.AveragingStepExtensions.AddTo(step, to); i = DRAREREX.Intellect.DataTypes.Extensions.AveragingStepExtensions.AddTo(step, i))
            {
                list.Add(i);
            }

            return list;
        }

        /// <summary>
        /// The colour comes from a random value between 1 and 99, so a zone's colour can differ
        /// between report runs and two zones may share one. The nested runs are materialized with
        /// ToArray, while each run stays the list built by splitUpSeries.
        /// </summary>
        private DataScatterSerie createDataScatterSerie(Intellect.CustomerBehavior.Models.Zone zone, IEnumerable<DataPoint> data, AveragingStep step)
        {
            return new DataScatterSerie
            {
                Color = HeatMapImageHelper.GetColor(_rnd.Next(1, 100)),
                Source = zone.Name,
                DataSeries = splitUpSeries(data, step).Select(serias => new DataSerie { DataPoints = serias }).ToArray()
            };
        }

        /// <summary>
        /// Создаём объект для заполнения отчёта данными.
        /// </summary>
        /// <param name="data">Список данных дла указанных зон.</param>
        /// <param name="showInOneAxis">Отображать ли все источники на одном чарте/оси?</param>
        /// <param name="start">Начало периода.</param>
        /// <param name="to">Конец периода.</param>
        /// <returns>Возарвщает объект для заполнения отчёта данными.</returns>
        protected DataItem[] convertToReportFormat(List<Tuple<Intellect.CustomerBehavior.Models.Zone, IEnumerable<DataPoint>>> data, 
            bool showInOneAxis, AveragingStep step, DateTime start, DateTime to, 
            Intellect.CustomerBehavior.Models.WeekDaysFilter weekDaysFilter)
        {
            // On one axis, all zones go into a single item. It holds one average per zone, every
            // zone's points flattened in zone order, and one chart with a scatter series per zone.
            // With no zones, this branch still returns one item with empty arrays, while the
            // per-zone branch returns an empty array.
            if (showInOneAxis)
            {
                return new[]
                {
                    new DataItem
                    {
                        // In this branch the step label is read from plugin resources by enum
                        // name; the per-zone branch below uses the enum's display name.
                        WeekDays = EnumExtension.GetDisplayName(weekDaysFilter),
                        From = start,
                        To = to,
                        Steps = PluginResources.ResourceManager.GetString(step.ToString(), Resources.Culture),
                        Average = data.Select(sourceData => DataPoint.Create(sourceData.Item1, sourceData.Item2, start, to)).ToArray(),
                        DataPoints = data
                            .SelectMany(sourceData => sourceData.Item2, (sourceData, point) => point)
                            .ToArray(),
                        Chart = new DataChart
                        {
                            AllPoints = createBackgroundSeries(start, to, step).ToArray(),
                            ChartSeries = data.Select(sourceData => createDataScatterSerie(sourceData.Item1, sourceData.Item2, step)).ToArray()
                        }
                    }
                };
            }

            // Otherwise each zone gets its own item, average and chart, all sharing the same
            // period, tick positions and labels.
            return data.Select(sourceData => new DataItem
            {
                WeekDays = EnumExtension.GetDisplayName(weekDaysFilter),
                From = start,
                To = to,
                Steps = EnumExtension.GetDisplayName(step),
                Average = new[]
                {
                    DataPoint.Create(sourceData.Item1, sourceData.Item2, start, to)
                },
                DataPoints = sourceData.Item2,
                Chart = new DataChart
                {
                    AllPoints = createBackgroundSeries(start, to, step).ToArray(),
                    ChartSeries = new[] { createDataScatterSerie(sourceData.Item1, sourceData.Item2, step) }
                }
            }).ToArray();
        }

        /// <summary>
        /// Возвращает источник данных отчета.
        /// </summary>
        /// <param name="generateDate">Дата создания отчета.</param>
        /// <returns>Источник данных отчета.</returns>
        internal IReportSource GetReportSource(DateTime generateDate)
        {
            // The period bounds are resolved once from the generation date and used for both the
            // storage query and the report data.
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);

            var data = new List<Tuple<Intellect.CustomerBehavior.Models.Zone, IEnumerable<DataPoint>>>();
            // Each source descriptor is treated as a zone Uid in string form and matched against
            // the zones of the known detectors.
            foreach (var zoneGuid in SourceDescriptors)
            {
                // вытаскиваем зону и детектор
                var detector = _zoneDictionary.FirstOrDefault(a => a.Source.Zones != null && a.Source.Zones.Any(i => i.Uid.ToString() == zoneGuid));
                // A Uid that no detector contains is logged and left out, so the report shows only
                // the zones that were found.
                if (detector == null)
                {
                    Log.Warn("GetReportSource: Zone with Id={0} not found and will be skeeped in request.",
                        zoneGuid);
                    continue;
                }

                // The detector was found because it holds this Uid, so the zone is never null
                // here. SingleOrDefault throws if that detector lists the same Uid twice.
                var zone = detector.Source.Zones.SingleOrDefault(z => z.Uid.ToString() == zoneGuid);

                // Samples are requested at the report's averaging step and weekday filter. Each
                // becomes a point spanning one step, and ToList runs the query once, even though
                // the points are enumerated several times later.
                var samples = CustomerBehaviorStorage.GetInstance().GetZoneSamples(zone.Uid.ToString(),
                                                                                   from,
                                                                                   @to,
                                                                                   AveragingStep,
                                                                                   WeekDaysFilter)
                                                     .Select(s => DataPoint.Create(zone, s, AveragingStep)).ToList();
                data.Add(Tuple.Create(zone, (IEnumerable<DataPoint>)samples));
            }

            // The template is rendered against this dictionary, with the three keys naming its
            // top-level objects: the header parameters, version data and the converted report
            // items.
            var reportData = new Dictionary<string, object>
            {
                { "Parameters", new TemplateParameters
                {
                    StartDate = Period.GetFrom(generateDate),
                    EndDate = Period.GetTo(generateDate),
                    Title = Resources.ZoneActivityReport,
                    WeekDays = EnumExtension.GetDisplayName(WeekDaysFilter)
                } },
                { "VersionData", new { ProductVersion = GetProductVersion() } },
                { "Data", convertToReportFormat(data,ShowInOneAxis, AveragingStep, from, to, WeekDaysFilter) }
            };

            // The renderer is disposed when the method returns; the returned source and its
            // Document are what Generate exports.
            using (var renderer = new ReportDocumentRenderer())
            {
                var content = getTemplateContent(REPORT_TEMPLATE_FILE_PATH);
                var source = renderer.RenderDocument(content, reportData);
                // With a non-blank title, the document is named title_from-to, and spaces, slashes
                // and colons in the formatted dates are replaced by underscores. For example,
                // "Zone report" becomes "Zone_report". A blank title leaves the rendered name
                // unchanged.
                if (!string.IsNullOrWhiteSpace(GetDocumentTitle()))
                    source.Document.Name = string.Format("{0}_{1}-{2}", GetDocumentTitle(), Period.GetFrom(generateDate), Period.GetTo(generateDate)).Replace(" ", "_").Replace("/", "_").Replace(":", "_");
                return source;
            }
        }

        /// <summary>
        /// Возвращает название отчета.
        /// </summary>
        /// <returns>Название отчета.</returns>
        protected virtual string GetDocumentTitle()
        {
            // Virtual, so a derived report can choose the document name; the default is the
            // report's display name.
            return DisplayName;
        }

        private IEnumerable<System.Web.Mvc.SelectListItem> selectSteps(string period)
        {
            DatePeriodType periodType;
            var result = Enum.TryParse(period, out periodType);

            AveragingStep[] steps;
            if (!result)
                steps = _averagingSteps.Where(a => a == AveragingStep.Minute).ToArray();

            //skipping halfanhour & anhour
            if (DatePeriodType.AnyDays.HasFlag(periodType))
                steps = new[] { AveragingStep.Minute, AveragingStep.OneHour, AveragingStep.NextHour, AveragingStep.OneDay };
            else if (DatePeriodType.CurrentWeek.HasFlag(periodType))
                steps = new[] { AveragingStep.OneHour, AveragingStep.NextHour, AveragingStep.OneDay, AveragingStep.OneWeek, AveragingStep.OneMonth };
            else if (DatePeriodType.LastWeek.HasFlag(periodType))
                steps = new[] { AveragingStep.NextHour, AveragingStep.OneDay, AveragingStep.OneWeek, AveragingStep.OneMonth, AveragingStep.Quarter };
            else if ((DatePeriodType.CurrentMonth | DatePeriodType.CurrentQuarter | DatePeriodType.CurrentYear).HasFlag(periodType))
                steps = new[] { AveragingStep.OneDay, AveragingStep.OneWeek, AveragingStep.OneMonth, AveragingStep.Quarter };
            else
                steps = _averagingSteps;

            // Value is the enum name, so the selected item can be parsed back into AveragingStep.
            // The entry equal to the current step is preselected.
            return steps.Select(f => new System.Web.Mvc.SelectListItem
            {
                Text = PluginResources.ResourceManager.GetString(f.ToString(), Resources.Culture),
                Value = f.ToString(),
                Selected = Equals(f, AveragingStep)
            }).ToList();
        }

        /// <summary>
        /// Builds the full report source for the generation date, then exports its document to the
        /// stream in the format named by reportFormat.Name.
        /// </summary>
        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var exporter = new ReportExporter();
            exporter.Export(GetReportSource(generateDate).Document, stream, reportFormat.Name);
        }

        /// <summary>
        /// Возвращает доступные форматы: PDF, CSV и Excel.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            // Only these three formats are offered for this report.
            return new[] { ReportFormat.Pdf, ReportFormat.Csv, ReportFormat.Excel97 };
        }

        /// <summary>
        /// Структура точки графика.
        /// </summary>
        protected class DataPoint
        {
            /// <summary>
            /// A point covers one averaging step, from the sample time up to one millisecond before
            /// the next step. splitUpSeries relies on that millisecond when it detects gaps. The
            /// value is rounded away from zero: 2.5 becomes 3 and 1.4 becomes 1.
            /// </summary>
            public static DataPoint Create(Intellect.CustomerBehavior.Models.Zone source, Intellect.CustomerBehavior.Models.AverageZoneSample sample, AveragingStep step)
            {
                return new DataPoint
                {
                    From = sample.Time,
                    To = DRAREREX.Intellect.DataTypes.Extensions.AveragingStepExtensions.AddTo(step, sample.Time).AddMilliseconds(-1),
                    Zone = source.Name,
                    Area = source.Area,
                    Region = source.Region,
                    Detector = source.DetectorName,
                    Value = (int) Math.Round(sample.Value, MidpointRounding.AwayFromZero)
                };
            }

            /// <summary>
            /// Summarizes a zone over the whole period as the mean of its already rounded point
            /// values, rounded again away from zero. For example, values 1 and 2 give 1.5, which
            /// becomes 2. A zone with no points gets 0.
            /// </summary>
            public static DataPoint Create(Intellect.CustomerBehavior.Models.Zone source, IEnumerable<DataPoint> samples, DateTime from, DateTime to)
            {
                return new DataPoint
                {
                    From = from,
                    To = to,
                    Zone = source.Name,
                    Area = source.Area,
                    Region = source.Region,
                    Detector = source.DetectorName,
                    Value = (int) Math.Round(samples.Any() ? samples.Average(a => a.Value) : 0, MidpointRounding.AwayFromZero)
                };
            }

            public string Detector { get; set; }
            public string Area { get; set; }
            public string Region { get; set; }
            public string Zone { get; set; }
            public DateTime From { get; set; }
            public DateTime To { get; set; }
            public int Value { get; set; }
        }

        /// <summary>
        /// One contiguous run of points, drawn as a single line.
        /// </summary>
        protected class DataSerie
        {
            public IEnumerable<DataPoint> DataPoints { get; set; }
        }

        /// <summary>
        /// All runs of one zone, labelled with the zone name and drawn in one colour.
        /// </summary>
        protected class DataScatterSerie
        {
            public string Source { get; set; }
            public Color Color { get; set; }
            public IEnumerable<DataSerie> DataSeries { get; set; }
        }

        /// <summary>
        /// A chart's tick positions plus the per-zone series drawn on it.
        /// </summary>
        protected class DataChart
        {
            public DateTime[] AllPoints { get; set; }
            public IEnumerable<DataScatterSerie> ChartSeries { get; set; }
        }

        /// <summary>
        /// One block of the report: period and step labels, the per-zone averages, the raw points,
        /// and the chart built from them.
        /// </summary>
        protected class DataItem
        {
            public string WeekDays { get; set; }
            public DateTime From { get; set; }
            public DateTime To { get; set; }
            public string Steps { get; set; }
            public string ErrorMessage { get; set; }

            public string Zone { get; set; }
            public string Detector { get; set; }

            public IEnumerable<DataPoint> Average { get; set; }
            public DataChart Chart { get; set; }
            public IEnumerable<DataPoint> DataPoints { get; set; }
        }
    }
}
