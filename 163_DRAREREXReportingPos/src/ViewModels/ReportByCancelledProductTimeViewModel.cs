/*
 * Carries the cancelled-products-by-time report to its page. The constructor fixes the detail URL
 * template, and GetReportData fills the JSON table, period, name, minutes and terminals but leaves
 * FunctionNumber unset.
 */
using System;

namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class ReportByCancelledProductTimeViewModel
    {
        public string TablesJson { get; set; }

        public string UrlDetailTemplate { get; set; }

        public string ReportName { get; set; }

        public DateTime From { get; set; }

        public DateTime To { get; set; }

        public int FunctionNumber { get; set; }

        public int Minutes { get; set; }


        public string[] PosTerminals { get; set; }

        public ReportByCancelledProductTimeViewModel(string url)
        {
            UrlDetailTemplate = url;
        }
    }
}
