/*
 * Adds detail-page text fields to the base report model. Its constructor only forwards the three
 * filter lists.
 */
using System.Collections.Generic;

namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class DetailViewModel : BaseReportViewModel
    {
        public string FunctionsString { get; set; }

        public string CashiersString { get; set; }

        public string PosTerminalsString { get; set; }

        public string CheckIds { get; set; }

        public string Title { get; set; }

        public string UrlExport { get; set; }
        public string StatusFilter { get; set; }

        /// <summary>
        /// Lists reach the base constructor unchanged, so null still means no filtering.
        /// </summary>
        public DetailViewModel(List<string> functions, List<string> cashiers, List<string> pos) : base(functions, cashiers, pos)
        {
        }
    }
}
