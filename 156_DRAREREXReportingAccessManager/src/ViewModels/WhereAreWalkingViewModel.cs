/*
 * Property bag for a report source, person, reader and column string lists, integer orientation
 * and sort codes, first/last pass flags and a date range; lists start null and codes are
 * unchecked.
 */
using System;
using System.Collections.Generic;

using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.AccessManager.ViewModels
{
    public class WhereAreWalkingViewModel
    {
        public IReportSource Report { get; set; }

        public List<string> PersonIds { get; set; }

        public List<string> Readers { get; set; }

        public List<string> Columns { get; set; }

        public int Orientations { get; set; }
        public bool ShowLastPass { get; set; }
        public bool ShowFirstPass { get; set; }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public int Sorts { get; set; }
    }
}
