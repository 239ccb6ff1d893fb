/*
 * Turns a report query's three result tables into a pivot for the cashier report. Each function
 * listed in the second table becomes one row carrying its number, name and total. Each cashier in
 * the third table becomes a column, filled with that cashier's count for the function from the
 * first table. The detail table is then dropped, so the returned set holds TotalData, ListCashiers
 * and the new CashierTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRAREREX.Intellect.Pos.Properties;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.Pos.Templates
{
	/// <summary>
	/// <c>Template</c> for generating report about count by cashiers's functions type categories and events count
	/// </summary>
	internal class CashierTemplate : ReportTemplate
	{

		/// <summary>
		/// Template id
		/// </summary>
		public static readonly Guid TEMPLATE_ID = new Guid("D4B161C0-148E-43FD-8433-F14487C446B1");

		public CashierTemplate(string name)
			: base(TEMPLATE_ID, name)
		{ }

		/// <summary>
		/// Preparing source data for template's use
		/// </summary>
		/// <param name="dataSet">source data</param>
		/// <returns>prepared data for template</returns>
		public override DataSet PrepareData(DataSet dataSet)
		{
			// With no tables there is nothing to rename, so the set is logged and returned
			// unchanged.
			if (dataSet.Tables.Count <= 0)
			{
				Log.Error("[CashierTemplate]: Cannot prepare data. The dataset is empty.");
				return dataSet;
			}

			// Renaming by position relies on the query returning detail rows, per-function totals
			// and the cashier list in that order.
			dataSet.Tables[0].TableName = "Data";
			dataSet.Tables[1].TableName = "TotalData";
			dataSet.Tables[2].TableName = "ListCashiers";

			DataTable tableCashiers = new DataTable("CashierTable");

			DataColumn column = new DataColumn("FunctionNumber")
			{
				DataType = typeof(int)
			};
			DataColumn column1 = new DataColumn("FunctionName")
			{
				DataType = typeof(string)
			};
			DataColumn column2 = new DataColumn("Total")
			{
				DataType = typeof(int)
			};
			tableCashiers.Columns.AddRange(new DataColumn[] { column, column1, column2 });

			// One column per cashier, named by its number, lets each detail row's CashierNumber
			// address its cell directly.
			foreach (DataRow row in dataSet.Tables[2].Rows)
			{
				tableCashiers.Columns.Add(new DataColumn(row["CashierNumber"].ToString())
				{
					DataType = typeof(string)
				});
			}

			List<DataRow> dataRows = dataSet.Tables[0].Select().ToList();

			foreach (DataRow row in dataSet.Tables[1].Rows)
			{
				string functionNumber = row["FunctionNumber"].ToString();

				// If several detail rows share a cashier, the later one in this name order
				// overwrites the earlier cell value.
				DataRow[] rsByCashier = dataRows
					.Where(x => x["FunctionNumber"].ToString() == functionNumber)
					.OrderBy((x => x["FunctionName"].ToString()))
					.ToArray();

				DataRow newRow = tableCashiers.NewRow();

				newRow["FunctionNumber"] = row["FunctionNumber"];
				newRow["FunctionName"] = row["FunctionName"];
				newRow["Total"] = row["Total"];

				foreach (DataRow row1 in rsByCashier)
				{
					newRow[row1["CashierNumber"].ToString()] = row1["Count"];
				}
				tableCashiers.Rows.Add(newRow);
			}

			dataSet.Tables.Add(tableCashiers);
			dataSet.Tables.Remove("Data");
			return dataSet;
		}
	}
}
