/*
 * Detail-page model for the weight-product report. It passes the function, cashier and terminal
 * lists to the base report view model and adds a check id, a terminal id and a page title.
 */
using System.Collections.Generic;

namespace DRAREREX.Reporting.Pos.Models.ReportByWeight
{
    public class ReportsByWeightViewModelDetail : DRAREREX.Reporting.Pos.ViewModels.BaseReportViewModel
    {
        public string CheckId { get; set; }
        public string PosId { get; set; }
        public string Title { get; set; } 

        public ReportsByWeightViewModelDetail(IEnumerable<string> functions,
            IEnumerable<string> cashiers,
            IEnumerable<string> pos) : base(functions, cashiers, pos)
        {
        }
    }
}
