/*
 * The repeat granularity, which each strategy's constructor fixes once.
 */
using System;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Models
{
    [Serializable]
    public enum RepeatPeriod
    {
        None,
        Day,
        Week,
        Month,
        Year
    }
}
