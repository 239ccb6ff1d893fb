using System;
using System.Collections.Generic;
using System.Data;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    /// <summary>
    /// Names the three result tables "PersonIssuePass", "Total" and "Departments", in that order.
    /// It then adds two relations from Departments.DepartmentId, one to Total rows and one to
    /// PersonIssuePass rows. The result needs at least three tables, each with a DepartmentId
    /// column, and since the relations create constraints, Departments needs unique DepartmentId
    /// values.
    /// </summary>
    class PasskindReportTemplate : ReportTemplate
    {
        public PasskindReportTemplate(Guid id, string name) : base(id, name) { }

        public override DataSet PrepareData(DataSet dataSet)
        {            
            dataSet.Tables[0].TableName = "PersonIssuePass";
            dataSet.Tables[1].TableName = "Total";
            dataSet.Tables[2].TableName = "Departments";

            dataSet.Relations.AddRange(new[] { new DataRelation("TotalPassOnDepartment", dataSet.Tables["Departments"].Columns["DepartmentId"],
                                        dataSet.Tables["Total"].Columns["DepartmentId"])
            });

            dataSet.Relations.AddRange(new[] { new DataRelation("PersonPassOnDepartment", dataSet.Tables["Departments"].Columns["DepartmentId"],
                                        dataSet.Tables["PersonIssuePass"].Columns["DepartmentId"])
            });

            return dataSet;
        }
    }
}
