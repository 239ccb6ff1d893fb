/*
 * Builds an arrival and leaving report for the selected persons over the report period, in one of
 * two views. The default view reads per-day records from the WorkTimeStorageNew singleton and
 * turns them into Monday-to-Sunday WorkWeek rows or a flat, name-ordered WorkDay list. The
 * alternate view takes a DataSet from the injected storage and widens a period longer than seven
 * days to a whole calendar month. Generate either renders a template with ReportDocumentRenderer
 * and exports it, or, for Xlsx, writes rows directly with OpenXmlCreator. The Latecomers and
 * AlternateView flags drive template choice and late-time annotation, and both are kept across
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Reporting.WorkTime.ViewModels;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;


namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    /// <summary>
    /// The two public flags are written by GetObjectData under "WithLate" and "AlternateViews" and
    /// read back under the same keys by the protected constructor, so these key pairs must stay in
    /// step.
    /// </summary>
    [ReportMetadata(Name = REPORT_NAME, Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0860")]
    [Serializable]
    internal class ArrivalReport : BaseURVReport
    {
        /// <summary>
        /// Besides naming the report in its metadata, this constant is the key for the localized
        /// title in the "Menu" section that both Xlsx layouts write in their first row.
        /// </summary>
        public const string REPORT_NAME = "Worktime/ArrivalReport";
        /// <summary>
        /// _getReportSource picks one of these four templates. The two "new" templates serve the
        /// default view, without and with latecomers. The two old ones serve the alternate view,
        /// for short periods and for month periods.
        /// </summary>
        private const string TEMPLATE1 = "Templates.arrival_report_new.rst";
        private const string TEMPLATE2 = "Templates.arrival_report_new_with_late.rst";
        private const string TEMPLATE_OLD1 = "Templates.arrival_report.rst";
        private const string TEMPLATE_OLD2 = "Templates.arrival_report_month.rst";

        /// <summary>
        /// Read only by the alternate view and its Xlsx table. The default view uses
        /// WorkTimeStorageNew.GetInstance() instead. After deserialization it comes from the
        /// streaming context, and a null context leaves it null.
        /// </summary>
        private IWorkTimeStorage _storage;

        /// <summary>
        /// ViewDataKey "Late" matches the key added in InitializeAdditionalViewData. When set, the
        /// flag selects TEMPLATE2, reaches the template as Settings.Latecomers, and adds late
        /// annotations to the default Xlsx cells.
        /// </summary>
        [LocalizedDisplayName("WithLate")]
        [PropertyEditor(TemplateName = "Boolean", ViewDataKey = "Late")]
        public bool Latecomers { get; set; }

        /// <summary>
        /// When set, data comes from _storage as a DataSet, a period longer than seven days is
        /// widened to a calendar month, and Xlsx output goes through generateReportXlsxTable2.
        /// </summary>
        [PropertyEditor(TemplateName = "Boolean", ViewDataKey = "AlternateViews")]
        [LocalizedDisplayName("AlternateView")]
        public bool AlternateView { get; set; }

        public ArrivalReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
            sectionReport = PluginType.WorkTime;
        }

        /// <summary>
        /// The cast fails at run time if the context object does not implement IWorkTimeStorage.
        /// GetBoolean throws when a key is absent, so data serialized without both keys cannot be
        /// restored.
        /// </summary>
        protected ArrivalReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            sectionReport = PluginType.WorkTime;
            _storage = (IWorkTimeStorage)context.Context;
            Latecomers = info.GetBoolean("WithLate");//with late
            AlternateView = info.GetBoolean("AlternateViews");
            sectionReport = PluginType.WorkTime;
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue("WithLate", Latecomers);//with late
            si.AddValue("AlternateViews", AlternateView);
        }

        /// <summary>
        /// The keys here must equal the ViewDataKey values on the two property attributes so the
        /// Boolean editors find their values.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add("Late", Latecomers);
            data.Add("AlternateViews", AlternateView);
        }


        /// <summary>
        /// Returns one WorkWeek per person per calendar week segment. Only persons with at least
        /// one protocol record get rows. Each person's weeks start at the period start, and every
        /// date up to the end is filled, with empty days included.
        /// </summary>
        internal List<WorkWeek> GetArrivalWithLateReportData(DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // One storage call loads every record for the whole period and all selected persons.
            // The loop below looks records up by person and date from this list.
            var protocolData =
                WorkTimeStorageNew.GetInstance().GetArrivalReportData(from, to, GetListSelectedPersons().ToArray());



            List<PersonData> personsList =
                ReportBase.PD.GetPersons(PluginType.WorkTime).Where(x => protocolData.Any(s => s.PersonId == x.Id)).ToList();

            List<WorkWeek> weekList = new List<WorkWeek>();
     
         
            // endtime is only read after nextDay has been set, so its starting value of midnight
            // is never shown.
            DateTime currentDt = from;
            var day = from.Date.DayOfWeek;
            bool nextDay = false;
            var endtime = from.Date.TimeOfDay;

            foreach (var person in personsList)
            {
                int prevLateSeconds = 0;           
                while (currentDt <= to)
                {
                    // A WorkWeek holds the days from currentDt up to Sunday. For example, a period
                    // starting on a Wednesday gives a first week with indexes 3 to 7 and later
                    // weeks starting at index 1.
                    WorkWeek wW = new WorkWeek();
                    wW.PersonId = person.Id;

                    // The day index starts at the weekday number of currentDt (Sunday as 7) and runs
                    // up to 7. A WorkWeek therefore holds the days from currentDt to the end of its
                    // week.
                    day = currentDt.Date.DayOfWeek;                    
                    prevLateSeconds = 0;
                    for (int i = (day == DayOfWeek.Sunday) ? 7 : (int)day; i <= 7; i++)
                    {
                        // This branch uses the end time carried over from an overnight shift that
                        // began on the previous Sunday. It fills the first slot of the new week
                        // with that end time only and zero late seconds.
                        if (nextDay)
                        {
                            wW.FillDay(i, currentDt, null, endtime, 0);
                            nextDay = false;
                            currentDt = currentDt.AddDays(1);
                            continue;
                        }
                        // At most one record is used per person and date. If the storage returns
                        // duplicates, the first one wins.
                        var persoData = protocolData.FirstOrDefault(x => x.PersonId == person.Id && x.Day == currentDt.Date);
                        if (persoData != null && persoData.TimeIn != null &&
                            persoData.TimeIn.Value.Hour > 0 && persoData.Start.TimeOfDay > persoData.TimeIn.Value.TimeOfDay)
                        {
                            // The difference Start minus TimeIn is cut to whole minutes and stored
                            // as seconds. For example, Start 09:15:40 and TimeIn 09:00 give
                            // 00:15:40, which becomes (0*60+15)*60 = 900. A TimeIn in hour 0 is
                            // ignored.
                            var delta = (persoData.Start.TimeOfDay - persoData.TimeIn.Value.TimeOfDay);
                            prevLateSeconds = (delta.Hours * 60 + delta.Minutes) * 60;
                        }                       

                        // A shift whose end falls on a later date is split. The start day gets
                        // only the start time, and the following day, when it has no record of
                        // its own, gets only the end time.
                        if (persoData != null && persoData.End != null && persoData.Start.Date != persoData.End.Value.Date)
                        {
                            wW.FillDay(i, currentDt, persoData.Start.TimeOfDay, null, prevLateSeconds);
                            // This branch applies when the end date is the next date, that date is
                            // within the period, and it is still in this week. The end time goes
                            // into the next slot with the same late seconds, and i and currentDt
                            // move one extra day so that slot is not overwritten. A shift ending
                            // two or more dates later shows only its start.
                            if (currentDt.AddDays(1) <= to && i + 1 <= 7 &&
                                persoData.End.Value.Date == currentDt.AddDays(1).Date &&
                                !protocolData.Any(x => x.PersonId == person.Id && x.Day == currentDt.AddDays(1).Date))
                            {
                                wW.FillDay(i + 1, currentDt.AddDays(1), null, persoData.End.Value.TimeOfDay, prevLateSeconds);
                                currentDt = currentDt.AddDays(1);
                                i++;
                            }
                            else if (currentDt.AddDays(1) <= to &&
                                persoData.End.Value.Date == currentDt.AddDays(1).Date &&
                                !protocolData.Any(x => x.PersonId == person.Id && x.Day == currentDt.AddDays(1).Date))
                            {
                                // The next date is in the following week (i is 7), so the end time
                                // is kept in endtime. The nextDay branch writes it when the next
                                // WorkWeek begins. The flag is only set when the next date is no
                                // later than to, so the same person always consumes it.
                                nextDay = true;
                                endtime = persoData.End.Value.TimeOfDay;
                            }
                        }
                        else if (persoData != null)
                        {
                            wW.FillDay(i, currentDt, persoData.Start.TimeOfDay, (persoData.End != null)? persoData.End.Value.TimeOfDay : (TimeSpan?)null,
                                prevLateSeconds);
                        }
                        else
                        {
                            // A date with no record still gets a slot, with no times and no late
                            // value, so the week keeps its full width.
                            wW.FillDay(i, currentDt, null, null, null);                           
                        }

                        currentDt = currentDt.AddDays(1);
                        prevLateSeconds = 0;
                        // Stopping here leaves the last week short when the period ends before
                        // Sunday. The outer while then ends as well.
                        if (currentDt > to)
                        {
                            break;
                        }                                               
                    }
                    weekList.Add(wW);
                }
                // Each person restarts at the period start, so every person covers the same run of
                // dates.
                currentDt = from;
            }

            return weekList;
        }

        /// <summary>
        /// Returns only days that have records, plus next-day end entries for overnight shifts.
        /// Persons are ordered by FullName and days are ascending within each person.
        /// generateReportXlsxTable relies on both orders for its layout.
        /// </summary>
        private List<WorkDay> _getWorkDays(DateTime startDate, DateTime endDate, List<string> personsIds)
        {
            var protocolData =
                WorkTimeStorageNew.GetInstance().GetArrivalReportData(startDate, endDate, personsIds.ToArray());



            // Person ids are compared as strings here. Persons with no records in the range are
            // dropped, so each listed person has at least one WorkDay.
            List<PersonData> personsList =
                ReportBase.PD.GetPersons(PluginType.WorkTime).Where(x => protocolData.Any(s => s.PersonId == x.Id.ToString())).ToList();
            personsList = personsList.OrderBy(o => o.FullName).ToList();

            List<WorkDay> fullData = new List<WorkDay>();
            DateTime currentDt = startDate;
            int lateSeconds = 0;
            foreach (var person in personsList)
            {
                lateSeconds = 0;
                while (currentDt <= endDate)
                {
                    // The late seconds are computed as in GetArrivalWithLateReportData: whole
                    // minutes of Start minus TimeIn, in seconds, and only when TimeIn's hour is
                    // above 0. Example: a 15-minute difference gives 900.
                    var persoData = protocolData.FirstOrDefault(x => x.PersonId == person.Id && x.Day == currentDt.Date);
                    if (persoData != null && persoData.TimeIn != null &&
                        persoData.TimeIn.Value.Hour > 0 && persoData.Start.TimeOfDay > persoData.TimeIn.Value.TimeOfDay)
                    {
                        var delta = (persoData.Start.TimeOfDay - persoData.TimeIn.Value.TimeOfDay);
                        lateSeconds = (delta.Hours * 60 + delta.Minutes) * 60;
                    }

                    if (persoData != null && persoData.End != null && persoData.Start.Date != persoData.End.Value.Date)
                    {
                        // An overnight shift adds the start on this date and, when the next date
                        // has no record of its own, the end on the next date. The extra AddDays
                        // below then skips that next date so it is not read again.
                        var day = new WorkDay(person.Id, currentDt.Date, persoData.Start.TimeOfDay, null, lateSeconds);
                        // The next-date entry carries only the end time and no late value. Only
                        // the start entry has the late seconds.
                        var nextDay = new WorkDay(person.Id, currentDt.AddDays(1), null, persoData.End.Value.TimeOfDay);
                        fullData.Add(day);
                        // If the next date has its own record, the end time of the overnight shift
                        // is dropped and that record is used on the next pass instead.
                        if (!protocolData.Any(x => x.PersonId == person.Id && x.Day == currentDt.AddDays(1).Date))
                        {
                            fullData.Add(nextDay);

                            currentDt = currentDt.AddDays(1);
                        }
                    }
                    else if (persoData != null)
                    {
                        var data = new WorkDay(person.Id, currentDt.Date, persoData.Start.TimeOfDay,
                            (persoData.End != null) ? persoData.End.Value.TimeOfDay : (TimeSpan?)null,
                                lateSeconds);
                        fullData.Add(data);
                    }
                    // This runs after the possible skip inside the overnight branch. In that case
                    // two dates are consumed in one pass.
                    currentDt = currentDt.AddDays(1);
                    lateSeconds = 0;
                }
                // Each person restarts from startDate. lateSeconds is cleared per person and per
                // date, so no value carries over.
                currentDt = startDate;
            }
            return fullData;
        }

        /// <summary>
        /// Renders the report document. The default view uses the WorkWeek list and the new
        /// templates. The alternate view uses the storage DataSet and the old templates. Parameter
        /// keys are the names the templates bind to.
        /// </summary>
        private IReportSource _getReportSource(DateTime generateDate)
        {
            object data;
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // A span of more than seven days counts as a month report. For example, 1 to 31 March
            // is month mode, and a span of exactly seven days is not. In the alternate view, to is
            // taken from the widened from, so both ends fall in the start's month.
            bool isMonthReport = (to - from).TotalDays > 7;
            if (isMonthReport && AlternateView)
            {
                from = from.GetStartOfMonth();
                to = from.GetEndOfMonth();
            }
           
            if (!AlternateView)
            {
                // The default view recomputes its own period from generateDate, so the month
                // widening above never reaches it.
                data = GetArrivalWithLateReportData(generateDate);

            }
            else
            {
                data = _storage.GetArrivalReportData(GetListSelectedPersons(), from, to, isMonthReport);                
            }

            var parameters = new Dictionary<string, object>
            {
                {"ArrivalLeavingData", data},
                { "VersionData", new { Version = GetProductVersion() } },
				{"Parameters", new TemplateParameters()
                {
                    CurrentDate = DateTime.Now,
                    StartDate = from,
                    EndDate = to
                }},
                { "Settings", new { Latecomers }}
            };

            if (!AlternateView)
            {
                // Added only in the default view, where data is a List of WorkWeek, so the cast
                // holds. It passes person details for exactly the persons that have weeks.
                parameters.Add("PersonData", ReportBase.PD.GetPersons(PluginType.WorkTime).Where(x => ((List<WorkWeek>)data).Any(s => s.PersonId == x.Id)).ToList());
            }

            var template = LocalizationHelper.GetTemplateContent(AlternateView 
                ? (isMonthReport ? TEMPLATE_OLD2 : TEMPLATE_OLD1) 
                : (Latecomers ? TEMPLATE2 : TEMPLATE1));

            using (var reportRenderer = new ReportDocumentRenderer())
            {
                var report = reportRenderer.RenderDocument(template, parameters);
                // The rendered report gets the document title before it is returned to GetReport
                // or exported by Generate.
                report.Document.Name = getDocumentTitle();
                return report;
            }
        }

        /// <summary>
        /// Получение локализованного списка с данными о прибытии и уходе сотрудников
        /// </summary>
        /// <param name="generateDate">Дата формирования отчёта</param>
        /// <returns>Модель представления отчёта о прибытии и уходе сотрудников</returns>
        public ArrivalReportViewModel GetReport(DateTime generateDate)
        {
            // StartDate and EndDate in the model keep the period as given, even when the alternate
            // month view widens the range it renders.
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            ArrivalReportViewModel reportModel = new ArrivalReportViewModel()
            {
                StartDate = from,
                EndDate = to,
                PersonIds = GetListSelectedPersons(),
                Latecomers = Latecomers,
                Report = _getReportSource(generateDate),
                AlternateView = AlternateView
            };

            return reportModel;
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // The flags are combined into one value that lists every period type this report
            // allows.
            return DatePeriodType.Year | DatePeriodType.SpecificMonth | DatePeriodType.Day | DatePeriodType.Shift |
                   DatePeriodType.UserDefinedPeriod;
        }

        /// <summary>
        /// This list of 12 values is passed to the OpenXmlCreator constructor for the default Xlsx
        /// layout.
        /// </summary>
        public List<int> getColumnWidth()
        {
            return new List<int>() { 20, 35, 25, 20, 20, 13, 13, 13, 13, 13, 13, 13 };
        }

        public override void  Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // Only Xlsx skips the template. It is written cell by cell, and AlternateView chooses
            // the table layout. Every other format is rendered and exported by its format name.
            if (reportFormat != ReportFormat.Xlsx)
            {
                var report = _getReportSource(generateDate);

                ReportExporter reportExporter = new ReportExporter();
                reportExporter.Export(report.Document, stream, reportFormat.Name);
            }
            else
            {
                if (AlternateView)
                {
                    generateReportXlsxTable2(stream, GetListSelectedPersons(), from, to);
                }
                else
                {
                    generateReportXlsxTable(stream, GetListSelectedPersons(), from, to);
                }
            }
        }

        /// <summary>
        /// This list of 17 values is passed to the OpenXmlCreator constructor for the alternate
        /// Xlsx layout.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            return new List<int>() { 15, 35, 25, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13 };
        }

        /// <summary>
        /// Each person gets a block: a label row, a value row, a weekday-name row, then for each
        /// week a date row and a times row. Cells are placed by tracking the column c from 1 to 7
        /// and padding gaps with blanks.
        /// </summary>
        public void generateReportXlsxTable(Stream stream, List<string> personsIds, DateTime from, DateTime to)
        {
            // The selected persons are read again here and not taken from personsIds.
            List<WorkDay> days = _getWorkDays(from, to, GetListSelectedPersons());
            // Ordering by FullName matches the order _getWorkDays uses. Every listed person has at
            // least one day, so the Min call below never sees an empty list.
            var sortedPerson = ReportBase.PD.GetPersons(PluginType.WorkTime).Where(x => days.Any(s => s.PersonId == x.Id.ToString())).ToList();
           sortedPerson = sortedPerson.OrderBy(o => o.FullName).ToList();

           string departmentName = "";
           string hour = SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Hour");
           string min = SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Minut");
           using (OpenXmlCreator writer = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn",
                    "Data"), this.getColumnWidth()))
           {
               writer.OpenRow();
               writer.addMergeCellElement(1, 0, 7);
               writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Menu",
                        REPORT_NAME), 6, 1);
               writer.CloseRow();
               writer.OpenRow();
               writer.AddCell(String.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)),
                                                    7, 7);
               writer.CloseRow();
               foreach (var row in sortedPerson)
               {
                   writer.OpenRow();
                   writer.AddCell(SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn",
                        "Tabnum"), 9, 1);
                   writer.AddCell(SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn",
                        "PersonFullName"), 9, 1);
                   writer.AddCell(SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn",
                       "DepartmentName"), 9, 2);
                   writer.AddCell(SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn",
                        "Post"), 9, 2);
                   writer.AddCell(SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn",
                        "CardNumber"), 9, 1);
                   writer.CloseRow();
                   writer.OpenRow();
                   writer.AddCell(row.TabNum, 8, 1);
                   writer.AddCell(row.FullName, 8, 1);
                   // A department name is written only when it differs from the previous person's.
                   // Persons are sorted by name, so only consecutive equal names are blanked.
                   writer.AddCell((row.DepartmentName != departmentName) ? row.DepartmentName : "", 8, 2);
                   writer.AddCell(row.Post, 8, 2);
                   writer.AddCell(row.Card, 8, 1);
                   writer.CloseRow();
                   departmentName = row.DepartmentName;
                   writer.OpenRow();
                   writer.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Monday), 0, 1);
                   writer.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Tuesday), 0, 1);
                   writer.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Wednesday), 0, 1);
                   writer.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Thursday), 0, 1);
                   writer.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Friday), 0, 1);
                   writer.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Saturday), 0, 1);
                   writer.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Sunday), 0, 1);
                   writer.CloseRow();
                   List<WorkDay> data = days.Where(q => q.PersonId == row.Id).ToList();
                   // The first date row covers the week holding the person's earliest day. Dates
                   // before from show as blank cells.
                   DateTime firstDayofWeek = data.Min(m => m.Day.Value);

                   firstDayofWeek = firstDayofWeek.GetStartOfWeek();
                   DateTime lastDayofWeek = firstDayofWeek.GetEndOfWeek();
                   int c = 1;
                   writer.OpenRow();
                   for (DateTime date = firstDayofWeek; date <= lastDayofWeek; date = date.AddDays(1))
                   {
                       if (date >= from)
                       {
                           writer.AddCell(date.ToString("d MMMM"), 3, 1);
                       }
                       else
                       {
                           writer.AddCell("", 0, 1);
                       }
                   }
                   writer.CloseRow();
                    
                   writer.OpenRow();
                   foreach (var item in data)
                   {
                       // A new week begins when seven columns are used or the day falls past the
                       // current week. Weeks with no days are skipped because the new header
                       // follows the item's own week.
                       if ((c > 7 || (item.Day.Value > lastDayofWeek)))
                       {
                           c = 1;
                           writer.CloseRow();
                           writer.OpenRow();
                           firstDayofWeek = item.Day.Value.GetStartOfWeek();
                           lastDayofWeek = item.Day.Value.GetEndOfWeek();
                           for (DateTime date = firstDayofWeek; date <= lastDayofWeek; date = date.AddDays(1))
                           {
                               if (date >= from)
                               {
                                   writer.AddCell(date.ToString("d MMMM"), 3, 1);
                               }
                               else
                               {
                                   writer.AddCell("", 0, 1);
                               }
                           }
                           writer.CloseRow();
                           writer.OpenRow();
                       }
                       // DayOfWeek maps Monday to Saturday to 1 through 6, in line with c. Sunday
                       // is 0 and so takes the dayofWeek < c path, which pads up to column 7.
                       // Example: c=3 with a Friday (5) adds two blanks and writes the cell in
                       // column 5. With a Sunday, c=3 adds four blanks and writes it in column 7.
                       int dayofWeek = (int)item.Day.Value.DayOfWeek;
                       if (dayofWeek != c)
                       {
                           for (int j = c; j < ((dayofWeek < c) ? 7 : dayofWeek); j++)
                           {
                               writer.AddCell("", 0, 1);
                               c += 1;
                           }
                       }
                       // A late value is added only above one minute and only when Latecomers is
                       // set.
                       if (item.LateSeconds != null &&
                           item.LateSeconds.GetValueOrDefault() > 60 && item.LateSeconds != null && Latecomers)
                       {
                           // Example: 900 seconds gives 0 hours, so "15" with the minute word.
                           // 4500 seconds gives "01:15" with the hour word.
                           TimeSpan interval = new TimeSpan(0, 0, 0, item.LateSeconds.Value);
                           string lateTime = "";
                           if (interval.Hours > 0)
                           {
                               lateTime = string.Format("{0:00}:{1:00}", interval.Hours, interval.Minutes);
                           }
                           else
                           {
                               lateTime = string.Format("{0:0}", interval.Minutes);
                           }

                           string lateString = string.Format(
                                 "{0}: {1} {2}",
                                 SharpShooterMultiLanguage.GetInstance(null).GetString("Shared",
                                        "LateShort"), lateTime,
                                    interval.Hours > 0 ? hour : min);


                           // A missing start or end is shown as "/". Times use hh:mm from the
                           // TimeSpan.
                           writer.AddCell($"{(item.StartTime.HasValue ? item.StartTime.Value.ToString("hh\\:mm") : "/")} - {(item.EndTime.HasValue ? item.EndTime.Value.ToString("hh\\:mm") : "/")} ({lateString})", 15, 1);
                       }
                       else
                       {
                            writer.AddCell($"{(item.StartTime.HasValue ? item.StartTime.Value.ToString("hh\\:mm") : "/")} - {(item.EndTime.HasValue ? item.EndTime.Value.ToString("hh\\:mm") : "/")}", 0, 1);
                        }
                       c += 1;
                   }
                   writer.CloseRow();
               }
           }
       }
    
        /// <summary>
        /// Month mode is chosen and the range widened exactly as in _getReportSource. In week mode,
        /// each person gets one row of times under a single date header. In month mode, each person
        /// gets up to five pairs of date and time rows, one for each "Person2DataN" child relation.
        /// </summary>
        public void generateReportXlsxTable2(Stream stream, List<string> personsIds, DateTime startDate, DateTime endDate)
        {
            bool isMonthReport = (endDate - startDate).TotalDays > 7;
            if (isMonthReport)
            {
                startDate = startDate.GetStartOfMonth();
                endDate = startDate.GetEndOfMonth();
            }
            DataSet data = _storage.GetArrivalReportData(GetListSelectedPersons(), startDate, endDate, isMonthReport);
            using (var writer = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), this._getColumnWidth()))
            {
                writer.OpenRow();
                writer.addMergeCellElement(1, 0, 7);
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", REPORT_NAME), 6, 1);
                writer.CloseRow();
                writer.OpenRow();
                writer.AddCell(string.Format(Resources.DateIntervalFromTo, startDate.ToString(DateTimeFormat.Date), endDate.ToString(DateTimeFormat.Date)), 7, 7);
                writer.CloseRow();
                writer.OpenRow();
                writer.AddHeaderCell(Resources.EmployeeNumber, 1, 1);
                writer.AddHeaderCell(Resources.FullName, 1, 1);
                writer.AddHeaderCell(Resources.Position, 1, 1);
                writer.addMergeCellElement(3, 3, 7);
                writer.AddHeaderCell(Resources.ArrivalLeavingTime, 1, 1);
                writer.CloseRow();
                if (!isMonthReport)
                {
                    writer.OpenRow();
                    writer.AddHeaderCell("", 1, 1);
                    writer.AddHeaderCell("", 1, 1);
                    writer.AddHeaderCell("", 1, 1);
                    // The header runs from startDate in one-day steps while the date is strictly
                    // before endDate.
                    for (DateTime date = startDate; date < endDate; date = date.AddDays(1))
                    {
                        writer.AddHeaderCell(date.ToString(DateTimeFormat.Date), 1, 1);
                    }
                    writer.CloseRow();
                    foreach(DataRow row in data.Tables["Person"].Rows)
                    {
                        writer.OpenRow();
                        // Index 0 of the person row is skipped. Columns 1 to 3 fill the three
                        // leading cells, and addTimeData closes the row.
                        writer.AddCell(row.ItemArray[1].ToString(), 0, 1);
                        writer.AddCell(row.ItemArray[2].ToString(), 0, 1);
                        writer.AddCell(row.ItemArray[3].ToString(), 0, 1);
                        addTimeData(writer, row.GetChildRows("Person2Data1"), endDate);
                    }
                }
                else
                {
                    foreach (DataRow row in data.Tables["Person"].Rows)
					{
						writer.OpenRow();
                        writer.AddCell(row.ItemArray[1].ToString(), 0, 1);
                        writer.AddCell(row.ItemArray[2].ToString(), 0, 1);
                        writer.AddCell(row.ItemArray[3].ToString(), 0, 1);
					
						DataRow[] d1 = row.GetChildRows("Person2Data1");
						DataRow[] d2 = row.GetChildRows("Person2Data2");
						DataRow[] d3 = row.GetChildRows("Person2Data3");
						DataRow[] d4 = row.GetChildRows("Person2Data4");
						DataRow[] d5 = row.GetChildRows("Person2Data5");

                        // Only the first week's dates go on the person's own row. Later weeks open
                        // a new row with three blank leading cells.
                        addWeekData(writer, d1, endDate, true);
						addWeekData(writer, d2, endDate);
						addWeekData(writer, d3, endDate);
						addWeekData(writer, d4, endDate);
						addWeekData(writer, d5, endDate);
                    }
                }
            }
        }

		private void addWeekData(OpenXmlCreator writer, DataRow[] row, DateTime to, bool firstWeek = false)
		{
			// A week with no rows, or whose first date (column 1) is after to, writes nothing. The
			// check uses only the first row, so rows are taken to be in ascending date order.
			if(row.Length < 1 || to < (DateTime)row[0][1])
				return;
			
			if(!firstWeek)
			{
				writer.OpenRow();
				writer.AddCell("", 0, 1);
				writer.AddCell("", 0, 1);
				writer.AddCell("", 0, 1);
			}
			
			foreach(DataRow v in row)
			{
				DateTime date = (DateTime)v.ItemArray[1];
				if(date > to)
					break;
				writer.AddCell(date.ToString(DateTimeFormat.Date), 2, 1);
			}
			
			// The date row is closed and a matching time row is opened with three blank cells so
			// its times line up under the dates.
			writer.CloseRow();
			writer.OpenRow();
			writer.AddCell("", 0, 1);
			writer.AddCell("", 0, 1);
			writer.AddCell("", 0, 1);
			addTimeData(writer, row, to);
		}

		/// <summary>
		/// Writes one "start-end" cell per row, from columns 2 and 3, up to the first date after
		/// to. It always closes the row, which its caller must have opened.
		/// </summary>
		private void addTimeData(OpenXmlCreator writer, DataRow[] row, DateTime to)
		{
			foreach(DataRow v in row)
			{
				DateTime date = (DateTime)v.ItemArray[1];
				if(date > to)
					break;
				writer.AddCell(OperationsDateTime.ToTimeString(v.ItemArray[2], false) + "-"
				              + OperationsDateTime.ToTimeString(v.ItemArray[3], false), 2, 1);
			}
			
			writer.CloseRow();
		}
    }
}
