/*
 * Plain property bag carrying a report source, person id strings, an hour count, an alternate-view
 * value and a date pair; it has no checks, so nothing keeps StartDate before EndDate.
 */
using System;
using System.Collections.Generic;

using DRAREREX.Reporting.Plugin;

using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.AccessManager.ViewModels
{
    public class FirstAndLastPassViewModel
    {
        public IReportSource Report { get; set; }

        public List<string> PersonIds { get; set; }

        public int Nhours { get; set; }

        public BooleanWithInt32 AlternateView { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
