/*
 * Renames the first result table to "Data" and builds from its department rows a "TreeDepartment"
 * table in tree order. Each tree row also holds a total present_count for the department and every
 * department below it. PrepareData picks the roots, and getChildDepartments walks down from each
 * one depth-first, sorting children by name and putting dots before their names by depth.
 * getTotalPresenceCount supplies each total by adding the counts below a department to a seed
 * passed by reference. A "DataDepartments" relation then links tree rows to "Data" rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    internal class GeneralReportTemplate : ReportTemplate
    {
        public GeneralReportTemplate(Guid id, string name) : base(id, name) { }
        
        public override DataSet PrepareData(DataSet dataSet)
        {
            var table = dataSet.Tables[0];
            table.TableName = "Data";

            var newTable = new DataTable();
            newTable.TableName = "TreeDepartment";
            newTable.Columns.Add("DepartmentId");
            newTable.Columns.Add("DepartmentName");
            newTable.Columns.Add("owner_id");
            newTable.Columns.Add("totalPresenceCount");

            var rows = dataSet.Tables["Data"].Select().ToList();

            for(int i = 0; i < rows.Count; i++)
            {
                // A row is a root when no row has a DepartmentId equal to its owner_id; roots keep
                // source order.
                if (!rows.Any(x => x["DepartmentId"].ToString() == rows[i]["owner_id"].ToString()))
                {
                    var newRows = newTable.NewRow();
                    newRows["DepartmentId"] = rows[i]["DepartmentId"];
                    newRows["DepartmentName"] = rows[i]["DepartmentName"];
                    newRows["owner_id"] = rows[i]["owner_id"];
                    // The total is seeded with the department's own count; present_count must
                    // convert to int, and DBNull throws here.
                    var a = Convert.ToInt32(rows[i]["present_count"]);
                    newRows["totalPresenceCount"] = getTotalPresenceCount(rows[i]["DepartmentId"].ToString(), rows, ref a);
                    newTable.Rows.Add(newRows);

                    //recursion
                    getChildDepartments(rows, newTable, newRows["DepartmentId"].ToString());

                }
            }

            dataSet.Tables.Add(newTable);

            // Because this relation creates constraints, TreeDepartment needs unique DepartmentId
            // values, and every DepartmentId in Data must also appear in the tree.
            dataSet.Relations.AddRange(new[] {new DataRelation("DataDepartments", dataSet.Tables["TreeDepartment"].Columns["DepartmentId"],
                                        dataSet.Tables["Data"].Columns["DepartmentId"])
            });
            return dataSet;
        }

        /// <summary>
        /// Appends the children of departmentId sorted by name, each prefixed with parent_level + 1
        /// groups of "···", then recurses one level deeper. Departments whose owner chain never
        /// reaches a root are left out.
        /// </summary>
        private void getChildDepartments(List<System.Data.DataRow> tableFind, DataTable tableStore, string departmentId, int parent_level = 0)
        {                        
            var childs = tableFind.Where(x => x["owner_id"].ToString() == departmentId).OrderBy(x => x["DepartmentName"].ToString()).ToList();

            foreach (var child in childs)
            {
                var tempStr = "";

                for (int i = 0; i < parent_level + 1; i++)
                {
                    tempStr += "···";
                }
                var newRows = tableStore.NewRow();
                newRows["DepartmentId"] = child["DepartmentId"];
                newRows["DepartmentName"] = tempStr + " " + child["DepartmentName"];
                newRows["owner_id"] = child["owner_id"];
                var a = Convert.ToInt32(child["present_count"]);
                newRows["totalPresenceCount"] = getTotalPresenceCount(child["DepartmentId"].ToString(), tableFind, ref a);
                tableStore.Rows.Add(newRows);

                var dId = child["DepartmentId"].ToString();
                getChildDepartments(tableFind, tableStore, dId, parent_level + 1);
            }
        }

        /// <summary>
        /// The ref lets every recursive call add into one accumulator, so the return values of
        /// inner calls can be ignored. Example: A seeded 5 has children B (3) and C (2), and B has
        /// child D (1); adding B gives 8, recursing into B adds D for 9, then C brings it to 11.
        /// </summary>
        private int getTotalPresenceCount(string departmentId, List<System.Data.DataRow> rows, ref int totalCount)
        {
            var childs = rows.Where(x => x["owner_id"].ToString() == departmentId).ToList();

            for (int i = 0; i < childs.Count; i++)
            {
                totalCount += Convert.ToInt32(childs[i]["present_count"]);

                getTotalPresenceCount(childs[i]["DepartmentId"].ToString(), rows, ref totalCount);
            }

            return totalCount;
        }
    }
}
