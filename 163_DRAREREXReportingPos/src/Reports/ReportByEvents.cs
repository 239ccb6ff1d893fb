/*
 * Defines a POS report whose settings (chosen functions, a function filter and a status filter)
 * survive custom serialization, and which renders only as an Xlsx workbook.
 * InitializeAdditionalViewData fills the settings form from posStorage, using the same keys the
 * property attributes name. Generate checks the format, then generateExcelReport asks
 * GetReportData for a DataSet covering the period resolved from generateDate. It writes a title,
 * the period, a header row of function names and one row per cashier data row. The inherited
 * posStorage and Period are read by every step.
 */
namespace DRAREREX.Reporting.Pos.Reports {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;
    using System.Web.Mvc;
    using DRAREREX.Intellect.DataTypes;
    using DRAREREX.Intellect.Pos.Contracts;
    using DRAREREX.Logging;
    using DRAREREX.Reporting.Plugin;
    using DRAREREX.Reporting.Plugin.Attributes;
    using DRAREREX.Reporting.Plugin.Templating;
    using DRAREREX.Reporting.Pos.Models;
    using DRAREREX.Reporting.Pos.Code;
    using DRAREREX.Utility;
    using DRAREREX.Reporting.Utility;
    using Guard = DRAREREX.Utility.Guard;
    using OpenXmlCreator = DRAREREX.Reporting.Pos.Code.OpenXmlCreator;

    [Serializable]
    [ReportMetadata(Name = REPORT_NAME)]
    public class ReportByEvents : BasePosReport {
        public const string REPORT_NAME = "Pos/report-by-events";
        /// <summary>
        /// Flag combination of the periods offered to the user; it reaches the view only as
        /// "AvailablePeriodTypes".
        /// </summary>
        private const DatePeriodType AVAILABLE_PERIOD_TYPES = DatePeriodType.CurrentDay | DatePeriodType.CurrentWeek | DatePeriodType.CurrentMonth | DatePeriodType.LastDay | DatePeriodType.LastWeek | DatePeriodType.LastMonth | DatePeriodType.UserDefinedPeriod;
        /// <summary>
        /// Shared key: the TreeView attribute on Functions and the SelectFunctionList entry in view
        /// data must use the same name.
        /// </summary>
        private const string FUNCTIONS_PROPERTY_NAME = "FunctionList";
        protected const string STATUSFILTER_VIEWDATA_KEY = "StatusFilters";
        private const string FUNCTIONFILTER_VIEWDATA_KEY = "FunctionFilters";

        [TreeView(FUNCTIONS_PROPERTY_NAME, IsRequired = true)]
        [LocalizedDisplayName("Pos", "FunctionFilter")]
        public IEnumerable<string> Functions { get; set; }

        [LocalizedDisplayName("Pos", "FunctionFilterSettings")]
        [DropDownListView(ViewDataKey = FUNCTIONFILTER_VIEWDATA_KEY)]
        public string FunctionFilter { get; set; }

        [LocalizedDisplayName("Pos", "StatusFilter")]
        [DropDownListView(ViewDataKey = STATUSFILTER_VIEWDATA_KEY)]
        public string StatusFilter { get; set; }

        /// <summary>
        /// Keeps only stored function numbers that still exist in posStorage, and Intersect also
        /// drops duplicates; for example, stored {"1","7","7"} with functions 1 and 2 present gives
        /// {"1"}. If a null was stored, Functions stays null.
        /// </summary>
        protected ReportByEvents(SerializationInfo info, StreamingContext context) : base(info, context) {
            IEnumerable<Function> functions = posStorage.GetFunctions().ToList();
            var rawFunctions = ((IEnumerable<string>) info.GetValue(ReflectionUtility.GetMemberName(() => Functions), typeof (IEnumerable<string>)));
            Functions = rawFunctions;
            if (functions != null && rawFunctions != null) {
                Functions = rawFunctions.Intersect(functions.Select(a => a.FunctionNumber.ToString())).ToArray();
            }
            // The filters are read by scanning entries rather than with GetValue, so a stream
            // without them leaves the properties null instead of throwing.
            foreach (SerializationEntry entry in info) {
                if (entry.Name == ReflectionUtility.GetMemberName(() => FunctionFilter))
                    FunctionFilter = entry.Value as string;
                else if (entry.Name == ReflectionUtility.GetMemberName(() => StatusFilter))
                    StatusFilter = entry.Value as string;
            }
        }

        /// <summary>
        /// Parameterless constructor; all three settings start null.
        /// </summary>
        internal ReportByEvents() {}

        /// <summary>
        /// Functions, FunctionFilter and StatusFilter are written here.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context) {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Functions), Functions);
            si.AddValue(ReflectionUtility.GetMemberName(() => FunctionFilter), FunctionFilter);
            si.AddValue(ReflectionUtility.GetMemberName(() => StatusFilter), StatusFilter);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data) {
            base.InitializeAdditionalViewData(data);
            data.Add("AvailablePeriodTypes", AVAILABLE_PERIOD_TYPES);
            data.Add(FUNCTIONS_PROPERTY_NAME, new SelectFunctionList(FUNCTIONS_PROPERTY_NAME, posStorage.GetFunctions(), Functions));
            data.Add(FUNCTIONFILTER_VIEWDATA_KEY, getFunctionFilters());
            data.Add(STATUSFILTER_VIEWDATA_KEY, getStatusFilters());
        }

