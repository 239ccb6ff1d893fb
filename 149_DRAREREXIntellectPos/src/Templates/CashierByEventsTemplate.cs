/*
 * Turns the first table of a query result into a report data set grouped by cashier. The source
 * table is renamed Data, and two tables are added beside it: Function lists each distinct
 * FunctionNumber once, and Cashier holds one row per CashierNumber. Each Cashier row's Total is
 * the sum of Count over all of that cashier's rows. Source rows are visited in ascending
 * FunctionNumber order. The dictionary and the Cashier table keep the same running totals and must
 * be updated together.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DRAREREX.Intellect.Pos.Templates
{
    /// <summary>
    /// Группировка событий по кассиру.
    /// </summary>
    class CashierByEventsTemplate : ReportTemplate
    {
        /// <summary>
        /// Fixed identity of this template, handed to the base ReportTemplate together with the
        /// display name.
        /// </summary>
        public static readonly Guid TEMPLATE_ID = new Guid("E4B161C0-148E-43FD-8433-F14487C446B1");

        public CashierByEventsTemplate(string name) : base(TEMPLATE_ID, name)
        {
        }

        public override DataSet PrepareData(DataSet dataSet)
        {
            // With no tables there is nothing to group, so the error is logged and the data set
            // comes back unchanged instead of failing on Tables[0].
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

            // After these calls the Function table has Id and Name and the Cashier table has Id,
            // Name and Total, which matches the row arrays added below.
            dataSet.Tables.AddRange(new[] { functionTable, cashierTable });
            functionTable.Columns.AddRange(new[] { cashierIdColumn, cashierNameColumn });
            cashierTable.Columns.AddRange(new[] { functionIdColumn, functionNameColumn, functionTotalCountColumn });

            HashSet<string> functionHash = new HashSet<string>();
            Dictionary<string, int> cashierTotals = new Dictionary<string, int>();

            foreach (DataRow row in dataTable.Select(string.Empty, "FunctionNumber ASC"))
            {
                string functionId = Convert.ToString(row["FunctionNumber"]);
                string functionName = Convert.ToString(row["FunctionName"]);

                if (!functionHash.Contains(functionId))
                {
                    functionHash.Add(functionId);
                    functionTable.Rows.Add(new object[] { functionId, functionName });
                }

                string cashierId = Convert.ToString(row["CashierNumber"]);
                string cashierName = Convert.ToString(row["CashierName"]);

                int count = Convert.ToInt32(row["Count"]);
                int total;

                if (!cashierTotals.TryGetValue(cashierId, out total))
                {
                    cashierTotals.Add(cashierId, count);
                    cashierTable.Rows.Add(new object[] { cashierId, cashierName, count });
                }
                else
                {
                    // The row always exists because it was added when the cashier id first entered
                    // the dictionary. Quotes are doubled so an id containing ' stays a valid
                    // filter literal. Example: counts 3 then 2 for cashier 7 leave Total 5.
                    DataRow cashierRow = cashierTable.Select(string.Format("Id = '{0}'", cashierId.Replace("'", "''")))[0];
                    int newTotal = total + count;
                    cashierTotals[cashierId] = newTotal;
                    cashierRow["Total"] = newTotal;
                }
            }
            return dataSet;
        }
    }
}
