/*
 * Property bag with a report source, string lists of person ids, readers, access entries and
 * columns, a grouping field name and an expired flag; lists start null.
 */
using System.Collections.Generic;

using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.AccessManager.ViewModels
{
    public class UsersOfAccessLevelsViewModel
    {
        public List<string> PersonIds { get; set; }

        public IReportSource Report { get; set; }

        public List<string> Readers { get; set; }

        public List<string> Access { get; set; }

        public List<string> Columns { get; set; }

        public string GroupField { get; set; }
        public bool NotShowExpired { get; set; }
    }
}
