/*
 * Builds the lateness work-time report for selected people, using a month layout when the period
 * is exactly one calendar month and a general one otherwise. The same month test picks the
 * template for rendered output and is passed to the storage query. The Xlsx writer then reads the
 * returned data set: a Person table with child rows reached through relations named Person2Data1
 * to Person2Data5. When there are three tables and Data1 has at least seven rows, each person gets
 * one line of daily cells under a shared date header; otherwise each person gets a pair of rows
 * per week, built by getWeekData.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Collections.Generic;

using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Export;
using Newtonsoft.Json;

using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;

using DRAREREX.Localization;

using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Attributes;

using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.BaseURV.Models.Reports;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0865")]
    internal class LateReport : BaseURVReport
    {
        /// <summary>
        /// Also the ReportName stored in the view model.
        /// </summary>
        public const string REPORT_NAME = "Worktime/LateReport";
        /// <summary>
        /// Template for any period that is not exactly one calendar month.
        /// </summary>
        private const string TEMPLATE1 = "Templates.late_report.rst";
        /// <summary>
        /// Template chosen when the month test in GetReportSource passes.
        /// </summary>
        private const string TEMPLATE2 = "Templates.late_report_month.rst";

        /// <summary>
        /// Not serialized; after deserialization it comes from the streaming context.
        /// </summary>
        private IWorkTimeStorage _storage;

        public LateReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
            this.sectionReport = PluginType.WorkTime;
        }

        // de-serialization constructor
        protected LateReport(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            sectionReport = PluginType.WorkTime;
            // The deserializer must pass the storage as the StreamingContext's context object; any
            // other non-null object makes this cast throw.
            _storage = (IWorkTimeStorage)context.Context;
        }

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var vm = new BaseReportViewModel();
            vm.ReportName = REPORT_NAME;
            vm.Values = new Dictionary<String, Object>();
            // Comma-joined and later split on commas, so ids must not contain commas to survive
            // the round trip.
            vm.Values.Add("PersonsOrDepartments", string.Join(",", (IEnumerable<string>)PersonsOrDepartments));
            vm.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            vm.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            vm.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            // Serialized before Report is assigned, so Json carries only the name and values.
            vm.Json = JsonConvert.SerializeObject(vm);
            vm.Report = GetReportSource(generateDate);
            return vm;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            // The parse ignores case and throws on a name that DatePeriodType lacks.
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);

            // True only when from equals its month start and to equals its month end, times
            // included. A range from the 1st to the 15th fails the second test and uses TEMPLATE1.
            var isMonthPeriod = from == from.GetStartOfMonth() && to.GetEndOfMonth() == to;
            // The storage receives the same flag, so the data set's shape matches the chosen
            // template.
            var dataSet = _storage.GetLateReportData(GetListSelectedPersons(), from, to, isMonthPeriod);
            string templateContent = LocalizationHelper.GetTemplateContent(isMonthPeriod ? TEMPLATE2 : TEMPLATE1);

            var templateData = new Dictionary<string, object>
            {
                {"MainData", dataSet},
                {"VersionData", new XmlData<string>(GetProductVersion())},
                {"Parameters", new TemplateParameters
                    {
                        CurrentDate = DateTime.Now,
                        StartDate = from,
                        EndDate = to,
                        MessageIfEmpty = dataSet.Tables[0].Rows.Count == 0 ?
                            SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "NoData") : ""
                    }
                }
            };

            using (var renderer = new ReportDocumentRenderer())
            {
                var reportSource = renderer.RenderDocument(templateContent, templateData);
                reportSource.Document.Name = getDocumentTitle();
                return reportSource;
            }
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // Offers four period types: Month, Week, Day and user-defined.
            return DatePeriodType.Month | DatePeriodType.Week | DatePeriodType.Day | DatePeriodType.UserDefinedPeriod;
        }


        private List<int> _getColumnWidth()
        {
            // Nine widths: the three identity columns first, then the date or value cells.
            return new List<int> { 15, 30, 15, 15, 15, 15, 15, 15, 15 };
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            // Non-Xlsx formats are rendered from a template and exported by format name; Xlsx is
            // written cell by cell.
            if (reportFormat != ReportFormat.Xlsx)
            {
                var reportSource = GetReportSource(generateDate);
                var exporter = new ReportExporter();
                exporter.Export(reportSource.Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, GetListSelectedPersons(), from, to);
            }  
        }

        public void generateReportXlsxTable(Stream stream, List<string> personsIds, DateTime from, DateTime to)
        {
            
            // Repeats the month test because this method receives from and to directly rather than
            // through Period.
            var isMonthPeriod = from == from.GetStartOfMonth() && to.GetEndOfMonth() == to;          
            var data = _storage.GetLateReportData(personsIds, from, to, isMonthPeriod);
            // Kept as a double; the cast below truncates, so 6.5 days gives a header span of 6,
            // while 10 days is capped at 7.
            var countDayPeriod = (to - from).TotalDays;
            using (var writer = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), _getColumnWidth()))
            {
                writer.OpenRow();
                writer.AddHeaderCell(Resources.EmployeeNumber, 1, 1);
                writer.AddHeaderCell(Resources.FullName, 1, 1);
                writer.AddHeaderCell(Resources.Position, 1, 1);        
                // The first three headers take one column each; the last spans the day columns.
                writer.AddHeaderCell(Resources.BreachOfTimeLimit, 1, countDayPeriod > 7 ? 7 : (int)countDayPeriod);
                writer.CloseRow();
                // Chooses the daily layout. The row count is over the whole Data1 table, not per
                // person; the same test is repeated inside the loop, so both places must change
                // together.
                if (data.Tables.Count == 3 && data.Tables["Data1"].Rows.Count >= 7)
                {
                    writer.OpenRow();
                    writer.AddHeaderCell("", 1, 1);
                    writer.AddHeaderCell("", 1, 1);
                    writer.AddHeaderCell("", 1, 1);
                    // One header cell per day, from from up to but not including to, stepping
                    // whole days from from's time of day.
                    for (DateTime date = from; date < to; date = date.AddDays(1))
                    {
                        writer.AddHeaderCell(date.ToString("dd.MM.yyyy"), 1, 1);
                    }
                    writer.CloseRow();
                }
                // Person columns 1 to 3 fill the three identity cells; column 0 is not written.
                foreach (var row in data.Tables["Person"].Rows)
                {
                    if (data.Tables.Count == 3 && data.Tables["Data1"].Rows.Count >= 7)
                    {
                        writer.OpenRow();
                        writer.AddCell(((DataRow)row).ItemArray[1].ToString(), 2, 1);
                        writer.AddCell(((DataRow)row).ItemArray[2].ToString(), 2, 1);
                        writer.AddCell(((DataRow)row).ItemArray[3].ToString(), 2, 1);
                        // Column 2 of each child row is its kind; columns 3 and 4 are the two
                        // second counts, boxed ints or DBNull.
                        foreach (var child in ((DataRow)row).GetChildRows("Person2Data1"))
                        {
                            // Style 3 when either count is present and non-zero, otherwise 2; for
                            // example (DBNull, 0) gives 2 and (0, 120) gives 3.
                            var cellStyle = (child.ItemArray[3] != DBNull.Value && (int)child.ItemArray[3] != 0) || (child.ItemArray[4] != DBNull.Value && (int)child.ItemArray[4] != 0) ? 3 : 2;
                            switch ((int)child.ItemArray[2])
                            {
                                case (int)DataTypeWithMetaInfo.Period:
                                    writer.AddCell(ToTimePeriodFormat(child.ItemArray[3], child.ItemArray[4]), cellStyle, 1);
                                    break;
                                case (int)DataTypeWithMetaInfo.NoExit:
                                    // NoExit cells always use style 3, whatever the counts are.
                                    writer.AddCell(Resources.NoExit, 3, 1);
                                    break;
                                case (int)DataTypeWithMetaInfo.None:
                                    writer.AddCell(" ", 2, 1);
                                    break;
                                // Other kinds write no cell, so that person's later cells shift
                                // one column left.
                                default:
                                    break;
                            }
                        }
                        writer.CloseRow();
                    }
                    else
                    {
                        writer.OpenRow();
                        writer.AddCell(((DataRow)row).ItemArray[1].ToString(), 2, 1);
                        writer.AddCell(((DataRow)row).ItemArray[2].ToString(), 2, 1);
                        writer.AddCell(((DataRow)row).ItemArray[3].ToString(), 2, 1);
                        // Up to five weekly groups, one per relation; a week with no child rows is
                        // skipped.
                        var week1 = ((DataRow)row).GetChildRows("Person2Data1");
                        var week2 = ((DataRow)row).GetChildRows("Person2Data2");
                        var week3 = ((DataRow)row).GetChildRows("Person2Data3");
                        var week4 = ((DataRow)row).GetChildRows("Person2Data4");
                        var week5 = ((DataRow)row).GetChildRows("Person2Data5");
                        if (week1.Length > 0)
                        {
                            // Only the first week passes true, so its dates continue on the
                            // person's row already opened with the three identity cells.
                            getWeekData(writer, week1, true);
                        }
                        if (week2.Length > 0)
                        {
                            getWeekData(writer, week2);
                        }
                        if (week3.Length > 0)
                        {
                            getWeekData(writer, week3);
                        }
                        if (week4.Length > 0)
                        {
                            getWeekData(writer, week4);
                        }
                        if (week5.Length > 0)
                        {
                            getWeekData(writer, week5);
                        }
                    }                    
                }               
            }
        }

        /// <summary>
        /// Writes two rows per week: one of dates, then one of values, each starting after three
        /// blank cells so values sit under their dates. When firstWeek is true it skips opening the
        /// date row and adds the dates to the row the caller left open, then closes it.
        /// </summary>
        private void getWeekData(OpenXmlCreator writer, DataRow[] row, bool firstWeek = false)
        {
            if (!firstWeek)
            {
                writer.OpenRow();
                writer.AddCell("", 0, 1);
                writer.AddCell("", 0, 1);
                writer.AddCell("", 0, 1);
                
            }
            foreach (var cell in row)
            {
                // Column 1 must hold a DateTime; each date cell uses style 2.
                writer.AddCell(((DateTime)cell.ItemArray[1]).ToString("dd.MM.yyyy"), 2, 1);
            }
            writer.CloseRow();
            writer.OpenRow();
            writer.AddCell("", 0, 1);
            writer.AddCell("", 0, 1);
            writer.AddCell("", 0, 1);
            foreach (var child in row)
            {
                // Same style rule as the daily layout: style 3 when either count is present and
                // non-zero.
                var cellStyle = (child.ItemArray[3] != DBNull.Value && (int)child.ItemArray[3] != 0) || (child.ItemArray[4] != DBNull.Value && (int)child.ItemArray[4] != 0) ? 3 : 2;
                switch ((int)child.ItemArray[2])
                {
                    case (int)DataTypeWithMetaInfo.Period:
                        writer.AddCell(ToTimePeriodFormat(child.ItemArray[3], child.ItemArray[4]), cellStyle, 1);
                        break;
                    case (int)DataTypeWithMetaInfo.NoExit:
                        writer.AddCell(Resources.NoExit, 3, 1);
                        break;
                    case (int)DataTypeWithMetaInfo.None:
                        writer.AddCell(" ", 2, 1);
                        break;
                    // As in the daily layout, an unknown kind writes no cell, leaving the value
                    // row shorter than the date row.
                    default:
                        break;
                }
            }            
            writer.CloseRow();
        }

        /// <summary>
        /// Returns an empty string when both values are DBNull. Otherwise it joins the two parts
        /// with " / ", putting " - " in place of a missing value, so (DBNull, 600) gives " - " plus
        /// " / " plus the time text for 600. Non-null values must be boxed ints.
        /// </summary>
        private string ToTimePeriodFormat(object seconds1, object seconds2)
        {
            if (seconds1 == DBNull.Value && seconds2 == DBNull.Value)
                return string.Empty;
            var firstPart  = seconds1 == DBNull.Value ? " - " : OperationsDateTime.ToTimeString((int)seconds1);
            var secondPart = seconds2 == DBNull.Value ? " - " : OperationsDateTime.ToTimeString((int)seconds2);
            return firstPart + " / " + secondPart;
        }
    }
}
