/*
 * Reshapes a query result for the report: the second table is renamed "Weeks", and the department
 * rows of the table named "Table" are copied into a new "DepartmentsInfo" table in tree order.
 * PrepareData picks the root rows, those whose owner_id matches no DepartmentId. It hands each
 * root to getChildDepartments, which walks down depth-first, adding children sorted by name with
 * dots before each name, one group per depth. A "DepartmentWeek" relation then links each
 * department to its week rows through department_id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    internal class CountPersonReportTemplate : ReportTemplate
    {
        public CountPersonReportTemplate(Guid id, string name) : base(id, name) { }
        
        public override DataSet PrepareData(DataSet dataSet)
        {
            dataSet.Tables[1].TableName = "Weeks";

            var newTable = new DataTable();
            newTable.TableName = "DepartmentsInfo";
            newTable.Columns.Add("DepartmentId");
            newTable.Columns.Add("DepartmentName");
            newTable.Columns.Add("owner_id");

            var rows = dataSet.Tables["Table"].Select().ToList();

            for (int i = 0; i < rows.Count; i++)
            {
                // A row is a root when no row in the table has a DepartmentId equal to its
                // owner_id; roots are added in source order, not sorted by name.
                if (!rows.Any(x => x["DepartmentId"].ToString() == rows[i]["owner_id"].ToString()))
                {
                    var newRows = newTable.NewRow();
                    newRows["DepartmentId"] = rows[i]["DepartmentId"];
                    newRows["DepartmentName"] = rows[i]["DepartmentName"];
                    newRows["owner_id"] = rows[i]["owner_id"];
                    newTable.Rows.Add(newRows);

                    //recursion
                    getChildDepartments(rows, newTable, newRows["DepartmentId"].ToString());

                }
            }

            dataSet.Tables.Add(newTable);

            // This DataRelation constructor creates constraints, so DepartmentId values in
            // DepartmentsInfo must be unique and every department_id in Weeks must appear among
            // them.
            dataSet.Relations.AddRange(new[] {new DataRelation("DepartmentWeek", dataSet.Tables["DepartmentsInfo"].Columns["DepartmentId"],
                                        dataSet.Tables["Weeks"].Columns["department_id"])
            });

            return dataSet;
        }

        /// <summary>
        /// Rows whose owner chain never reaches a root, such as two departments owning each other,
        /// are never reached and left out.
        /// </summary>
        private void getChildDepartments(List<System.Data.DataRow> tableFind, DataTable tableStore, string departmentId, int parent_level = 0)
        {
            var childs = tableFind.Where(x => x["owner_id"].ToString() == departmentId).OrderBy(x => x["DepartmentName"].ToString()).ToList();

            foreach (var child in childs)
            {
                // The prefix is parent_level + 1 copies of "···" plus a space, so a root's child
                // gets "··· Name" and a grandchild "······ Name".
                var tempStr = "";

                for (int i = 0; i < parent_level + 1; i++)
                {
                    tempStr += "···";
                }
                var newRows = tableStore.NewRow();
                newRows["DepartmentId"] = child["DepartmentId"];
                newRows["DepartmentName"] = tempStr + " " + child["DepartmentName"];
                newRows["owner_id"] = child["owner_id"];
                tableStore.Rows.Add(newRows);

                var dId = child["DepartmentId"].ToString();
                getChildDepartments(tableFind, tableStore, dId, parent_level + 1);
            }
        }
    }
}
