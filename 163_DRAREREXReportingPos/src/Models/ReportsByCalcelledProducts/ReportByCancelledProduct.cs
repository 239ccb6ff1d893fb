/*
 * Plain property containers with no logic or checks: a function's name, number, check count,
 * double total, cashier numbers, check ids, CashierData list and object dictionary, plus a cashier
 * name, number and check count.
 */
namespace DRAREREX.Reporting.Pos.Models.ReportsByCalcelledProducts {
    using System.Collections.Generic;
    using ReportsByCancelProductSum;

    public class ReportByCalncelProductModel {
        public string FunctionName {
            get;
            set;
        }

        public int FunctionNumber {
            get;
            set;
        }

        public int TotalCountChecks {
            get;
            set;
        }

        public double TotalSumm {
            get;
            set;
        }

        /// <summary>
        /// No list or dictionary here is initialized; each stays null until a caller assigns it.
        /// </summary>
        public List<string> CashiersNumbers {
            get;
            set;
        }

        public List<int> ChecksIds {
            get;
            set;
        }

        public List<CashierData> TableCashier {
            get;
            set;
        }

        public Dictionary<string, object> TableData {
            get;
            set;
        }
    }

    public class CashierCountCheck {
        public string CashierName {
            get;
            set;
        }

        public string CashierNumber {
            get;
            set;
        }

        public int CountChecks {
            get;
            set;
        }
    }
}
