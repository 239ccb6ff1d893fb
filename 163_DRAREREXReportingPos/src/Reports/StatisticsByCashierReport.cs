/*
 * Builds an Excel (xlsx) sheet of per-cashier event statistics for a reporting period. The status
 * and function filters are saved and restored through custom serialization, and are offered to the
 * settings form as drop-down lists through view data. Generate checks the format, turns the
 * display name into the sheet title and calls generateXLS. generateXLS gets a DataSet from
 * GetReportData, which uses the period bounds and an optional status Guid. It then writes one row
 * per event and one column per cashier.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Export.Xls;
using DRAREREX.Reporting.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.Pos.Reports
{
    /// <summary>
    /// Статистика работы кассиров
    /// </summary>
    [Serializable]
    [AllowRole(Name = "PosReviewer")]
    [AllowRole(Name = "PosOperator")]
    [ReportMetadata(Name = "Pos/statistics-by-cashier", Guid = "6C95AFCF-5C7F-4EC5-8A13-D575114BCCC7")]
    public class StatisticsByCashierReport : BasePosReport
    {
        /// <summary>
        /// Same value as the Name in the ReportMetadata attribute on this class.
        /// </summary>
        public const string REPORT_NAME = "Pos/statistics-by-cashier";

        /// <summary>
        /// The DropDownListView attributes below use the literals "StatusFilters" and
        /// "FunctionFilters", so those must stay equal to these key constants for the lists to
        /// bind.
        /// </summary>
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        protected const string STATUSFILTER_VIEWDATA_KEY = "StatusFilters";
        private const string FUNCTIONFILTER_VIEWDATA_KEY = "FunctionFilters";

        private const DatePeriodType AVAILABLE_PERIOD_TYPES = (DatePeriodType)38285;

        /// <summary>
        /// Фильтр по статусу
        /// </summary>
        [DropDownListView(ViewDataKey = "StatusFilters", IsEditable = false)]
        [LocalizedDisplayName("StatusFilter", ResourceType = typeof(Resources))]
        public string StatusFilter { get; set; }

        /// <summary>
        /// Фильтр по событиям
        /// </summary>
        [DropDownListView(ViewDataKey = "FunctionFilters")]
        [LocalizedDisplayName("Pos", "FunctionFilterSettings")]
        public string FunctionFilter { get; set; }

        /// <summary>
        /// Создание отчета
        /// </summary>
        public StatisticsByCashierReport()
        {
        }

        /// <summary>
        /// Создание отчета при десериализации.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected StatisticsByCashierReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Format = ReportFormat.Xlsx;
            // Keys come from the property names and are the same ones GetObjectData writes, so
            // both sides must read and write under the same names.
            StatusFilter   = (string)info.GetValue(ReflectionUtility.GetMemberName(() => StatusFilter), typeof(string));
            FunctionFilter = (string)info.GetValue(ReflectionUtility.GetMemberName(() => FunctionFilter), typeof(string));
        }

        /// <summary>
        /// Сериализовать объект.
        /// </summary>
        /// <param name="si"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => StatusFilter), StatusFilter);
            si.AddValue(ReflectionUtility.GetMemberName(() => FunctionFilter), FunctionFilter);
        }

        /// <summary>
        /// Only Xlsx is offered as a format, which matches the check in Generate.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            var xlsFormat = new[] { ReportFormat.Xlsx };
            data.Add("Formats", new ReportFormatSelectList(xlsFormat, Format).ToArray());
            // The period-type constant is stored as a nullable DatePeriodType under its own
            // view-data key.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, (DatePeriodType?)AVAILABLE_PERIOD_TYPES);
            data.Add(FUNCTIONFILTER_VIEWDATA_KEY, getFunctionFilters());
            data.Add(STATUSFILTER_VIEWDATA_KEY, getStatusFilters());
        }

        private IEnumerable<SelectListItem> getStatusFilters()
        {
            // Puts an "all" entry with value "-1" ahead of the stored filters; it is preselected
            // only while StatusFilter is null or empty, and a stored filter is preselected when
            // its ID text equals StatusFilter.
            return new[]
                       {
                           new SelectListItem { Value = "-1",
                               Text = Resources.AllListItems, 
                               Selected = String.IsNullOrEmpty(StatusFilter) }
                       }
                .Union(posStorage.GetEventStatusFilterList()
                           .Select(f => new SelectListItem 
                               { 
                                   Text = f.GetLocalizedName(), 
                                   Value = f.StatusFilterID.ToString(), 
                                   Selected = String.Equals(f.StatusFilterID.ToString(), StatusFilter) 
                               })).ToArray();
        }

        /// <summary>
        /// Same list pattern as getStatusFilters, built from the function filter list and compared
        /// against FunctionFilter.
        /// </summary>
        private IEnumerable<SelectListItem> getFunctionFilters()
        {
            return new[]
                       {
                           new SelectListItem { Value = "-1", 
                               Text = Resources.AllListItems, 
                               Selected = String.IsNullOrEmpty(FunctionFilter) }
                       }
                .Union(posStorage.GetFunctionFilterList()
                           .Select(f => new SelectListItem 
                               { 
                                   Text = f.Name, 
                                   Value = f.Id.ToString(),
                                   Selected = String.Equals(f.Id.ToString(), FunctionFilter)
                               })).ToArray();
        }

        /// <summary>
        /// Both period bounds are worked out relative to generateDate, so the same settings give
        /// different ranges on different days.
        /// </summary>
        public System.Data.DataSet GetReportData(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to   = Period.GetTo(generateDate);
            
            Guid guid;
            // A StatusFilter that is not a Guid falls through to null. For example, the "all"
            // value "-1" fails Guid.TryParse, so the statistics are requested with a null status.
            return Guid.TryParse(StatusFilter, out guid)
                       ? posStorage.GetCashiersStatistics(from, to, guid)
                       : posStorage.GetCashiersStatistics(from, to, null);
        }

        protected virtual void generateXLS(Stream stream, string reportName, DateTime generateDate)
        {
            var from =  Period.GetFrom(generateDate);
            var to   = Period.GetTo(generateDate);
            // The DataSet must contain the tables "ListCashiers" and "StatisticTable", or the
            // indexer lookups below fail.
            var dS     = GetReportData(generateDate);

            // The first width, 40, is for the event-name column, and each cashier adds a column of
            // 45. With 3 cashiers the list is [40, 45, 45, 45].
            var widths=new List<int>(){40};
           
            for (int i = 0, n = dS.Tables["ListCashiers"].Rows.Count; i < n; i++)
            {
                widths.Add(45);
            }

            // Every OpenRow below is paired with a CloseRow, and the using block disposes the
            // creator once the rows are written.
            using (var xlsCreator = new OpenXmlCreator(stream, reportName, widths))
            {
                xlsCreator.OpenRow();
                xlsCreator.AddHeaderCell(reportName, 12, 3);
                xlsCreator.CloseRow();

                xlsCreator.OpenRow();
                xlsCreator.AddCell(String.Format(Resources.DateIntervalFromTo,
                    from.ToString(DateTimeFormat.DateAndTime), to.ToString(DateTimeFormat.DateAndTime)), 13, 2);
                xlsCreator.CloseRow();

                // Opening and closing a row with no cells leaves a blank row between the date line
                // and the header row.
                xlsCreator.OpenRow();
                xlsCreator.CloseRow();

                xlsCreator.OpenRow();
                xlsCreator.AddHeaderCell(T("Shared", "Events"), 9, 1);
                // Cashier header cells follow the order of the ListCashiers rows, and the data
                // cells below use that same order so each value lines up under its cashier.
                foreach (DataRow rowCashier in dS.Tables["ListCashiers"].Rows)
                {
                    xlsCreator.AddHeaderCell(rowCashier["CashierName"].ToString(), 9, 1);
                }
                xlsCreator.CloseRow();

                var j = 11;
                foreach (DataRow rowStat in dS.Tables["StatisticTable"].Rows)
                {
                    xlsCreator.OpenRow();
                    xlsCreator.AddCell(rowStat["FunctionName"].ToString(), j, 1);
                    foreach (DataRow rowCashier in dS.Tables["ListCashiers"].Rows)
                    {
                        // Each value is read from the StatisticTable column named by the cashier's
                        // CashierNumber, so that table needs one column per cashier number.
                        xlsCreator.AddCell(rowStat[rowCashier["CashierNumber"].ToString()].ToString(), j, 1);
                    }
                    xlsCreator.CloseRow();
                    // The style argument alternates between 11 and 10 on each row: the first
                    // statistic row uses 11, the second 10, the third 11, and so on.
                    j = j == 11 ? 10 : 11;
                }
            }
        }

        /// <summary>
        /// Сформировать документ
        /// </summary>
        /// <param name="stream">Выходной поток для сохранения результата</param>
        /// <param name="reportFormat">Формат отчета</param>
        /// <param name="generateDate">Начало отсчета времени при формировании</param>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // Any format other than Xlsx is passed to Guard.ThrowValueNotSupported before any
            // output is written.
            if (reportFormat != ReportFormat.Xlsx)
                Guard.ThrowValueNotSupported(reportFormat, "reportFormat");
            
            var reportName = DisplayName;
            // Every '/' becomes '-' in the name used for the workbook and title, so
            // "Pos/statistics" becomes "Pos-statistics".
            if (reportName.Contains("/"))
                reportName = reportName.Replace('/', '-');

            generateXLS(stream, reportName, generateDate);
        }
    }
}
