/*
 * Builds a function-by-cashier event count grid from the three DataTables in Model.Data: Data,
 * Cashier and Function. The constructor reads the code-column, new-cashier icon and new-cashier
 * day window settings and keeps an optional URL-building delegate. Names gives one column per
 * cashier and flags recently hired ones. Rows gives one row per function, with one count cell per
 * cashier and drill-down URLs when the delegate is not null. Model, ReportName, From, To and
 * StatusFilter should be set before Rows is read, since each cell URL is built from them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Resources;
using System.Web.Mvc;
using System.Configuration;
using DRAREREX.Reporting.Pos.Models;

namespace DRAREREX.Reporting.Pos.ViewModels
{
    /// <summary>
    /// Класс содержит данные для построения страницы отчета
    /// "Статистика событий: все сотрудники"
    /// </summary>
    public class ReportStatisticsDataViewModel
    {
        /// <summary>
        /// May be null. Rows then leaves every URL as an empty string instead of calling it.
        /// </summary>
        private readonly Func<object, string> _urlHelper;
        /// <summary>
        /// Настройка для определения видимости колонки "Код"
        /// </summary>
		public bool ShowCodeColumn { get; set; }

		/// <summary>
		/// The day window Names uses to flag new cashiers. It starts at 30 and is overwritten by
		/// the CountDaysNewCashier setting when present; an unparsable value leaves 0.
		/// </summary>
		protected Int32 CountDaysNewCashier = 30; //Для тестов сделал 30 дней для определения "Новый кассир".

        public bool ShowIconNewCashier { get; set; }

        public ReportStatisticsDataViewModel(Func<object, string> urlHelper)
	    {
			bool _showCodeColumn = false;
			// A missing or unparsable setting leaves the flag false.
			if (ConfigurationManager.AppSettings["PosShowCodeColumn"] != null)
			{
				bool.TryParse(ConfigurationManager.AppSettings["PosShowCodeColumn"], out _showCodeColumn);
			}
			ShowCodeColumn = _showCodeColumn;

	        bool _showIconNewCashier = false;
			if (ConfigurationManager.AppSettings["ShowIconNewCashier"] != null)
			{
				bool.TryParse(ConfigurationManager.AppSettings["ShowIconNewCashier"], out _showIconNewCashier);
			}
			ShowIconNewCashier = _showIconNewCashier;

            if (ConfigurationManager.AppSettings["CountDaysNewCashier"] != null)
            {
                // When the setting is present but not an integer, TryParse writes 0, so only
                // cashiers hired under a day ago still count as new.
                Int32.TryParse(ConfigurationManager.AppSettings["CountDaysNewCashier"], out CountDaysNewCashier);
		}

		_urlHelper = urlHelper;
	    }

        /// <summary>
        /// Must hold a DataSet with Data, Cashier and Function tables before Names or Rows is read.
        /// </summary>
        public PivotReportResultData Model { get; set; }

        public string ReportName { get; set; }
        public string ResultUrl { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public string TreeValues { get; set; }
        public string StatusFilter { get; set; }
        public Dictionary<string, string> StatusFilterCollection { get; set; }

        /// <summary>
        /// The all-items entry has an empty value and is selected when StatusFilter is null or
        /// empty. Every collection entry is selected on a case-insensitive key match.
        /// </summary>
        public IEnumerable<SelectListItem> GetStatusFilterListItems()
        {
            return new[] { new SelectListItem 
                    {
                        Value = String.Empty,
                        Text = Resources.AllListItems,
                        Selected = String.IsNullOrEmpty(StatusFilter),
                    }
                }
                    .Union(
                           from i in StatusFilterCollection
                           select new SelectListItem
                           {
                               Text = i.Value,
                               Value = i.Key,
                               Selected = String.Equals(i.Key.ToString(), StatusFilter, StringComparison.OrdinalIgnoreCase)
                           }).ToArray();
        }

        public string FunctionFilter { get; set; }
        public Dictionary<string, string> FunctionFilterCollection { get; set; }

        /// <summary>
        /// Works the same way as the status list, but over FunctionFilterCollection and
        /// FunctionFilter.
        /// </summary>
        public IEnumerable<SelectListItem> GetFunctionFilterListItems()
        {
            return new[] { new SelectListItem 
                    {
                        Value = String.Empty,
                        Text = Resources.AllListItems,
                        Selected = String.IsNullOrEmpty(FunctionFilter),
                    }
                }
                .Union(
                        from i in FunctionFilterCollection
                        select new SelectListItem
                        {
                            Text = i.Value,
                            Value = i.Key,
                            Selected = String.Equals(i.Key.ToString(), FunctionFilter, StringComparison.OrdinalIgnoreCase)
                        }).ToArray();
        }

        public virtual IEnumerable<Column> Names
        {
            get
            {
                // A cashier is flagged when Hired is not null and the whole days since Hired are
                // not more than CountDaysNewCashier. With 30, a cashier hired 30 days and 23 hours
                // ago gives Days 30 and is flagged; at 31 days it is not. The comparison uses
                // local DateTime.Now.
                return Model.Data.Tables["Cashier"].AsEnumerable().Select(x => new Column { Name = x.Field<string>("Name"), Selected = x.Field<DateTime?>("Hired").HasValue && !((DateTime.Now - x.Field<DateTime>("Hired")).Days > CountDaysNewCashier) }).ToList();
            }
        }

        public string DataJson { get; set; }

        public bool HideStatusFilterForm { get; set; }

        public IEnumerable<Row> Rows
        {
            get
            {
                // Data is expected to hold FunctionName, CashierNumber and Count columns; Cashier
                // holds Id, Name and Hired; Function holds Id and Name.
                var data = Model.Data.Tables["Data"];
                var cashiers = Model.Data.Tables["Cashier"];
                var cashierColumnName = "CashierNumber";
                var functions = Model.Data.Tables["Function"];

                var rows = new List<Row>();
                // Rows follow the order of the Function table, and cells within a row follow the
                // order of the Cashier table.
                foreach (System.Data.DataRow function in functions.Rows)
                {
                    Row row = new Row
                    {
                        Id = function["Id"].ToString(),
                        Name = function.Field<string>("Name"),
                        Total = Resources.AllListItems,
                    };

                    var items = new List<Item>();

                    foreach (System.Data.DataRow cashier in cashiers.Rows)
                    {
                        // Finds the Data rows for this function name and cashier id with a
                        // DataTable filter expression. Both values are escaped so that quotes
                        // cannot break the filter.
                        var datas = data.Select(String.Format("FunctionName = '{0}' AND {1} = '{2}'", EscapeFilterValue(row.Name), cashierColumnName, EscapeFilterValue(cashier.Field<string>("Id"))));
                        items.Add(new Item
                        {
                            xDimensionKeyId = cashier.Field<string>("Id"),
                            FunctionNumber = row.Id,
                            Count = (datas.Length > 0) ? datas[0]["Count"].ToString() : string.Empty,
                            Url = _urlHelper == null ? string.Empty : _urlHelper(new { report = ReportName, cashierNumList = cashier.Field<string>("Id"), functionNumber = row.FunctionNumber, dateFrom = From.ToString("s"), dateTo = To.ToString("s"), status = StatusFilter }),
                        });
                    }
                    // Items must be assigned before row.Url is built, because ItemsNumList reads
                    // Items and would throw on null.
                    row.Items = items;
                    // The row link covers every cashier at once. For example, cashier ids 5 and 7
                    // give cashierNumList "5,7".
                    row.Url = _urlHelper == null ? string.Empty : _urlHelper(new { report = ReportName, cashierNumList = row.ItemsNumList, functionNumber = row.FunctionNumber, dateFrom = From.ToString("s"), dateTo = To.ToString("s"), status = StatusFilter });

                    rows.Add(row);
                }

                return rows;
            }
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside the quoted literal of the filter
        /// expression; for example, A'B becomes A''B. Null is returned as null, which String.Format
        /// writes as empty text.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// One grid column header: the cashier name and whether that cashier counts as new.
        /// </summary>
        public class Column
        {
            public string Name { get; set; }
            public bool Selected { get; set; }
        }

        /// <summary>
        /// One grid cell: the cashier id, the function id, the count text and the drill-down URL.
        /// </summary>
        public class Item
        {
            public string xDimensionKeyId { get; set; }
            public string FunctionNumber { get; set; }
            public string CashierNumber { get; set; }
            public string Count { get; set; }
            public string Url { get; set; }
        }

        /// <summary>
        /// One grid row per function. Id holds the function's Id as text, and Items holds one cell
        /// per cashier.
        /// </summary>
        public class Row
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Total { get; set; }
            public IEnumerable<Item> Items { get; set; }
            public string ItemsNumList
            {
                // Joins the cell cashier ids with commas, in cell order. Items must not be null.
                get { return string.Join(",", Items.Select(i => i.xDimensionKeyId).ToArray()); }
            }
            public string FunctionNumber
            {
                get { return Id; }
            }
            public string CashierNumber
            {
                get { return Id; }
            }
            public string Url { get; set; }
            public bool Selected { get; set; }
        }
    }
}
