/*
 * Property bag with a report source, pass-kind and person id string lists, and a date range with
 * no ordering check between its two dates.
 */
using System;
using System.Collections.Generic;
using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.AccessManager.ViewModels
{
    public class PasskindViewModel
    {
        public IReportSource Report { get; set; }

        public List<String> PasskindTypes { get; set; }

        public List<String> PersonIds { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
