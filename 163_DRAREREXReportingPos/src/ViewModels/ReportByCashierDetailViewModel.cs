/*
 * Adds a function number, a cashier string and a title to the base report view model, passing the
 * three lists straight to the base constructor.
 */
using System.Collections.Generic;
using System.Resources;

namespace DRAREREX.Reporting.Pos.ViewModels
{   
    public class ReportByCashierDetailViewModel : BaseReportViewModel
    {
        public ReportByCashierDetailViewModel(IEnumerable<string> functions, IEnumerable<string> cashiers, IEnumerable<string> pos)
            : base(functions, cashiers, pos)
        { }

        public int FunctionNumber { get; set; }

        public string Cashiers { get; set; }

        public string Title { get; set; }
    }
}
