/*
 * Builds a pivot grid from a DataSet. Each row of the "Function" table becomes one grid row, and
 * each row of the first key table found becomes one column. The key tables are checked in the
 * order PosTerminal, then PosOperator, then Cashier. Cell counts are looked up in the "Data"
 * table. Every cell and every row gets a link from the injected URL function, which receives a
 * route-values object with the report name, the key, the function, the From/To range in "s" format
 * and the status filter. Model, the dates and the filters must be set before Rows or Names is
 * read, because both properties recompute on every access.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using DRAREREX.Reporting.Pos.Models;

namespace DRAREREX.Reporting.Pos.ViewModels
{
	public class PosEventsPivotDataViewModel
	{
		/// <summary>
		/// Maps a route-values object to a URL; when it is null, every Url in Rows is empty.
		/// </summary>
		private readonly Func<object, string> _urlHelper;

		public PosEventsPivotDataViewModel(Func<object, string> urlHelper)
		{
			_urlHelper = urlHelper;
		}

		public PivotReportResultData Model { get; set; }
		public string ReportName { get; set; }
		public string ResultUrl { get; set; }
		public DateTime From { get; set; }
		public DateTime To { get; set; }
		public String TreeValues { get; set; }

		public String StatusFilter { get; set; }
		public Dictionary<String, String> StatusFilterCollection { get; set; }

		/// <summary>
		/// Prepends an "all" entry with an empty value, which is selected when StatusFilter is null
		/// or empty. A dictionary entry is selected when its key equals StatusFilter ignoring case,
		/// so "open" selects key "Open". StatusFilterCollection must be non-null.
		/// </summary>
		public IEnumerable<SelectListItem> GetStatusFilterListItems()
		{
			return new[] { new SelectListItem { Value = String.Empty, Text = Resources.AllListItems, Selected = String.IsNullOrEmpty(StatusFilter) } }.
				Union(StatusFilterCollection.Select(i => new SelectListItem { Text = i.Value, Value = i.Key, Selected = String.Equals(i.Key.ToString(), StatusFilter, StringComparison.OrdinalIgnoreCase) })).ToArray();
		}

		public String FunctionFilter { get; set; }
		public Dictionary<String, String> FunctionFilterCollection { get; set; }

		/// <summary>
		/// Same scheme as GetStatusFilterListItems, applied to FunctionFilter and
		/// FunctionFilterCollection.
		/// </summary>
		public IEnumerable<SelectListItem> GetFunctionFilterListItems()
		{
			return new[] { new SelectListItem { Value = String.Empty, Text = Resources.AllListItems, Selected = String.IsNullOrEmpty(FunctionFilter) } }.
				Union(FunctionFilterCollection.Select(i => new SelectListItem { Text = i.Value, Value = i.Key, Selected = String.Equals(i.Key.ToString(), FunctionFilter, StringComparison.OrdinalIgnoreCase) })).ToArray();
		}
		public Boolean ShowCodeColumn { get; set; }
		public Boolean IsEmpty { get { return Model.Data.Tables["Data"].Rows.Count == 0; } }
		/// <summary>
		/// These flags only test whether a table exists, so several can be true at once. Rows fills
		/// each matching route value in its links independently.
		/// </summary>
		public Boolean IsCashier { get { return Model.Data.Tables.Contains("Cashier"); } }
		public Boolean IsPos { get { return Model.Data.Tables.Contains("PosTerminal"); } }
		public Boolean IsPosOperator { get { return Model.Data.Tables.Contains("PosOperator"); } }

		public virtual IEnumerable<String> Names
		{
			get
			{
				// Uses the same table priority as Rows, so the headers come out in the same order
				// as each Row's Items.
				DataTable dataTable = Model.Data.Tables.Contains("PosTerminal") ? Model.Data.Tables["PosTerminal"] : Model.Data.Tables.Contains("PosOperator") ? Model.Data.Tables["PosOperator"] : Model.Data.Tables["Cashier"];
				return dataTable.AsEnumerable().Select(xr => xr.Field<String>("Name")).ToList();
			}
		}

		public virtual IEnumerable<Row> Rows
		{
			get
			{
				DataTable dataTable1 = Model.Data.Tables["Data"];
				DataTable dataTable2;
				String searchValue;

				if (Model.Data.Tables.Contains("PosTerminal"))
				{
					dataTable2 = Model.Data.Tables["PosTerminal"];
					// searchValue names the column in "Data" that holds this key table's Id.
					searchValue = "PosGUID";
				}
				else
				{
					if (Model.Data.Tables.Contains("PosOperator"))
					{
						dataTable2 = Model.Data.Tables["PosOperator"];
						searchValue = "PosOperatorID";
					}
					else
					{
						dataTable2 = Model.Data.Tables["Cashier"];
						searchValue = "CashierNumber";
					}
				}

				DataTable dataTable3 = Model.Data.Tables["Function"];

				List<Row> rows = new List<Row>();

				// Id is read through ToString so any column type works, while Total must be an
				// Int32 column.
				foreach (DataRow funcRow in dataTable3.Rows)
				{
					Row funcRowItem = new Row();
					funcRowItem.Id = funcRow["Id"].ToString();
					funcRowItem.Name = funcRow.Field<String>("Name");
					funcRowItem.Total = funcRow.Field<Int32>("Total").ToString();

					List<Item> items = new List<Item>();

					// One Item per key-table row in table order, so every Row has the same number
					// of Items and they line up with Names.
					foreach (DataRow funcX in dataTable2.Rows)
					{
						String keyId = funcX.Field<String>("Id");
						// For Id 3, PosGUID and key ab'c this gives FunctionNumber = 3 AND PosGUID
						// = 'ab''c'. Doubling the quote keeps the key inside the literal. Only the
						// first match's Count is used, and no match gives an empty string.
						DataRow [] dataRows = dataTable1.Select(String.Format("FunctionNumber = {0} AND {1} = '{2}'", funcRowItem.Id, searchValue, keyId == null ? null : keyId.Replace("'", "''")));
						items.Add(new Item
						               	{
						               		xDimensionKeyId = funcX.Field<String>("Id"),
						               		FunctionNumber = funcRowItem.Id,
											Count = (dataRows.Length > 0) ? dataRows[0]["Count"].ToString() : String.Empty, 
											Url = _urlHelper==null?String.Empty:_urlHelper.Invoke(new {ReportName, CashierNumber = IsCashier ? funcX.Field<string>("Id") : string.Empty , PosGuid = IsPos ? funcX.Field<string>("Id") : string.Empty, PosOperatorId=IsPosOperator?funcX.Field<string>("Id"):string.Empty, funcRowItem.FunctionNumber, From = From.ToString("s"), To = To.ToString("s"), StatusFilter })
								});
					}

					// Items must be assigned before the row Url is built, because ItemsNumList
					// joins the Items' keys.
					funcRowItem.Items = items;
					// The row link passes every column key as a comma list; keys A and B give
					// "A,B".
					funcRowItem.Url = _urlHelper==null?String.Empty:_urlHelper.Invoke(new {ReportName,CashierNumber = IsCashier ? funcRowItem.ItemsNumList : string.Empty, PosGuid = IsPos ? funcRowItem.ItemsNumList : string.Empty, PosOperatorId = IsPosOperator ? funcRowItem.ItemsNumList : string.Empty, funcRowItem.FunctionNumber, From = From.ToString("s"), To = To.ToString("s"), StatusFilter });

					rows.Add(funcRowItem);
				}
				return rows;
			}
		}

		public class Item
		{
			public String xDimensionKeyId { get; set; }
			public String FunctionNumber { get; set; }
			public String CashierNumber { get; set; }
			public String Count { get; set; }
			public String Url { get; set; }
		}

		public class Row
		{
			public String Id { get; set; }
			public String Name { get; set; }
			public String Total { get; set; }
			public IEnumerable<Item> Items { get; set; }
			public String ItemsNumList
			{
				get { return String.Join(",", Items.Select(i => i.xDimensionKeyId).ToArray()); }
			}
			/// <summary>
			/// FunctionNumber and CashierNumber both return Id, and Rows passes FunctionNumber into
			/// its links under that name.
			/// </summary>
			public String FunctionNumber { get { return Id; } }
			public String CashierNumber { get { return Id; } }
			public String Url { get; set; }
		}

		public String DataJson { get; set; }

		public bool HideStatusFilterForm { get; set; }
	}
}
