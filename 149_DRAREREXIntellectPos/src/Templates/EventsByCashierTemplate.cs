/*
 * Builds a report data set grouped by event. The first result table is renamed Data. A Cashier
 * table (Id, Name) lists each distinct cashier number once, and a Function table (Id, Name, Total)
 * holds the summed Count for each function number. Rows are visited in ascending CashierName
 * order, so Cashier rows come out sorted by name. A number seen with several names keeps the first
 * one met.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DRAREREX.Intellect.Pos.Templates
{
    /// <summary>
    /// Группировка событий по эвентам.
    /// </summary>
    class EventsByCashierTemplate : ReportTemplate
    {
        /// <summary>
        /// Fixed identity of this template, passed with the display name to the base
        /// ReportTemplate.
        /// </summary>
        public static readonly Guid TEMPLATE_ID = new Guid("D4B161C0-148E-43FD-8433-F14487C446B1");

        public EventsByCashierTemplate(string name) : base(TEMPLATE_ID, name)
        {
        }

        public override DataSet PrepareData(DataSet dataSet)
        {
            // Without a first table there is nothing to group, so the error is logged and the data
            // set is returned untouched.
            if (dataSet.Tables.Count <= 0)
            {
                DRAREREX.Logging.Log.Error("[EventsByCashierTemplate]: Cannot prepare data. The dataset is empty.");
                return dataSet;
            }

            DataTable dataTable = dataSet.Tables[0];
            dataTable.TableName = "Data";

            DataTable cashierTable = new DataTable("Cashier");
            DataTable functionTable = new DataTable("Function");

            DataColumn cashierIdColumn = new DataColumn("Id") { DataType = typeof(string) };
            DataColumn cashierNameColumn = new DataColumn("Name") { DataType = typeof(string) };

            DataColumn functionIdColumn = new DataColumn("Id") { DataType = typeof(string) };
            DataColumn functionNameColumn = new DataColumn("Name") { DataType = typeof(string) };
            DataColumn functionTotalCountColumn = new DataColumn("Total") { DataType = typeof(int) };

            // Cashier is added before Function, so after Data the two new tables sit at indexes 1
            // and 2 in that order.
            dataSet.Tables.AddRange(new[] { cashierTable, functionTable });
            cashierTable.Columns.AddRange(new[] { cashierIdColumn, cashierNameColumn });
            functionTable.Columns.AddRange(new[] { functionIdColumn, functionNameColumn, functionTotalCountColumn });

            HashSet<string> cashierHash = new HashSet<string>();
            Dictionary<string, int> eventTotals = new Dictionary<string, int>();

            foreach (DataRow row in dataTable.Select(string.Empty, "CashierName ASC"))
            {
                string cashierId = Convert.ToString(row["CashierNumber"]);
                string cashierName = Convert.ToString(row["CashierName"]);

                if (!cashierHash.Contains(cashierId))
                {
                    cashierHash.Add(cashierId);
                    cashierTable.Rows.Add(new object[] { cashierId, cashierName });
                }

                string functionId = Convert.ToString(row["FunctionNumber"]);
                string functionName = Convert.ToString(row["FunctionName"]);

                int count = Convert.ToInt32(row["Count"]);
                int total;

                if (!eventTotals.TryGetValue(functionId, out total))
                {
                    eventTotals.Add(functionId, count);
                    functionTable.Rows.Add(new object[] { functionId, functionName, count });
                }
                else
                {
                    // Both branches keep eventTotals and the Function row's Total equal. The row
                    // found here always exists because it was added when the id first entered the
                    // dictionary. Quotes are doubled so an id containing ' still parses. Example:
                    // function 5 with counts 4 then 1 ends with Total 5.
                    DataRow functionRow = functionTable.Select(string.Format("Id = '{0}'", functionId.Replace("'", "''")))[0];
                    int newTotal = total + count;
                    eventTotals[functionId] = newTotal;
                    functionRow["Total"] = newTotal;
                }
            }
            return dataSet;
        }
    }
}
