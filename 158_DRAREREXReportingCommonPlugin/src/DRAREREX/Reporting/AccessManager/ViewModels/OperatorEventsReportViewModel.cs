/*
 * Carries the report source and the filter inputs for the operator events view: selected operators
 * and objects, plus start and end dates.
 */
using PerpetuumSoft.Reporting.Components;
using System;
using System.Collections.Generic;

namespace DRAREREX.Reporting.AccessManager.ViewModels
{
    public class OperatorEventsReportViewModel
    {
        public IReportSource Report { get; set; }
        public List<string> Operators { get; set; }
        public List<string> Objects { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
