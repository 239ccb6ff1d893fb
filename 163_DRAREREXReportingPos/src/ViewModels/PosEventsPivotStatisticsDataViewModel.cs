/*
 * Builds a pivot whose rows are functions and whose columns are POS terminals, POS operators or
 * cashiers, taking the first of those tables found in the DataSet. Each cell takes the Count of
 * the first "Data" row that matches the function name and the column's key, or an empty string
 * when none matches. Row totals stay at the all-items resource text. Links come from the URL
 * helper when one was given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace DRAREREX.Reporting.Pos.ViewModels
{
	public class PosEventsPivotStatisticsDataViewModel : PosEventsPivotDataViewModel
	{
		private readonly Func<object, string> _urlHelper;

		public PosEventsPivotStatisticsDataViewModel(Func<object, string> urlHelper)
			: base(urlHelper)
		{
			this._urlHelper = urlHelper;
		}

		public override IEnumerable<Row> Rows
		{
			get
			{
				DataTable items = Model.Data.Tables["Data"];
				String TerminalAttribute;
				DataTable terminals;
				// The table chosen also decides which "Data" column the column key is compared
				// with: PosGUID, PosOperatorID or CashierNumber.
				if (Model.Data.Tables.Contains("PosTerminal"))
				{
					terminals = Model.Data.Tables["PosTerminal"];
					TerminalAttribute = @"PosGUID";
				}
				else if (Model.Data.Tables.Contains("PosOperator"))
				{
					terminals = Model.Data.Tables["PosOperator"];
					TerminalAttribute = @"PosOperatorID";
				}
				else
				{
					terminals = Model.Data.Tables["Cashier"];
					TerminalAttribute = @"CashierNumber";
				}
				DataTable functions = Model.Data.Tables["Function"];

				var rows = new List<Row>();

				foreach (DataRow function in functions.Rows)
				{
					var row = new Row() { Id = function["Id"].ToString(), Name = function.Field<string>("Name"), Total = Resources.AllListItems };
					var rowItems = new List<Item>();
					foreach (DataRow terminal in terminals.Rows)
					{
						// Quotes are doubled so that names and ids containing an apostrophe still
						// form a valid Select filter.
						var foundRows = items.Select(string.Format("FunctionName = '{0}' AND {1} = '{2}'", (row.Name ?? string.Empty).Replace("'", "''"), TerminalAttribute, (terminal.Field<string>("Id") ?? string.Empty).Replace("'", "''")));
						// The key goes into CashierNumber, PosNumber or OperatorNumber according
						// to the IsCashier, IsPos and IsPosOperator flags; the other two
						// parameters are left empty.
						rowItems.Add(new Item() { xDimensionKeyId = terminal.Field<string>("Id"), FunctionNumber = row.Id, Count = foundRows.Length > 0 ? foundRows[0]["Count"].ToString() : string.Empty,
							Url = _urlHelper == null ? string.Empty : _urlHelper(new { ReportName, CashierNumber = IsCashier ? terminal.Field<string>("Id") : string.Empty, PosNumber = IsPos ? terminal.Field<string>("Id") : string.Empty, OperatorNumber = IsPosOperator ? terminal.Field<string>("Id") : string.Empty, FunctionNumber = row.FunctionNumber, From = From.ToString("s"), To = To.ToString("s"), StatusFilter }) });
					}
					row.Items = rowItems;
					// The row link passes all column keys comma-joined in the same parameter the
					// cells use.
					row.Url = _urlHelper == null ? string.Empty : _urlHelper(new { ReportName, CashierNumber = IsCashier ? row.ItemsNumList : string.Empty, PosNumber = IsPos ? row.ItemsNumList : string.Empty, OperatorNumber = IsPosOperator ? row.ItemsNumList : string.Empty, FunctionNumber = row.FunctionNumber, From = From.ToString("s"), To = To.ToString("s"), StatusFilter });
					rows.Add(row);
				}
				return rows;
			}
		}
	}
}
