/*
 * Builds a PDF report that charts event counts for the selected objects and events over a date
 * period. The report's settings are the selected tree ids, the period and the averaging step. They
 * are edited through view data callbacks that build a lazily loaded tree of object types, objects
 * and events, and they are saved by GetObjectData and restored by the serialization constructor.
 * Generate calls GetReportSource, which calls GetReportData. That method expands the selected ids
 * into "TYPE:ID|ACTION" strings, queries the storage for rows and a data set, renders a stacked
 * column chart as a base64 PNG and hands both to a template before export. The storage must be
 * set, either by the public constructor or through the streaming context, before any tree or data
 * method runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.CommonPluginDataSource.Common;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;
using DRAREREX.Reporting.CommonPlugin.Code;
using DRAREREX.Reporting.CommonPlugin.Resources;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Resources;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;

using System.Web.UI.DataVisualization.Charting;

namespace DRAREREX.Reporting.CommonPlugin.Models.Reports
{
    /// <summary>
    /// График количества событий по объектам
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "E2410294-8C48-42E0-B262-C6F10F939248")]
    internal class GraphicReportEvents : ReportBase
    {
        /// <summary>
        /// Report key registered through the ReportMetadata attribute on the class.
        /// </summary>
        private const string REPORT_NAME = "Common/GraphicReportEvents";
        /// <summary>
        /// Resource name handed out by GetReportData; GetReportSource looks it up in Resources to
        /// get the template key.
        /// </summary>
        private const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "graphicReportEvents_report_file_path";
        /// <summary>
        /// Both view data keys are used by the property attributes and by
        /// InitializeAdditionalViewData, so the two places must use the same strings.
        /// </summary>
        protected const string AVERAGINGSTEP_VIEWDATA_KEY = "AveragingStepKey";
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        /// <summary>
        /// Read by getSelectedObjectsAndEvents and GetReportData; when settings are deserialized it
        /// comes from the streaming context.
        /// </summary>
        protected IStorage _storage;

        #region Fields

        private DateTime _generateDate;

        #endregion
       
        #region Properties
        /// <summary>
        /// Holds tree ids in three forms: "TYPE" selects a whole object type, "TYPE:ID" selects one
        /// object, and "TYPE:ID|ACTION" selects one event of one object. The attribute names the
        /// view data entries and the methods the tree calls.
        /// </summary>
        [TreeView("ObjectEventsTree",
            LoadOnDemand = true, LoadOnDemandMethod = "GetObjectsChildren", HowReturnData = HowReturnDataEnum.OnlyId, MethodGetDataForSheduler = "GetListSelectedObjects", 
            TextKeySearchPlaceholder = "SearchByObjects", TextKeySearchNotFound = "ObjectsNotFound", SearchMethod = "FindObjects")]
        [LocalizedDisplayName("Events", ResourceType = typeof(Resources.Resources))]
        public IEnumerable<string> Objects { get; set; }

        /// <summary>
        /// Depends on Period, so the list is rebuilt through selectSteps from the name of the
        /// chosen period type.
        /// </summary>
        [DropDownListView(ViewDataKey = AVERAGINGSTEP_VIEWDATA_KEY, DependOn = "Period", IsEditable = false)]
        [LocalizedDisplayName("Interval", ResourceType = typeof(Resources.Resources))]
        public AveragingStep AveragingStep { get; set; }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period")]
        public DateTimePeriod Period { get; set; }

        #endregion

        #region Constructors
        private Color[] colors =
            new[] {
           Color.DodgerBlue,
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
        /// New reports default to PDF and start with an empty period.
        /// </summary>
        public GraphicReportEvents(IStorage storage)
             : base(ReportFormat.Pdf)
        {
            _storage = storage;
            Period = new DateTimePeriod();
            // Matches the 24-day threshold GetImageChart uses to pick a smaller label font.
            Period.MaxCountDays = 24;
        }

        /// <summary>
        /// Restores saved settings. The storage is not serialized, so whoever deserializes must
        /// pass it as context.Context.
        /// </summary>
        protected GraphicReportEvents(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
            colors = new[] {
           Color.DodgerBlue,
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
            // Values are read in order (step, objects, period). If one member is missing, the
            // SerializationException is logged and the later properties stay unset; for example
            // Period stays null if Objects is missing.
            try
            {
                DRAREREX.Intellect.DataTypes.Guard.ArgumentNotNull(info, "info");
                // A context object of another type throws InvalidCastException, which this catch
                // does not handle.
                _storage = (IStorage)context.Context;

                // Member names come from the same helper GetObjectData uses, so the keys written
                // and read stay in step.
                AveragingStep = (AveragingStep)info.GetValue(
                    ReflectionUtility.GetMemberName<AveragingStep>(() => AveragingStep), typeof(AveragingStep));
                Objects = (IEnumerable<string>)info.GetValue(
                    ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Objects), typeof(IEnumerable<string>));
                Period = (DateTimePeriod)info.GetValue(
                    ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), typeof(DateTimePeriod));
            }
            catch (SerializationException ex)
            {
                Log.Error(ex, "old report settings. please recreate automatic report");
            }

            InvalidateAdditionalViewData();
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Метод для сериализации сожержимого отчета
        /// </summary>
        /// <param name="si">хранилище сериализованных данных</param>
        /// <param name="context">контекст сериализации</param>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // Writes the base data first, then the three properties under the keys the
            // serialization constructor reads back.
            base.GetObjectData(si, context);
            si.AddValue(
                ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Objects), Objects);
            si.AddValue(
                ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), Period);
            si.AddValue(
                ReflectionUtility.GetMemberName<AveragingStep>(() => AveragingStep), AveragingStep);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Set up supported report formats in this method 
        /// </summary>
        /// <returns>Получить список поддерживаемых форматов</returns>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            // PDF is the only format offered, matching the constructor's default.
            return new[] {
                ReportFormat.Pdf,
            };
        }


        /// <summary>
        /// Метод для инициализации дополнительных данных, необходимых для генерации вьюшки
        /// </summary>
        /// <param name="data">Интерфейс доступа к данным</param>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // A new report with no selection gets no preloaded tree. A saved one gets the type
            // level, with branches expanded down to its selected ids.
            data.Add("ObjectEventsTree", Objects != null ? getAvailableObjects() : null);
            // The keys match the method names given in the TreeView attribute (LoadOnDemandMethod,
            // SearchMethod).
            data.Add("GetObjectsChildren", new Func<string, IEnumerable<SelectTreeItem2>>(GetObjectsChildren));
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.Period2Options);
            // Passed as a delegate so the dropdown can be rebuilt whenever the period type
            // changes.
            data.Add(AVERAGINGSTEP_VIEWDATA_KEY, new Func<string, IEnumerable<SelectListItem>>(selectSteps));
            data.Add("FindObjects", new Func<string, IEnumerable<SelectTreeItem2>>(FindObjects));
        }

        /// <summary>
        /// Maps a period type name to the averaging steps allowed for it. For example,
        /// "Within_Week" yields Minute and OneMonth. If the name does not parse, myPeriod holds the
        /// enum's default value and the branches below decide from that.
        /// </summary>
        protected IEnumerable<SelectListItem> selectSteps(string period)
        {
            DRAREREX.Intellect.DataTypes.DatePeriodType myPeriod;
            Enum.TryParse(period, out myPeriod);

            // Only used by the fallback when no branch matched.
            var all = Enum.GetValues(typeof(AveragingStep)).Cast<AveragingStep>().ToArray();
            var selected = new List<AveragingStep>();
            // Each branch lists the steps for its group of period types; the order of Add calls is
            // the order shown in the dropdown.
            if (DatePeriodType.Static == myPeriod
                || DatePeriodType.Current == myPeriod
                || DatePeriodType.Last == myPeriod
                || DatePeriodType.Prev == myPeriod)
            {
                selected.Add(AveragingStep.OneHour);
                selected.Add(AveragingStep.OneDay);
                selected.Add(AveragingStep.OneWeek);
            }
            else if (DatePeriodType.Within_Month == myPeriod
                || DatePeriodType.Within_Year == myPeriod
                || DatePeriodType.Within_Day == myPeriod)
            {
                selected.Add(AveragingStep.OneHour);
            }
            else if (DatePeriodType.UserDefinedPeriod == myPeriod
                || DatePeriodType.SpecificDay == myPeriod
                || DatePeriodType.On_Day_Shift == myPeriod
                )
            {
                selected.Add(AveragingStep.Minute);
                selected.Add(AveragingStep.FiveDays);
                selected.Add(AveragingStep.ThreeDays);

            }
            else if (DatePeriodType.CurrentWeek == myPeriod
                || DatePeriodType.LastWeek == myPeriod
                || DatePeriodType.Within_Week == myPeriod)
            {
                selected.Add(AveragingStep.Minute);
                selected.Add(AveragingStep.OneMonth);
            }
            // Any period type not named above gets every step except OneMonth, Undefined and
            // Second.
            if (selected.Count == 0)
                selected = all.Where(q => q != AveragingStep.OneMonth && q != AveragingStep.Undefined && q != AveragingStep.Second).ToList();

            // Label text is looked up in PluginResources by the enum name, and the entry equal to
            // the current AveragingStep is marked selected.
            return selected.Select(f =>
                new SelectListItem
                {
                    Text = PluginResources.ResourceManager.GetString(f.ToString(), Resources.Resources.Culture),
                    Value = f.ToString(),
                    Selected = Equals(f, AveragingStep)
                }
            ).ToList();
        }

        /// <summary>
        /// Returns the ids a scheduled report needs to re-check its tree, each with its parent ids.
        /// "CAM:1|MOTION" gives "CAM" and "CAM:1", "CAM:2" gives "CAM" and "CAM:2", and "CAM" gives
        /// "CAM"; Distinct drops repeats. Objects must not be null, since the loop enumerates it.
        /// </summary>
        public List<string> GetListSelectedObjects()
        {
            var list = new List<string>();
            foreach (var type in Objects)
            {
                if (!type.Contains("|"))
                {
                    if (type.Contains(":"))
                    {
                        var parts = type.Split(':');
                        list.Add(parts[0]);
                        list.Add(type);
                    }
                    else
                        list.Add(type);
                }
                else
                {
                    // For event ids, only the type and object parts are added, not the full event
                    // id.
                    var parts = type.Split('|');
                    var part2 = parts[0].Split(':');
                    list.Add(part2[0]);
                    list.Add(parts[0]);
                }
            }
            return list.Distinct().ToList();
        }
        #endregion

        /// <summary>
        /// Tree loader. "#" returns the type level, "TYPE:ID" returns that object's event leaves,
        /// and anything else is treated as a type name and returns its objects.
        /// </summary>
        public IEnumerable<SelectTreeItem2> GetObjectsChildren(string type)
        {
            if (type == "#")
                return getAvailableObjects().ToList();
            // Event leaves get ids "TYPE:ID|ACTION", one for each event defined for the type. They
            // start checked when there is no saved selection, and otherwise only if the exact id
            // was saved. The result is a lazy query, evaluated when enumerated.
            if (type.Contains(":"))
            {
                var parts = type.Split(':');
                return
                    SharedFunctionality.CommonObjects.GetInstance().Events.Where(s => s.ObjectType == parts[0]).Select(c => new SelectTreeItem2
                    {
                        text = c.Name,
                        id = (type + "|" + c.Action),
                        type = ("notification"),
                        children = null,
                        state = new Dictionary<string, bool> { { "selected", Objects != null ? Objects.Contains(type + "|" + c.Action) : true } }
                    });
            }
            // An object node is expanded at once through a recursive call when a saved id contains
            // its "TYPE:ID". Otherwise children is true, which leaves it to load on demand. PERSON
            // objects show their id in brackets after the name.
            return
                SharedFunctionality.CommonObjects.GetInstance().ObjectNames.Where(q => q.Objtype == type).Select(
                    i => new SelectTreeItem2
                    {
                        text = type == "PERSON" ? string.Format("{0}   ({1})", i.Name, i.Objid) : i.Name,
                        id = (i.Objtype + ":" + i.Objid),
                        children = Objects != null && Objects.Any(x => x.Contains(i.Objtype + ":" + i.Objid)) ? GetObjectsChildren(i.Objtype + ":" + i.Objid) : (object)true,
                        state = new Dictionary<string, bool> { { "selected", Objects != null && Objects.Contains(i.Objtype + ":" + i.Objid) } }
                    }).ToList();
        }
        /// <summary>
        /// Search by substring of the object name (case-sensitive String.Contains). Objects without
        /// a name are skipped. Matches are grouped under their type, each object gets every event
        /// of its type as leaves, and nothing starts checked.
        /// </summary>
        public IEnumerable<SelectTreeItem2> FindObjects(string searchStr)
        {
            var filter = SharedFunctionality.CommonObjects.GetInstance().ObjectNames.Where(q => q.Name != null && q.Name.Contains(searchStr)).ToList();
           
            var groups = filter.GroupBy(g => g.Objtype).ToList();
            var objects = new List<SelectTreeItem2>();
            foreach (var objGroup in groups)
            {
                var objectType = objGroup.Key;

                // The type's display name comes from SingleOrDefault, so each found type must
                // appear exactly once in ObjectTypes.
                var objNode = new SelectTreeItem2
                {
                    text = SharedFunctionality.CommonObjects.GetInstance().ObjectTypes.SingleOrDefault(s => s.Objtype == objectType).Name,
                    id = objectType,
                    state = new Dictionary<string, bool> { { "selected", false } },
                };
                var objects1 = new List<SelectTreeItem2>();
                foreach (IIntellectObject obj in objGroup)
                    objects1.Add(new SelectTreeItem2
                    {
                        text = obj.Name,
                        id = (obj.ObjectType + ":" + obj.Id),
                        children = SharedFunctionality.CommonObjects.GetInstance().Events.Where(q => q.ObjectType == obj.ObjectType).Select(s => new SelectTreeItem2
                        {
                            id = (obj.ObjectType + ":" + obj.Id + "|" + s.Action),
                            text = s.Name,
                            children = null,
                            type = "notification",
                            state = new Dictionary<string, bool> { { "selected", false } }
                        }).ToList(),
                        state = new Dictionary<string, bool> { { "selected", false } },
                    });
              
                objNode.children = objects1;
                objects.Add(objNode);
            }
            return objects;
        }

        /// <summary>
        /// Builds the top level: one node per object type, sorted by display name. A type is
        /// expanded when a saved id contains "TYPE:", and it is checked when there is no saved
        /// selection or the type itself was saved.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getAvailableObjects()
        {
            return SharedFunctionality.CommonObjects.GetInstance().ObjectTypes.Select(d => new SelectTreeItem2
            {
                id = (d.Objtype),
                text = d.Name,
                children = Objects != null && Objects.Any(x => x.Contains(d.Objtype + ":")) ? GetObjectsChildren(d.Objtype) : (object)true,
                state = new Dictionary<string, bool> { { "selected", Objects != null ? Objects.Contains(d.Objtype) : true } }
            }).OrderBy(s => s.text).ToList();
        }

        /// <summary>
        /// Expands the selection into event ids for the storage queries. Given "CAM", storage
        /// objects 1 and 2, and events MOTION and ALARM, it gives "CAM:1|MOTION", "CAM:1|ALARM",
        /// "CAM:2|MOTION" and "CAM:2|ALARM". "CAM:1" gives "CAM:1|MOTION" and "CAM:1|ALARM". Event
        /// ids pass through unchanged, and overlapping selections are not deduplicated.
        /// </summary>
        protected IEnumerable<string> getSelectedObjectsAndEvents()
        {
            var ids = new List<string>();
            foreach (var type in Objects)
            {
                if (!type.Contains("|"))
                {
                    if (type.Contains(":"))
                    {
                        var parts = type.Split(':');
                        ids.AddRange(
                            SharedFunctionality.CommonObjects.GetInstance().Events.Where(s => s.ObjectType == parts[0]).Select(s => type + "|" + s.Action)
                            );
                    }
                    else
                    {
                        // Objects are read from the storage, while events come from the shared
                        // lists, filtered by each object's own type.
                        var objects = _storage.GetObjectsByType(type);
                        foreach (var obj in objects)
                        {
                            ids.AddRange(
                           SharedFunctionality.CommonObjects.GetInstance().Events.Where(s => s.ObjectType == obj.ObjectType).Select(s => type + ":" + obj.Id + "|" + s.Action)
                           );
                        }
                    }
                }
                else
                    ids.Add(type);
            }

            return ids;
        }

        #region GenerateReports
        /// <summary>
        /// Hourly charts label with date and time, and all other steps with a short date; the
        /// result goes to the template as RecommendedFormat.
        /// </summary>
        private string chooseFormat()
        {
            if (AveragingStep == AveragingStep.OneHour)
                return "DateAndTime";
            else
                return "DateShort";
        }

        /// <summary>
        /// Создает отчет по списку объектов
        /// </summary>
        /// <param name="generateDate">дата генерации отчета</param>
        /// <returns>Информация о шаблоне</returns>
        public IDictionary<string, object> GetReportData(DateTime generateDate, out TemplateParameters parameters, out string filePathResourceName)
        {
            // Both bounds come from the same generation date, so relative periods resolve against
            // the moment of generation.
            _generateDate = generateDate;
            DateTime beginDate = Period.GetFrom(generateDate);
            DateTime endDate = Period.GetTo(generateDate);
            var myPeriod = Period.CurrentPeriodType;
            parameters = new TemplateParameters { CurrentDate = beginDate, StartDate = beginDate, EndDate = endDate, RecommendedFormat = chooseFormat() };


            filePathResourceName = SHARP_SHOOTER_TEMPLATE_RESOURCE;

            // Grouping code for the storage queries: OneHour gives 1, OneMonth gives 3, and every
            // other step gives 2. The same value goes to both queries so the chart and the table
            // agree.
            int aeDivider = 0;
            if (AveragingStep == AveragingStep.OneHour)
                aeDivider = 1;
            else if (AveragingStep == AveragingStep.OneMonth)
                aeDivider = 3;
            else
                aeDivider = 2;

            var objects = getSelectedObjectsAndEvents();

            // The row list feeds the chart, and the data set's first table feeds the template
            // table, renamed "Data" to match the template's binding.
            List<ObjectEvents> actions = _storage.GetGraphicalProtocolReportData(beginDate, endDate, objects, aeDivider);
            DataSet data = _storage.GetGraphicalDataSet(beginDate, endDate, objects, aeDivider);
            data.Tables[0].TableName = "Data";
            //Handing over data to PS Reporting Engine
            IDictionary<string, object> templateParams = new Dictionary<string, object>
                            {
                                {"MainData", new TupleDataHolder<string, DataTable>(
                                    GetImageChart(actions, beginDate, endDate), data.Tables[0])},
                                {"NoData", new ConditionalDataHolder<bool, string>(actions.Count()==0 , Resources.Resources.NoData)},
                                {"VersionData", new SimpleDataHolder<string>(GetProductVersion())},
                                {"Parameters", parameters },
                            };
            return templateParams;
        }

        /// <summary>
        /// Renders the rows as stacked columns, one series per object and event, and returns a
        /// base64 PNG. daysCount is taken before start is moved, so it reflects the requested
        /// period.
        /// </summary>
        public string GetImageChart(List<ObjectEvents> actions, DateTime start, DateTime end)
        {
            var intervalType = DateTimeIntervalType.Days;
            int barWidth = 40;
            var intervalSteps = 1;
            var daysCount = (end - start).Days;
            float fontSize = 8f;
            // The axis minimum is moved back by one step and IntervalOffset is 1, so the first
            // label falls on the original start. Hourly charts use narrower 25-pixel bars. Daily
            // charts use 30-pixel bars above 14 days and a 7pt label font above 24 days. Monthly
            // charts keep 40 pixels and 8pt.
            if (AveragingStep == AveragingStep.OneHour)
            {
                intervalType = DateTimeIntervalType.Hours;
                start = start.AddHours(-1);
                barWidth = 25;
            }
            else if (AveragingStep == AveragingStep.OneMonth)
            {
                intervalType = DateTimeIntervalType.Months;
                start = start.AddMonths(-1);
            }
            else
            {
                intervalType = DateTimeIntervalType.Days;
                start = start.AddDays(-1);
                barWidth = daysCount <= 14 ? 40 : 30;
                fontSize = daysCount <= 24 ? 8f : 7f;
            }
            // The base size is 820 by 578 pixels; the height grows below when there are many
            // series.
            var chart = new Chart();
            chart.Width = 820;
            chart.Height = 578;
            var ca = new ChartArea();

            ca.AxisY.Title = Resources.Resources.Count;
            ca.BackColor = Color.White;
            ca.BackSecondaryColor = Color.LightSteelBlue;
            ca.BackGradientStyle = GradientStyle.DiagonalRight;

            ca.AxisY.TitleFont = new Font("Times New Roman", 12);
            ca.AxisX.TitleFont = new Font("Times New Roman", 12);
            ca.AxisX.LabelAutoFitMaxFontSize = 12;

            // X values are DateTime, so the axis limits are given as OLE automation dates.
            ca.AxisX.Maximum = end.ToOADate();
            ca.AxisX.Minimum = start.ToOADate();
          

            ca.AxisX.LabelStyle.Format = GetFormatAsix(intervalType);
            ca.AxisX.Interval = intervalSteps;
            ca.AxisX.IntervalType = intervalType;
            ca.AxisX.IntervalOffset = 1.0f;
            ca.AxisX.MajorGrid.LineColor = Color.LightSlateGray;
            ca.AxisY.MajorGrid.LineColor = Color.LightSlateGray;
            chart.ChartAreas.Add(ca);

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

            // Shows the text when there are no rows or every count is zero. X and Y are in the
            // chart's 0–100 relative coordinates, which puts the text near the middle.
            if (actions.Count() == 0 || actions.Any(x => x.count > 0) == false)
            {
                var nodata = new TextAnnotation();
                nodata.X = 50;
                nodata.Y = 50;
                nodata.Text = Resources.Resources.NoData;
                chart.Annotations.Add(nodata);
            }

            // Threshold for value labels, using integer division. A total of 250 gives 250 / 100 *
            // 2 = 4, so only counts above 4 are labeled. Any total under 100 gives 0, so every
            // non-zero count is labeled.
            int valuable = 1;
            if (actions.Count() > 0)
                valuable = actions.Sum(x => x.count) / 100 * 2;
            foreach (var a in actions)
            {
                // Rows with the same type, id and action append to one series. Series drawn at the
                // same X value stack on each other.
                var seriesName = string.Format("{0}{1}{2}", a.objtype, a.objid, a.action);
                Series series;
                if (chart.Series.Any(t => t.Name == seriesName))
                {
                    series = chart.Series[seriesName];
                }
                else
                {
                    series = new Series
                    {
                        ChartType = SeriesChartType.StackedColumn,
                        YValueType = ChartValueType.Int32,
                        XValueType = ChartValueType.DateTime,
                        Name = seriesName,
                        Legend = "Legend1",
                        LegendText = (string.Format("{0} {1}", a.objtypename, a.description))
                    };
                    chart.Series.Add(series);
                    // The custom drawing properties are set once, when the series is first
                    // created.
                    chart.Series[seriesName]["PixelPointWidth"] = barWidth.ToString();
                    chart.Series[seriesName]["BarLabelStyle"] = "Center";
                    chart.Series[seriesName]["DrawingStyle"] = "Cylinder";
                    chart.Series[seriesName]["ShowMarkerLines"] = "true";
                }
                var p = new DataPoint();
                p.SetValueXY(a.gdate, new object[] { a.count });
                // A zero count becomes an empty point, so no column is drawn for it.
                p.IsEmpty = a.count == 0;
                p.IsValueShownAsLabel = (a.count > valuable);
                p.Font = new Font("Times New Roman", fontSize);
                series.Points.Add(p);
            }
            // With more than six series the height is raised to 820 so the bottom legend has room.
            if (chart.Series.Count() > 6)
                chart.Height = 820;
            // The PNG bytes are returned as base64 text so the template can embed the image.
            using (var stream = new MemoryStream())
            {
                chart.SaveImage(stream, ChartImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Defaults to the report's display name; subclasses may override it.
        /// </summary>
        public virtual string GetDocumentTitle()
        {
            return DisplayName;
        }
        /// <summary>
        /// Resolves the resource name to a template key, loads the template through
        /// LocalizationHelper and renders it with the report data. Slashes in the document name
        /// become dashes, so "A/B" becomes "A-B".
        /// </summary>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            TemplateParameters parameters;
            string filePathMetadataName;
            var reportData = GetReportData(generateDate, out parameters, out filePathMetadataName);
            var templateKey = Resources.Resources.ResourceManager.GetString(filePathMetadataName);
            string sharpShooterTempate = LocalizationHelper.GetTemplateContent(templateKey);

            // The renderer is disposed once rendering is done; the returned source is exported
            // later by generate.
            using (var reportHelper = new ReportDocumentRenderer())
            {
                var reportSource = reportHelper.RenderDocument(sharpShooterTempate, reportData);
                reportSource.Document.Name = DisplayName.Replace('/', '-');
                return reportSource;
            }
        }

        /// <summary>
        /// Rebuilds all data for the given date each time it is called, then exports it in the
        /// format named by reportFormat.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var report = GetReportSource(generateDate);
            generate(stream, report, reportFormat.Name);
        }

        /// <summary>
        /// Reads an embedded text resource whose name is the fixed namespace prefix followed by
        /// templateKey. If no resource has that name, the stream is null and the StreamReader
        /// constructor throws.
        /// </summary>
        public static string GetTemplateContent(string templateKey)
        {
            var prefix = string.Format("DRAREREX.Reporting.PeopleCounterPlugin.{0}", templateKey);
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream(prefix);
            return new StreamReader(stream).ReadToEnd();
        }

        private static void generate(Stream stream, IReportSource reportSource,
            string exportFormat)
        {
            var exporter = new ReportExporter();
            exporter.Export(reportSource.Document, stream, exportFormat);
        }
        #endregion

        /// <summary>
        /// Maps period types to a grouping value: Static, Current and Last give 1, the three week
        /// types give 3, and all others give 2.
        /// </summary>
        private int getFilterValue(DatePeriodType period)
        {
            switch (period)
            {
                case DatePeriodType.Static:
                    return 1;
                case DatePeriodType.Current:
                    return 1;
                case DatePeriodType.Last:
                    return 1;
                case DatePeriodType.CurrentWeek:
                    return 3;
                case DatePeriodType.LastWeek:
                    return 3;
                case DatePeriodType.Within_Week:
                    return 3;
                default:
                    return 2;
            }
        }
    }
}
