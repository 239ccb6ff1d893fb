/*
 * A serializable report that counts POS events per cashier and function over the report period and
 * writes them as an Xlsx sheet. The selected cashiers and the function and status filters are
 * saved by GetObjectData and read back by the serialization constructor under the same member-name
 * keys. InitializeAdditionalViewData supplies the tree and drop-down choices. Generate sends only
 * Xlsx requests to generateXLS, which calls GetReportData. GetReportData queries storage in
 * batches of comma-joined cashier ids and pivots the rows into one dictionary per function, with
 * one entry per cashier number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using F = System.Func<System.Type, System.ComponentModel.DataAnnotations.ValidationAttribute>;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Reporting.Pos.Models.ReportsByCashier;
using DRAREREX.Utility;
using MoreLinq;
using DRAREREX.Reporting.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.Pos.Reports
{
    [Serializable]
    [ReportMetadataAttribute(Name = REPORT_NAME)]
	public class ReportByCashier : BasePosReport
	{
		public const string REPORT_NAME = "Pos/reports-by-cashier";

        /// <summary>
        /// The cashier identifiers picked in the tree. GetReportData calls Distinct on this list,
        /// so a null value makes generation throw ArgumentNullException.
        /// </summary>
        [TreeView(CASHIERS_PROPERTY_NAME, StaticSearch = true, IsRequired = true)]
        [LocalizedDisplayName("Pos", "CashierList")]
        public IEnumerable<string> Cashiers { get; set; }

        /// <summary>
        /// Holds the Value of the chosen drop-down item: "-1" for the All item, or a filter Id as
        /// text. GetReportData passes it through GetFunctionFilterGuid.
        /// </summary>
        [DropDownListView(ViewDataKey = FUNCTIONFILTER_VIEWDATA_KEY)]
        [LocalizedDisplayName("Pos", "FunctionFilterSettings")]
        public string FunctionFilter { get; set; }

        private const string CASHIERS_PROPERTY_NAME = "CashierList";

        [DropDownListView(ViewDataKey = STATUSFILTER_VIEWDATA_KEY)]
        [LocalizedDisplayName("Pos", "StatusFilter")]
        public string StatusFilter { get; set; }

        protected const string STATUSFILTER_VIEWDATA_KEY = "StatusFilters";
        private const string FUNCTIONFILTER_VIEWDATA_KEY = "FunctionFilters";

        internal ReportByCashier() {}

        /// <summary>
        /// Reads each property under the key that GetObjectData wrote, so the two methods must keep
        /// using the same GetMemberName calls. If a stored value has another type, `as` leaves the
        /// property null.
        /// </summary>
        protected ReportByCashier(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Cashiers = info.GetValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Cashiers), typeof(IEnumerable<string>)) as IEnumerable<string>;
            FunctionFilter = info.GetValue(ReflectionUtility.GetMemberName<string>(() => FunctionFilter), typeof(string)) as string;
            StatusFilter = info.GetValue(ReflectionUtility.GetMemberName<string>(() => StatusFilter), typeof(string)) as string;
        }

        /// <summary>
        /// The three keys come from ReflectionUtility.GetMemberName on each property, matching the
        /// calls in the deserializing constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Cashiers), Cashiers);
            si.AddValue(ReflectionUtility.GetMemberName<string>(() => FunctionFilter), FunctionFilter);
            si.AddValue(ReflectionUtility.GetMemberName<string>(() => StatusFilter), StatusFilter);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // Offers only cashiers whose Fired value is empty, and passes the current Cashiers
            // selection so those entries can be shown as chosen.
            data.Add(CASHIERS_PROPERTY_NAME, new SelectCashierList(CASHIERS_PROPERTY_NAME, posStorage.GetCashiers().Where(a => !a.Fired.HasValue), Cashiers));
            
            data.Add(FUNCTIONFILTER_VIEWDATA_KEY, getFunctionFilters());
            data.Add(STATUSFILTER_VIEWDATA_KEY, getStatusFilters());
        }

        /// <summary>
        /// Builds the function drop-down. The first item is "-1"/All and is marked selected when
        /// FunctionFilter is null or empty. One item follows for each storage filter, marked
        /// selected when its Id text equals FunctionFilter exactly.
        /// </summary>
        private IEnumerable<System.Web.Mvc.SelectListItem> getFunctionFilters()
        {
            return new System.Web.Mvc.SelectListItem[]
                   {new System.Web.Mvc.SelectListItem
                    {
                        Value = "-1",
                        Text = Resources.AllListItems,
                        Selected = string.IsNullOrEmpty(FunctionFilter)
                    }}.Union(posStorage.GetFunctionFilterList().Select(f =>
                                                   new System.Web.Mvc.SelectListItem
                                                   {
                                                       Text = f.Name,
                                                       Value = f.Id.ToString(),
                                                       Selected = string.Equals(f.Id.ToString(), FunctionFilter)
                                                   })).ToArray();
        }

        /// <summary>
        /// Same layout as getFunctionFilters, but it uses the status filter list, localized names
        /// and StatusFilterID as the value.
        /// </summary>
        private IEnumerable<System.Web.Mvc.SelectListItem> getStatusFilters()
        {
            return new System.Web.Mvc.SelectListItem[]
                   {new System.Web.Mvc.SelectListItem
                    {
                        Value = "-1",
                        Text = Resources.AllListItems,
                        Selected = string.IsNullOrEmpty(StatusFilter)
                    }}.Union(posStorage.GetEventStatusFilterList().Select(f =>
                                                   new System.Web.Mvc.SelectListItem
                                                   {
                                                       Text = f.GetLocalizedName(),
                                                       Value = f.StatusFilterID.ToString(),
                                                       Selected = string.Equals(f.StatusFilterID.ToString(), StatusFilter)
                                                   })).ToArray();
            
        }

		/// <summary>
		/// Any format other than Xlsx writes nothing to the stream. Slashes in DisplayName become
		/// dashes, so "Pos/Cashiers" is passed as "Pos-Cashiers".
		/// </summary>
		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{
			if (reportFormat == ReportFormat.Xlsx)
				generateXLS(stream, DisplayName.Contains("/") ? DisplayName.Replace('/', '-') : DisplayName, generateDate);
		}

		protected virtual void generateXLS(Stream stream, string reportName, DateTime generateDate)
		{
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);
            CashierEventsModel data = GetReportData(generateDate);

            // The first two widths are for the Events and Total columns, then there is one width
            // of 45 per cashier column. For example, three cashiers give {30, 40, 45, 45, 45}.
            var columnWidths = new List<int> {30, 40};
            columnWidths.AddRange(Enumerable.Repeat(45, data.Cashiers.Count).ToList());

            using (var helper = new OpenXmlCreator(stream, reportName, columnWidths))
            {
                // The rows are a title row, a date-range row and an empty spacer row, followed by
                // the column header row.
                helper.OpenRow();
                helper.AddHeaderCell(reportName, 12, 3);
                helper.CloseRow();
                helper.OpenRow();
                helper.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.DateAndTime), to.ToString(DateTimeFormat.DateAndTime)), 13, 2);
                helper.CloseRow();
                helper.OpenRow();
                helper.CloseRow();
                helper.OpenRow();
                helper.AddHeaderCell(T("Shared", "Events"), 9, 1);
                helper.AddHeaderCell(T("GridColumn", "Total"), 9, 1);
                // Header cells follow the order of data.Cashiers, and the data loop below walks
                // the same list, so each count lands under its cashier's name.
                foreach (CashierInfo cashier in data.Cashiers)
                    helper.AddHeaderCell(cashier.CashierName, 9, 1);
                helper.CloseRow();

                // Alternates on every data row: 11 for the first row, 10 for the second, 11 for
                // the third, and so on.
                int index = 11;
                foreach (var cashierEvents in data.Data)
                {
                    helper.OpenRow();
                    helper.AddCell(cashierEvents["FunctionName"].ToString(), index, 1);
                    helper.AddCell((int)cashierEvents["Total"], index, 1);
                    foreach (CashierInfo cashier in data.Cashiers)
                    {
                        // A function dictionary has no key for a cashier who had no row for that
                        // function, and such cells show "-".
                        if (cashierEvents.ContainsKey(cashier.CashierNumber))
                            helper.AddCell((int) cashierEvents[cashier.CashierNumber], index, 1);
                        else 
                            helper.AddCell("-", index, 1);
                    }
                    helper.CloseRow();
                    index = index == 11 ? 10 : 11;
                }
            }


		}

        /// <summary>
        /// Collects the event rows for all selected cashiers in batches, then turns them into one
        /// dictionary per function number. Each dictionary holds FunctionName, FunctionNumber,
        /// Total and a count for each cashier number. It also returns the list of cashiers that had
        /// any rows.
        /// </summary>
        internal CashierEventsModel GetReportData(DateTime generateDate)
        {
            // Distinct keeps a repeated cashier id from being sent, and counted, more than once.
            var query = Cashiers.Distinct().ToArray();
            var resultByCashier = string.Empty;

            List <CashierEvents> listEvents = new List<CashierEvents>();
            for (int i = 0; i < query.Length; i++)
            {
                // An id is appended only while the current length plus the id's length is below
                // 4000, so a batch string never exceeds 4000 characters, including its trailing
                // comma. With 10-character ids, each id adds 11 characters. After 363 ids the
                // length is 3993, and 3993 + 10 is not below 4000, so that batch is queried.
                if (resultByCashier.Length + query[i].Length < 4000)
                    resultByCashier += query[i] + ",";
                else
                {
                    listEvents.AddRange(
                        posStorage.GetEventsByCashierReportData2(Period.GetFrom(generateDate),
                            Period.GetTo(generateDate), resultByCashier,
                            GetStatusFilterGuid(StatusFilter), GetFunctionFilterGuid(FunctionFilter)));
                    // Starts the next batch with the id that did not fit, so no id is skipped.
                    resultByCashier = query[i] + ",";
                }
            }

            // Queries the last, partly filled batch. If Cashiers is empty the string stays empty,
            // no query runs, and the model has no rows or cashiers.
            if (!string.IsNullOrEmpty(resultByCashier))
            {
                listEvents.AddRange(
                    posStorage.GetEventsByCashierReportData2(Period.GetFrom(generateDate), Period.GetTo(generateDate),
                                                            resultByCashier, GetStatusFilterGuid(StatusFilter),
                                                            GetFunctionFilterGuid(FunctionFilter)));
            }

            // Groups the rows by function number. The name is taken from the first row of each
            // group, and the total is the sum of CountEvents across all cashiers for that
            // function.
            var functionNameList = listEvents.GroupBy(d => d.FunctionNumber).Select(
                g => new {idFunction = g.Key, functionName = g.First().FunctionName, countTotalEvents = g.Sum(s => s.CountEvents)}).ToList();
            List<string> columnNames = new List<string> {T("Shared", "Events"), T("GridColumn", "Total")};
            columnNames.AddRange(listEvents.OrderBy(o=>o.CashierName).Select(s=>s.CashierName));
            List<Dictionary<string, object>> cashierEvents = new List<Dictionary<string, object>>();
            foreach (var item in functionNameList)
            {
                // Orders the rows for this function by cashier name before they are added to the
                // dictionary.
                var eventsByFuncNum = listEvents.Where(q => q.FunctionNumber == item.idFunction).ToList().OrderBy(o=>o.CashierName).ToList();
                var dic = new Dictionary<string, object>();
                dic.Add("FunctionName", item.functionName);
                dic.Add("FunctionNumber", item.idFunction);
                dic.Add("Total", item.countTotalEvents);
                foreach (var ev in eventsByFuncNum)
                {
                    // Keys are cashier numbers. Dictionary.Add throws if two rows share a function
                    // and cashier number, or if a cashier number equals FunctionName,
                    // FunctionNumber or Total.
                    dic.Add(ev.CashierNumber, ev.CountEvents);
                }
                cashierEvents.Add(dic);
            }
            // Keeps the first row for each cashier number, in the order of listEvents. Only
            // cashiers that returned at least one row get a column.
            var cashierInfoList = listEvents.DistinctBy(s => s.CashierNumber).Select(s => new CashierInfo { CashierName = s.CashierName, CashierNumber = s.CashierNumber, Hired = s.Hired }).ToList();

            return new CashierEventsModel { Data = cashierEvents, Cashiers = cashierInfoList };
        }

        /// <summary>
        /// The report accepts any date period type.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.Any;
        }
    }
}
