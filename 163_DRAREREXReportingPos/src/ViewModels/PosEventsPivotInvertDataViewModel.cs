/*
 * Builds a pivot whose rows are cashiers and whose columns are functions, reading the "Function",
 * "Cashier" and "Data" tables of the model's DataSet. Names gives the function names in table
 * order, as column headers. Rows is rebuilt on every get: for each cashier and each function it
 * looks up the matching "Data" row and takes its Count, or an empty string when nothing matches.
 * When a URL helper was given, each cell and each row also gets a link from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace DRAREREX.Reporting.Pos.ViewModels
{
	public class PosEventsPivotInvertDataViewModel : PosEventsPivotDataViewModel
	{
		private readonly Func<object, string> _urlHelper;

		public PosEventsPivotInvertDataViewModel(Func<object, string> urlHelper)
			: base(urlHelper)
		{
			this._urlHelper = urlHelper;
		}

		public override IEnumerable<string> Names
		{
			get
			{
				DataTable functions = Model.Data.Tables["Function"];
				return functions.AsEnumerable().Select(xr => xr.Field<string>("Name")).ToList();
			}
		}

		public override IEnumerable<Row> Rows
		{
			get
			{
				DataTable items = Model.Data.Tables["Data"];
				DataTable functions = Model.Data.Tables["Function"];
				String FunctionAttribute = @"FunctionNumber";

				DataTable cashiers = Model.Data.Tables["Cashier"];

				var rows = new List<Row>();

				foreach (DataRow cashier in cashiers.Rows)
				{
					var row = new Row() { Id = cashier["Id"].ToString(), Name = cashier.Field<string>("Name"), Total = Resources.AllListItems };
					row.Total = cashier.Field<int>("Total").ToString();
					var rowItems = new List<Item>();
					foreach (DataRow function in functions.Rows)
					{
						// Single quotes are doubled to escape them inside the DataTable.Select
						// filter, so "O'Neil" becomes "O''Neil"; a null name or id is matched as
						// an empty string.
						var foundRows = items.Select(string.Format("CashierName = '{0}' AND {1} = '{2}'", (row.Name ?? string.Empty).Replace("'", "''"), FunctionAttribute, (function.Field<string>("Id") ?? string.Empty).Replace("'", "''")));
						// Only the first matching row's Count is used; further matches for the
						// same cashier and function are ignored.
						rowItems.Add(new Item() { xDimensionKeyId = function.Field<string>("Id"), CashierNumber = row.Id,
							Count = foundRows.Length > 0 ? foundRows[0]["Count"].ToString() : string.Empty, Url = _urlHelper == null ? string.Empty : _urlHelper(new { ReportName, FunctionNumber = function.Field<string>("Id"), CashierNumber = row.CashierNumber, From = From.ToString("s"), To = To.ToString("s"), StatusFilter }) });
					}
					row.Items = rowItems;
					row.Url = _urlHelper == null ? string.Empty : _urlHelper(new { ReportName, FunctionNumber = row.ItemsNumList, CashierNumber = row.CashierNumber, From = From.ToString("s"), To = To.ToString("s"), StatusFilter });
					rows.Add(row);
				}
				return rows;
			}
		}
	}
}
