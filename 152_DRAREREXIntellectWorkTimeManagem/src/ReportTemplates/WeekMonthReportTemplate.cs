/*
 * Runs one database query for a report and shapes its result tables into named, related tables.
 * GetData binds each report parameter to the command and fills a DataSet through the supplied
 * adapter. When the date range spans exactly one calendar month, the tables are copied under
 * sequential names. PrepareData then names the tables by position, links persons to departments
 * and data tables, and copies department names onto persons. CanCauseMemoryOverflow counts only
 * tables whose names begin with "Data", which are the names PrepareData assigns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    internal class WeekMonthReportTemplate : ReportTemplate
    {
        /// <summary>
        /// Reads the first DateTime-typed parameter as a start/end array and returns true only when
        /// the end equals the start plus one month minus one day. For example, a start on the 1st
        /// of a 31-day month and an end on the 31st gives true.
        /// </summary>
        private bool IsMonthly()
        {
            var dateRange = ParameterDictionary.Values.FirstOrDefault(p => p.Type == typeof(DateTime));

            if (dateRange != null && dateRange.Value != null)
            {
                var dates = (DateTime[])dateRange.Value;
                // A null value or an array with fewer than two dates is treated as not monthly.
                if (dates.Length > 1)
                {
                    return
                        dates[0].AddMonths(1).AddDays(-1).Date ==
                        dates[1].Date;
                }
            }

            return false;
        }

        /// <summary>
        /// Initializes ReportTemplate instance with specified unique key and name.
        /// </summary>
        /// <param name="id">Report template unique identifier.</param>
        /// <param name="name">Report template user-friendly name.</param>
        public WeekMonthReportTemplate(Guid id, string name)
            : base(id, name)
        {
        }

        /// <summary>
        /// A parameter may add several DbParameters, and they are added in dictionary order. The
        /// command is prepared and then executed once by the adapter, and it is disposed when the
        /// method returns.
        /// </summary>
        public override DataSet GetData(DbConnection connection, DbDataAdapter dataAdapter)
        {
            DataSet result = new DataSet();

            using (DbCommand command = GetDatabaseCommand(connection))
            {
                foreach (ReportParameter parameter in ParameterDictionary.Values)
                {
                    DbParameter[] dbParameters = parameter.GetDbParameters(command);

                    if (parameter.Type == typeof(DateTime))
                    {
                        string parameterName = dbParameters[0].ParameterName;

                        DateTime[] values = (DateTime[])parameter.Value;
                    }

                    command.Parameters.AddRange(dbParameters);
                }

                command.Prepare();

                dataAdapter.SelectCommand = command;

                if (IsMonthly())
                {
                    DataSet monthlyData = new DataSet();
                    // The monthly path fills a separate set and copies each table, naming the copy
                    // by the number of tables already in the result. Three tables become Table0,
                    // Table1 and Table2.
                    dataAdapter.Fill(monthlyData);

                    foreach (DataTable table in monthlyData.Tables)
                    {
                        DataTable newTable = table.Copy();
                        newTable.TableName = "Table" + result.Tables.Count;

                        result.Tables.Add(newTable);
                    }
                }
                else
                {
                    dataAdapter.Fill(result);
                }
            }

            return result;
        }

        public override DataSet PrepareData(DataSet dataSet)
        {
            // Tables are identified only by position: index 0 must hold persons and index 1 must
            // hold departments.
            DataTable personTable = dataSet.Tables[0];
            personTable.TableName = "Person";

            renameColumn(ref personTable, "department_id", "DepartmentId");

            List<string> existingKeys = new List<string>();
            foreach (DataRow row in personTable.Rows)
            {
                // Each PersonID must be a string, because a DBNull value would fail this cast.
                existingKeys.Add((string)row["PersonID"]);
            }

            DataTable departmentTable = dataSet.Tables[1];
            departmentTable.TableName = "Department";

            renameColumn(ref departmentTable, "department_name", "DepartmentName");
            renameColumn(ref departmentTable, "department_id", "DepartmentId");

            // Adding the relation also adds constraints by default. DepartmentId must be unique
            // among departments, and every non-null person DepartmentId must exist there, or Add
            // throws.
            dataSet.Relations.Add(
                "Person2Department",
                dataSet.Tables["Department"].Columns["DepartmentId"],
                dataSet.Tables["Person"].Columns["DepartmentId"]);

            Dictionary<string, string> existingItems = new Dictionary<string, string>();
            foreach (DataRow row in departmentTable.Rows)
            {
                // A duplicate DepartmentId would make Dictionary.Add throw.
                existingItems.Add((string)row["DepartmentId"], (string)row["DepartmentName"]);
            }

            // Tables from index 2 onward are renamed and linked to persons by PersonID. For
            // example, index 2 becomes Data1 with the relation Person2Data1. Each such table needs
            // a PersonID column.
            for (int i = 2; i < dataSet.Tables.Count; i++)
            {
                dataSet.Tables[i].TableName = "Data" + (i - 1).ToString();

                dataSet.Relations.Add(
                    "Person2Data" + (i - 1).ToString(),
                    dataSet.Tables["Person"].Columns["PersonID"],
                    dataSet.Tables["Data" + (i - 1).ToString()].Columns["PersonID"]);
            }

            addDepartmentNames(ref personTable, existingItems);
            return dataSet;
        }

        private static void addNewPersons(
            DataTable table,
            string key,
            ref DataTable existingTable,
            ref List<string> existingKeys)
        {
            // Builds a filter of the form "key not in (k1,k2,...)". It uses "0" as the list when
            // no keys are known yet.
            DataRow[] newPersons = table.Select(string.Format(
                "{1} not in ({0})",
                existingKeys.Count != 0 ? string.Join(",", existingKeys.ToArray()) : "0",
                key));

            // Each selected row's key is recorded before the row is imported, so later calls skip
            // it.
            foreach (DataRow person in newPersons)
            {
                existingKeys.Add((string)person[key]);
                existingTable.ImportRow(person);
            }
        }

        /// <summary>
        /// Puts each person's department name beside the person, in a DepartmentName column; a
        /// person whose department is not listed gets an empty name.
        /// </summary>
        private static void addDepartmentNames(ref DataTable personTable, Dictionary<string, string> departmentNames)
        {
            if (!personTable.Columns.Contains("DepartmentName"))
            {
                personTable.Columns.Add("DepartmentName", typeof(string));
            }

            foreach (DataRow row in personTable.Rows)
            {
                string departmentName;
                string departmentId = row["DepartmentId"] as string;
                // A DBNull DepartmentId becomes null through the "as" cast and gets an empty name.
                row["DepartmentName"] = departmentId != null && departmentNames.TryGetValue(departmentId, out departmentName)
                                            ? departmentName
                                            : string.Empty;
            }
        }

        private static void addNewDepartments(
            DataTable table,
            string key,
            string value,
            ref DataTable existingTable,
            ref Dictionary<string, string> existingItems)
        {
            // Works like the person selection, but it builds the exclusion list from the
            // dictionary keys.
            DataRow[] newDepartments = table.Select(string.Format(
                "{1} not in ({0})",
                existingItems.Count != 0 ? string.Join(",", existingItems.Keys.ToArray()) : "0",
                key));

            foreach (DataRow department in newDepartments)
            {
                // Records the id-to-name pair and then imports the row into the existing table.
                existingItems.Add((string)department[key], (string)department[value]);
                existingTable.ImportRow(department);
            }
        }

        public override bool CanCauseMemoryOverflow(DataSet dataSet)
        {
            int rowCount = 0;

            for (int i = 0; i < dataSet.Tables.Count; i++)
            {
                // Person and Department are left out of the count. For example, Data1 with 600
                // rows and Data2 with 500 rows give 1100.
                if (dataSet.Tables[i].TableName.StartsWith("Data"))
                {
                    rowCount += dataSet.Tables[i].Rows.Count;
                }
            }

            return rowCount > MaxRecordCount;
        }
    }
}
