/*
 * Reshapes a three-table result into a cross-tab of per-cashier event counts by function.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.Pos.Templates
{
    class EventsTemplate : ReportTemplate
    {
        public static readonly Guid TEMPLATE_ID = new Guid("E4B161C0-148E-43FD-8433-F14487C446B1");

        public EventsTemplate(string name) : base(TEMPLATE_ID, name) { }

        /// <summary>
        /// Requires tables in the order per-event counts, per-cashier totals, function list; an
        /// empty set is logged and returned untouched.
        /// </summary>
        public override DataSet PrepareData(DataSet dataSet)
        {
            if (dataSet.Tables.Count <= 0)
            {
                Log.Error("[EventsByCashierTemplate]: Cannot prepare data. The dataset is empty.");
                return dataSet;
            }
            dataSet.Tables[0].TableName = "Data";
            dataSet.Tables[1].TableName = "TotalData";
            dataSet.Tables[2].TableName = "ListFunctions";

            // Fixed cashier columns come first, then one int column per function number, named by
            // that number.
            var functionTable = new DataTable("FunctionTable");
            var cashierIdCol = new DataColumn("CashierNumber") { DataType = typeof(string) };
            var cashierCol = new DataColumn("CashierName") { DataType = typeof(string) };
            var totalCol = new DataColumn("Total") { DataType = typeof(int) };
            var hComln = new DataColumn("Hired") { DataType = typeof(DateTime), AllowDBNull = true };

            functionTable.Columns.AddRange(new[] { cashierIdCol, cashierCol, hComln, totalCol });
            foreach (DataRow functionRow in dataSet.Tables[2].Rows)
            {
                // A repeated FunctionNumber in the function list makes this add throw, since
                // column names must be unique.
                functionTable.Columns.Add(new DataColumn(functionRow["FunctionNumber"].ToString()) { DataType = typeof(int) });
            }
            var dataTable = dataSet.Tables[0].Select().ToList();

            // One output row per totals row; function columns with no matching count stay null.
            // Example: counts for cashier 5 of 3 for 2001 and 1 for 2003, with functions 2001,
            // 2003, 2005, give 2001=3, 2003=1, 2005 empty.
            foreach (DataRow cashierRow in dataSet.Tables[1].Rows)
            {
                var cashierNumber = cashierRow["CashierNumber"].ToString();
                var items = dataTable.Where(x => x["CashierNumber"].ToString() == cashierNumber).OrderBy(x => x["FunctionNumber"].ToString()).ToArray();

                var newRow = functionTable.NewRow();
                newRow["CashierName"] = cashierRow["CashierName"];
                newRow["CashierNumber"] = cashierRow["CashierNumber"];
                newRow["Hired"] = cashierRow["Hired"];
                newRow["Total"] = cashierRow["Total"];
                foreach (var item in items)
                {
                    // A count whose FunctionNumber is missing from the function list has no column
                    // here, and this assignment throws.
                    newRow[item["FunctionNumber"].ToString()] = item["Count"];
                }
                functionTable.Rows.Add(newRow);
            }

            // Afterwards the set holds TotalData, ListFunctions and FunctionTable; the raw Data
            // table is dropped.
            dataSet.Tables.Add(functionTable);
            dataSet.Tables.Remove("Data");
            return dataSet;
        }
    }
}
