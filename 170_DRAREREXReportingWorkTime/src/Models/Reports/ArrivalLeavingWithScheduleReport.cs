/*
 * Builds the worktime report of arrivals and leavings against a chosen schedule, for a date period
 * of at most 31 days. Schedules are loaded from the storage at construction and offered in a
 * required dropdown, and the selected schedule id is kept through serialization and the view
 * model. Generate renders a template and exports it for every format except Xlsx. For Xlsx it lays
 * out a spreadsheet by hand: one column per schedule day, between the name and post columns and
 * three closing total columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;

using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;

using System.Data;
using System.Xml.Serialization;
using DRAREREX.Reporting.Plugin.Helpers;

using Newtonsoft.Json;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;



namespace DRAREREX.Reporting.WorkTime.Models.Reports
{

    /// <summary>
    /// The report is serialized field by field through GetObjectData and the protected constructor,
    /// so both must change together when state is added.
    /// </summary>
    [Serializable, ReportMetadata(Name = REPORT_NAME, Guid = "C423D017-21A5-4FE0-A2CE-2E60C4897E02")]
    internal class ArrivalLeavingWithScheduleReport : BaseURVReport
    {
        #region Constants

        public const string REPORT_NAME = "Worktime/ArrivalLeavingWithScheduleReport";
        private const string TEMPLATE = "Templates.arrival_leaving_with_schedule_extended_report.rst";

        /// <summary>
        /// The same key links the dropdown attribute on WorkSchedule to the items added in
        /// InitializeAdditionalViewData; if the two differ, the list would not be found.
        /// </summary>
        private const string SCHEDULE_VIEWDATA_KEY = "ScheduleId";
        /// <summary>
        /// Threshold for the deviation highlight in the Xlsx rows: 14400 seconds is 4 hours.
        /// </summary>
        private const int OVERCOME_IN_SECONDS = 14400;

        #endregion

        #region Fields

        private IWorkTimeStorage _storage;
        /// <summary>
        /// Loaded once per instance in each constructor and only read afterwards, to fill the
        /// schedule dropdown.
        /// </summary>
        private IEnumerable<ISchedule> _schedules;

        #endregion

        #region Properties

        /// <summary>
        /// Идентификатор расписания
        /// </summary>
        [Display(Name = "Schedule", ResourceType = typeof (Resources))]
        [DropDownListView(ViewDataKey = SCHEDULE_VIEWDATA_KEY, IsRequired = true)]
        public string WorkSchedule { get; set; }

        #endregion

        #region Construct

        public ArrivalLeavingWithScheduleReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
            // Caps the selectable period at 31 days, which keeps the Xlsx sheet to at most about
            // 31 day columns.
            this.Period.MaxCountDays = 31;

            sectionReport = PluginType.WorkTime;

            _schedules = _storage.GetSchedules();
        }

        protected ArrivalLeavingWithScheduleReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            sectionReport = PluginType.WorkTime;
            // The streaming context must carry the storage. Any other object makes the cast throw,
            // and a null context leaves _storage null, so GetSchedules below then fails.
            _storage = (IWorkTimeStorage)context.Context;
            this.Period.MaxCountDays = 31;

            // The member name used here must match the one written in GetObjectData, or
            // deserialization will not find the value.
            WorkSchedule = (string)info.GetValue(ReflectionUtility.GetMemberName(() => WorkSchedule), typeof(string));

            _schedules = _storage.GetSchedules();

        }

        #endregion

        #region Serialization

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => WorkSchedule), this.WorkSchedule);
        }

        #endregion

        #region Overrides

        protected override void InitializeAdditionalViewData(DRAREREX.Reporting.Plugin.AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // Each schedule becomes one dropdown item, and the one whose Id equals the current
            // WorkSchedule is marked selected.
            data.Add(SCHEDULE_VIEWDATA_KEY, _schedules.Select(sch => new SelectListItem()
            {
                Text = sch.Name,
                Value = sch.Id,
                Selected = sch.Id == WorkSchedule
            }).ToArray());
        }

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var retVal = new BaseReportViewModel();

            retVal.ReportName = REPORT_NAME;

            retVal.Values = new Dictionary<string, object>();
            // The ids are joined with commas and split on commas in SetReportViewModel, so the
            // round trip holds only for ids without commas.
            retVal.Values.Add("PersonsOrDepartments", string.Join(",", PersonsOrDepartments));
            // The sortable "s" format keeps the dates readable by the DateTime.Parse calls in
            // SetReportViewModel.
            retVal.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            retVal.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            retVal.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            retVal.Values.Add("WorkSchedule", WorkSchedule);
            // The model is serialized before Report is assigned, so the JSON holds the name and
            // values but not the rendered source.
            retVal.Json = JsonConvert.SerializeObject(retVal);

            retVal.Report = GetReportSource(generateDate);

            return retVal;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            // This reverses GetReportModel and expects all five keys; a missing key throws
            // KeyNotFoundException.
            this.PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            this.Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            this.Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            // The period type is parsed ignoring case, so "month" and "Month" give the same value.
            this.Period.CurrentPeriodType =
                (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
            this.WorkSchedule = model.Values["WorkSchedule"].ToString();
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            //устанавливаем даты
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // The storage returns the data set for the template; only the row count of its first
            // table is checked here, to choose the empty-data message.
            DataSet data = _storage.GetArrivalLeavingWithScheduleReportData(GetListSelectedPersons(), from, to, WorkSchedule);

            IDictionary<string, object> variables = new Dictionary<string, object>
            {
                {"MainData", data},
                {"VersionData", new {Version = this.GetProductVersion()}},
                {
                    "Parameters", new TemplateParameters
                    {
                        CurrentDate = DateTime.Now,
                        StartDate = from,
                        EndDate = to,
                        MessageIfEmpty = data.Tables[0].Rows.Count == 0 
                            ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") 
                            : "",
                    }
                }
            };

            IReportSource source;

            // The renderer is disposed when rendering ends, and the rendered source is returned
            // after that.
            using (var rpt = new ReportDocumentRenderer())
            {
                source = rpt.RenderDocument(LocalizationHelper.GetTemplateContent(TEMPLATE), variables);
                source.Document.Name = getDocumentTitle();
            }

            return source;
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // A flags combination: only these four period types are offered for this report.
            return DatePeriodType.UserDefinedPeriod | DatePeriodType.CurrentDay | DatePeriodType.LastDay | DatePeriodType.Month;
        }

        /// <summary>
        /// Генерация ширин столбцов
        /// </summary>
        private List<int> _getColumnWidth(int dataColumnsCount = 1)
        {
            //имя
            var retVal = new List<int> { 30, 30 };//H	Н
            // Adds one narrow column per schedule day between the two name columns and the three
            // total columns, e.g. 3 days gives 30,30,10,10,10,30,30,30.
            for (int i = 0; i < dataColumnsCount; ++i)
                retVal.Add(10);
            retVal.AddRange(new List<int> {
                30,//Итого	 
                30,//Норма   
                30//Отклонение
            });

            return retVal;
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            //устанавливаем даты
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // Xlsx skips the template and builds the sheet cell by cell; all other formats go
            // through the rendered document and the exporter.
            if (reportFormat != ReportFormat.Xlsx)
            {
                var source = GetReportSource(generateDate);

                var exporter = new ReportExporter();
                exporter.Export(source.Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, GetListSelectedPersons(), this.WorkSchedule, from, to);
            }
        }

        /// <summary>
        ///Формирует отчёт "Опоздания-уходы с расписанием" в формате "xlsx" 
        /// </summary>
        public void generateReportXlsxTable(Stream stream, List<string> personsIds, string scheduleId, DateTime from, DateTime to)
        {
            // The data set must contain a "Schedule" table with one row per day, a "Person" table,
            // and a "Person2Data" relation from each person to that person's daily rows.
            DataSet data = _storage.GetArrivalLeavingWithScheduleReportData(personsIds, from, to, scheduleId);


            // The number of schedule rows sets the count of day columns in every row below, and
            // also the widths and merges.
            int scheduleDaysCount = data.Tables["Schedule"].Rows.Count;

            //генерим длину колонок

            List<int> columnsWidth = _getColumnWidth(scheduleDaysCount); 

            // The creator writes into the caller's stream and is disposed at the end of the block,
            // after all rows are added.
            using (var creator = new OpenXmlCreator(stream
            , SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data")
            , columnsWidth
            ))
            {

                /*first header row*/
                creator.OpenRow();
                creator.addMergeCellElement(1, 0, scheduleDaysCount);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
                creator.CloseRow();

                /*second header row*/
                creator.OpenRow();
                creator.AddCell(
                    string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)),
                    13,
                    scheduleDaysCount
                );
                creator.CloseRow();

                /*sheculde plan row*/
                creator.OpenRow();
                // A blank cell with span argument 2 sits over the name and post columns, so the
                // daily schedule times line up with their day headers.
                creator.AddCell("", 0, 2);
                // Sums the planned seconds over all days. A day with a null ScheduleTime adds
                // nothing and shows an empty cell, but still takes its column.
                int totalScheduleTime = 0;
                foreach (DataRow row in data.Tables["Schedule"].Rows)
                {
                    int? workTime = row.Field<int?>("ScheduleTime");
                    string timeStr = "";
                    if (workTime.HasValue)
                    {
                        totalScheduleTime += workTime.Value;
                        timeStr = OperationsDateTime.ToTimeString(workTime.Value);
                    }
                    creator.AddHeaderCell(timeStr, 9, 1);
                }
                creator.AddCell(OperationsDateTime.ToTimeString(totalScheduleTime), 9, 1);
                creator.CloseRow();

                /*Row with columns descriptions*/
                creator.OpenRow();
                creator.AddHeaderCell(ReportBase.T("GridColumn", "FullName"), 9, 1);
                creator.AddHeaderCell(ReportBase.T("GridColumn", "Post"), 9, 1);
                foreach (DataRow row in data.Tables["Schedule"].Rows)
                {
                    string dayStr = "";
                    DateTime? dayTime = row.Field<DateTime?>("Day");
                    if (dayTime.HasValue)
                    {
                        // Day of month and the current culture's short weekday name on two lines,
                        // e.g. "5" over "Mon".
                        dayStr = string.Format("{0}\n{1}", dayTime.Value.Day, System.Globalization.DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(dayTime.Value.DayOfWeek));
                    }
                    creator.AddHeaderInlineCell(dayStr, 9, 1);
                }
                creator.AddCell(ReportBase.T("GridColumn", "Total"), 9, 1);
                creator.AddCell(ReportBase.T("GridColumn", "Norm"), 9, 1);
                creator.AddCell(ReportBase.T("GridColumn", "Deviation"), 9, 1);
                creator.CloseRow();


                // Each person gets one data row, styled by how far the two totals are apart.
                foreach (DataRow personRow in data.Tables["Person"].Rows)
                {
                    // totalWorkTime reads the TotalScheduleTime column and normTime reads
                    // TotalWorkTime. A null value in either becomes 0.
                    int totalWorkTime = personRow.Field<int?>("TotalScheduleTime").HasValue ? Convert.ToInt32(personRow.Field<int?>("TotalScheduleTime").Value) : 0;
                    int normTime = personRow.Field<int?>("TotalWorkTime").HasValue ? Convert.ToInt32(personRow.Field<int?>("TotalWorkTime").Value) : 0;
                    // Positive when normTime exceeds totalWorkTime, e.g. 28800 - 25200 = 3600.
                    int deviation = normTime - totalWorkTime;
                    // Style 11 is used within 4 hours either way and style 19 beyond that; e.g. a
                    // deviation of 3600 gets 11, and one of -18000 gets 19.
                    int cellsStyle = Math.Abs(deviation) <= OVERCOME_IN_SECONDS ? 11 : 19;

                    creator.OpenRow();

                    creator.AddCell(personRow["Name"].ToString(), cellsStyle, 1);
                    creator.AddCell(personRow["Post"].ToString(), cellsStyle, 1);

                    // Adds one cell per child row. The cells line up with the day headers only
                    // when each person has exactly one child row per schedule row, in the same
                    // order.
                    foreach (var childRow in personRow.GetChildRows("Person2Data"))
                    {
                        DateTime? start = childRow.Field<DateTime?>("Start");
                        DateTime? end = childRow.Field<DateTime?>("End");
                        string startStr = start.HasValue ? start.Value.ToString("HH:mm") : "---";
                        string endStr = end.HasValue ? end.Value.ToString("HH:mm") : "---";
                        string worktimeStr = "---";

                        // A duration is shown only when both times exist, using the hours
                        // component and two-digit minutes; e.g. 09:00 to 17:45 shows 8:45.
                        if (start.HasValue && end.HasValue)
                        {
                            var worktime = end.Value - start.Value;
                            worktimeStr = worktime.Hours + ":" + worktime.Minutes.ToString("00");
                        }
                        creator.AddInlineCell(string.Format("{0}\n{1}\n------\n{2}", startStr, endStr, worktimeStr), cellsStyle, 1);
                    }

                    // Following the header order, the Total column gets normTime and the Norm
                    // column gets totalWorkTime.
                    creator.AddCell(OperationsDateTime.ToTimeString(normTime), cellsStyle, 1);
                    creator.AddCell(OperationsDateTime.ToTimeString(totalWorkTime), cellsStyle, 1);
                    // The minus sign goes before the absolute deviation when totalWorkTime is
                    // below normTime, e.g. 25200 against 28800 prints the 3600-second value with a
                    // leading "-".
                    string belowZeroSign = totalWorkTime < normTime ? "-" : "";
                    creator.AddCell(string.Format("{0}{1}", belowZeroSign, OperationsDateTime.ToTimeString(Math.Abs(deviation)) ), cellsStyle, 1);
                    creator.CloseRow();
                }
            }
        }


        #endregion
    }
}
