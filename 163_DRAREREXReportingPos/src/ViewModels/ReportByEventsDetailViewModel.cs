/*
 * Adds a cashier number, a functions string and a title to the base report view model, passing the
 * three lists straight to the base constructor.
 */
using System.Collections.Generic;
using System.Resources;

namespace DRAREREX.Reporting.Pos.ViewModels
{   
    public class ReportByEventsDetailViewModel : BaseReportViewModel
    {
        public ReportByEventsDetailViewModel(IEnumerable<string> functions, IEnumerable<string> cashiers, IEnumerable<string> pos)
            : base(functions, cashiers, pos)
        { }

        public string CashierNumber { get; set; }

        public string Functions { get; set; }

        public string Title { get; set; }
    }
}
