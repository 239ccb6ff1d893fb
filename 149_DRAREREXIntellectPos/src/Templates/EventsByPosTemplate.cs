/*
 * Builds a report data set grouped by register. The first result table is renamed Data, and a
 * PosTerminal table (Id, Name) lists each distinct PosGUID once with the first name seen. A
 * Function table (Id, Name, Total) sums Count per function number. Unlike the cashier groupings,
 * function numbers are converted to int and keyed as integers. Rows are read without a sort order.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DRAREREX.Intellect.Pos.Templates
{
    /// <summary>
    /// Группировка по рабочим местам.
    /// </summary>
    class EventsByPosTemplate : ReportTemplate
    {
        public static readonly Guid TEMPLATE_ID = new Guid("D444C089-530E-4D67-AF3C-8C21D4B71B6A");

        public EventsByPosTemplate(string name) : base(TEMPLATE_ID, name)
        {
        }

        public override DataSet PrepareData(DataSet dataSet)
        {
            if (dataSet.Tables.Count <= 0)
            {
                // With no tables the error is logged and the data set is returned as it came in.
                DRAREREX.Logging.Log.Error("[EventsByPosTemplate]: Cannot prepare data. The dataset is empty.");
                return dataSet;
            }

            DataTable dataTable = dataSet.Tables[0];
            dataTable.TableName = "Data";

            DataTable posTerminalTable = new DataTable("PosTerminal");
            DataTable functionTable = new DataTable("Function");

            DataColumn posGUIDColumn = new DataColumn("Id") { DataType = typeof(string) };
            DataColumn posNameColumn = new DataColumn("Name") { DataType = typeof(string) };

            // Id is an int here, so the filter below compares without quotes. If the source holds
            // function numbers as text, values such as 7 and 07 fall into one group.
            DataColumn functionNumberColumn = new DataColumn("Id") { DataType = typeof(int) };
            DataColumn functionNameColumn = new DataColumn("Name") { DataType = typeof(string) };
            DataColumn functionTotalCountColumn = new DataColumn("Total") { DataType = typeof(int) };

            dataSet.Tables.AddRange(new[] { posTerminalTable, functionTable });
            posTerminalTable.Columns.AddRange(new[] { posGUIDColumn, posNameColumn });
            functionTable.Columns.AddRange(new[] { functionNumberColumn, functionNameColumn, functionTotalCountColumn });

            HashSet<string> posHash = new HashSet<string>();
            Dictionary<int, int> eventTotals = new Dictionary<int, int>();

            foreach (DataRow row in dataTable.Select())
            {
                string posGuidString = Convert.ToString(row["PosGUID"]);
                string posName = Convert.ToString(row["PosName"]);

                if (!posHash.Contains(posGuidString))
                {
                    posHash.Add(posGuidString);
                    posTerminalTable.Rows.Add(new object[] { posGuidString, posName });
                }

                // FunctionNumber and Count must convert to int. A value that cannot, such as
                // DBNull, makes the conversion throw and aborts the whole preparation.
                int functionNumber = Convert.ToInt32(row["FunctionNumber"]);
                string functionName = Convert.ToString(row["FunctionName"]);

                int count = Convert.ToInt32(row["Count"]);
                int total;

                if (!eventTotals.TryGetValue(functionNumber, out total))
                {
                    eventTotals.Add(functionNumber, count);
                    functionTable.Rows.Add(new object[] { functionNumber, functionName, count });
                }
                else
                {
                    // The row exists because it was added when the number first entered
                    // eventTotals. Example: function 12 with counts 4 then 6 ends with Total 10.
                    DataRow functionRow = functionTable.Select(string.Format("Id = {0}", functionNumber))[0];
                    int newTotal = total + count;
                    eventTotals[functionNumber] = newTotal;
                    functionRow["Total"] = newTotal;
                }
            }
            return dataSet;
        }
    }
}
