/*
 * View model holding the database task entities shown in a list.
 */
#region

using System.Collections.Generic;
using DRAREREX.DbUtility.Entities;
using Task = DRAREREX.DbUtility.Entities.Task;

#endregion

namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class TaskList
    {
        public IEnumerable<Task> Tasks { get; set; }
    }
}