        /// <summary>
        /// Puts an "all" item with value "-1" first, selected when FunctionFilter is null or empty,
        /// followed by one item per stored filter, selected when its id string equals
        /// FunctionFilter. Union compares these items by reference, so here it just concatenates.
        /// </summary>
        private IEnumerable<SelectListItem> getFunctionFilters() {
            return new SelectListItem[] { new SelectListItem { Value = "-1", Text = Resources.AllListItems, Selected = string.IsNullOrEmpty(FunctionFilter) } }.Union(
                posStorage.GetFunctionFilterList().Select(f => new SelectListItem {
                    Text = f.Name,
                    Value = f.Id.ToString(),
                    Selected = string.Equals(f.Id.ToString(), FunctionFilter)
                })).ToArray();
        }

        /// <summary>
        /// Same pattern as getFunctionFilters, keyed by StatusFilterID and showing localized names.
        /// </summary>
        private IEnumerable<SelectListItem> getStatusFilters() {
            return new SelectListItem[] { new SelectListItem { Value = "-1", Text = Resources.AllListItems, Selected = string.IsNullOrEmpty(this.StatusFilter) } }.Union(
                posStorage.GetEventStatusFilterList().Select(f => new SelectListItem {
                    Text = f.GetLocalizedName(),
                    Value = f.StatusFilterID.ToString(),
                    Selected = string.Equals(f.StatusFilterID.ToString(), this.StatusFilter)
                })).ToArray();
        }

        public DataSet GetReportData(DateTime generateDate) {
            // Functions must be set here, because Distinct throws on null. Repeated numbers are
            // removed before the query, and StatusFilter is turned into a GUID by
            // GetStatusFilterGuid.
            return posStorage.GetCashierByEventsReportData(Period.GetFrom(generateDate), Period.GetTo(generateDate), Functions.Distinct(), GetStatusFilterGuid(this.StatusFilter));
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate) {
            // The format is compared by reference against the single Xlsx instance; any other
            // format goes to Guard.ThrowValueNotSupported.
            if (!ReferenceEquals(reportFormat, Plugin.ReportFormat.Xlsx))
                Guard.ThrowValueNotSupported(reportFormat, "reportFormat");

            generateExcelReport(stream, generateDate);
        }

        private void generateExcelReport(Stream stream, DateTime generateDate) {
            var dataReport = GetReportData(generateDate);
            // The DataSet must contain tables named "ListFunctions" and "FunctionTable", and the
            // column widths come from the number of ListFunctions rows. The using block disposes
            // the creator even if writing fails.
            using (var openXmlCreator = new OpenXmlCreator(stream, DisplayName, getColumnWidth(dataReport.Tables["ListFunctions"].Rows.Count))) {
                openXmlCreator.AddNewRow();
                openXmlCreator.AddHeaderCell(DisplayName, 4);

                openXmlCreator.AddNewRow();
                openXmlCreator.AddHeaderCell(Resources.current_date_periodType, 1);
                openXmlCreator.AddCell(string.Format(Resources.DateIntervalFromTo, Period.GetFrom(generateDate), Period.GetTo(generateDate)), 4, DocumentFormat.OpenXml.Spreadsheet.CellValues.String);

                openXmlCreator.AddNewRow();
                openXmlCreator.AddNewRow();
                openXmlCreator.AddHeaderCell(Resources.Code, 1);
                openXmlCreator.AddHeaderCell(Resources.Title, 1);
                openXmlCreator.AddHeaderCell(Resources.Total, 1);

                var functions = posStorage.GetFunctions().ToList();
                // Columns from index 4 on are treated as function columns named by function
                // number. Each header shows the matching function's name, or an empty string if
                // none matches, and SingleOrDefault throws if two functions share a number.
                for (int i = 4; i < dataReport.Tables["FunctionTable"].Columns.Count; i++) {
                    var function = functions.SingleOrDefault(f => f.FunctionNumber.ToString() == dataReport.Tables["FunctionTable"].Columns[i].ColumnName);
                    openXmlCreator.AddHeaderCell((function != null ? function.FunctionName : ""), 1);
                }

                // Rows alternate: the first row uses style 0 for text and 2 for numbers, the
                // second row 4 and 3, then back again.
                uint style = 0;
                foreach (DataRow row in dataReport.Tables["FunctionTable"].Rows) {
                    openXmlCreator.AddNewRow();

                    openXmlCreator.AddCell(row["CashierNumber"].ToString(), 1, DocumentFormat.OpenXml.Spreadsheet.CellValues.String, style);
                    openXmlCreator.AddCell(row["CashierName"].ToString(), 1, DocumentFormat.OpenXml.Spreadsheet.CellValues.String, style);
                    openXmlCreator.AddCell(row["Total"].ToString(), 1, DocumentFormat.OpenXml.Spreadsheet.CellValues.Number, style);

                    // Indexing ItemArray from 4 keeps each value under the header built from the
                    // same column index.
                    for (int i = 4; i < row.ItemArray.Length; i++)
                        openXmlCreator.AddCell(row.ItemArray[i].ToString(), 1, DocumentFormat.OpenXml.Spreadsheet.CellValues.Number, (style == 0) ? 2u : 3u);

                    style = (style == 0) ? 4u : 0u;
                }

                openXmlCreator.Save();
            }
        }
        
        /// <summary>
        /// Three fixed widths for code, title and total, then 20 per function; for 2 functions the
        /// result is {15, 25, 10, 20, 20}.
        /// </summary>
        private List<int> getColumnWidth(int countFunctions) {
            var listWidth = new List<int>() { 15, 25, 10 };
            for (int i = 1; i <= countFunctions; i++)
                listWidth.Add(20);
         return listWidth;   
        }

        protected override DatePeriodType? getAvailablePeriodTypes() {
            // A fixed integer cast to the flags enum; it does not reuse AVAILABLE_PERIOD_TYPES.
            return (DatePeriodType) 40399;
        }
    }
}
