/*
 * Holds one row of a passage report: who passed, when, through which point and in which direction,
 * with the person's department, parent department and post.
 */
using DRAREREX.Intellect.DataTypes.Enums;
using System;

namespace DRAREREX.Intellect.AccessManager.Models
{
    public class PointPassReportData
    {
        public string PersonID { get; set; }
        public DateTime? DateTimePass{ get; set;}
        public string PassPoint { get; set; }
        public string Direction { get; set; }
        public string PersonFullName { get; set; }
        public string DepartmentName { get; set; }
        public string ParentDepartmentName { get; set; }
        public string Post { get; set; }
    }
}
