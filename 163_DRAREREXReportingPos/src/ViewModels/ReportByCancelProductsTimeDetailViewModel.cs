/*
 * Detail-page model for the cancelled-products-by-time report. It passes the function, cashier and
 * terminal lists to the base report view model and adds minutes, cashier number, function number,
 * title and terminal fields.
 */
using System.Collections.Generic;

namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class ReportByCancelProductsTimeDetailViewModel : BaseReportViewModel
    {
        public ReportByCancelProductsTimeDetailViewModel(IEnumerable<string> functions, IEnumerable<string> cashiers, IEnumerable<string> pos)
            : base(functions, cashiers, pos)
        {

        }

        public int Minutes { get; set; }

        public string CashierNumber { get; set; }

        public int FunctionNumber { get; set; }

        public string Title { get; set; }

        public string Pos { get; set; }
    }
}
