/*
 * Form model for creating or editing a task. It holds id-to-name maps of the schedules and rules
 * to choose from, plus the selected schedule, rules, active flag and delivery targets.
 */
#region

using System.Collections.Generic;

#endregion

namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class EditableTask
    {
        public Dictionary<int, string> Schedules { get; set; }

        public Dictionary<int, string> Rules { get; set; }

        public bool SelectedActive { get; set; }

        public bool Create { get; set; }

        public int SelectedSchedule { get; set; }

        public IEnumerable<int> SelectedRules { get; set; }

        public string Folders { get; set; }

        public string EmailAddresses { get; set; }
    }
}
