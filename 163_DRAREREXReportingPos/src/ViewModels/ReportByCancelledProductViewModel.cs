/*
 * Settable view model whose constructor sets only UrlDetailTemplate, leaving every other member at
 * its default (null strings, DateTime.MinValue dates, zero counts, false flags) until assigned.
 */
namespace DRAREREX.Reporting.Pos.ViewModels {
    using System;
    using DRAREREX.Reporting.Plugin;

    public class ReportByCancelledProductViewModel {
        /// <summary>
        /// Table data arrives as a single string; this class neither builds nor parses it.
        /// </summary>
        public string TablesJson {
            get;
            set;
        }

        public string UrlDetailTemplate {
            get;
            set;
        }

        public string ReportName {
            get;
            set;
        }

        public DateTime From {
            get;
            set;
        }

        public DateTime To {
            get;
            set;
        }

        public string CashiersNumbers {
            get;
            set;
        }

        public string ChecksIds {
            get;
            set;
        }

        public int FunctionNumber {
            get;
            set;
        }

        public string ProductName {
            get;
            set;
        }

        /// <summary>
        /// IsCount and IsRange sit beside Count and RangeMoney, but nothing in this class links or
        /// checks the pairs.
        /// </summary>
        public bool IsCount {
            get;
            set;
        }

        public int Count {
            get;
            set;
        }

        public bool IsRange {
            get;
            set;
        }

        public Int32Range RangeMoney {
            get;
            set;
        }

        public ReportByCancelledProductViewModel(string url) {
            this.UrlDetailTemplate = url;
        }
    }
}
