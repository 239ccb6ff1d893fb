/*
 * Adds detail parameters to the function, cashier and pos lists passed to BaseReportViewModel:
 * check ids and cashier numbers each kept as one string, a function number and a title, all
 * settable with no checks.
 */
namespace DRAREREX.Reporting.Pos.ViewModels {
    using System.Collections.Generic;

    public class ReportByCancelProductsDetailViewModel : BaseReportViewModel {
        public ReportByCancelProductsDetailViewModel(IEnumerable<string> functions, IEnumerable<string> cashiers, IEnumerable<string> pos) : base(functions, cashiers, pos) {}

        public string ChecksIds {
            get;
            set;
        }

        public string CashiersNumbers {
            get;
            set;
        }

        public int FunctionNumber {
            get;
            set;
        }

        public string Title {
            get;
            set;
        }
    }
}
