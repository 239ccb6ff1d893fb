/*
 * Plain property bag holding a report source, a list of person strings and a flag, with no logic.
 */
using System.Collections.Generic;
using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.AccessManager.ViewModels
{
    public class AccessLevelsViewModel
    {
        public IReportSource Report { get; set; }

        public List<string> Persons { get; set; }

        public bool ShowPersonId { get; set; }
    }
}
