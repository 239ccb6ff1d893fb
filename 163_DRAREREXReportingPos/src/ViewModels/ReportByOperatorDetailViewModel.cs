/*
 * Adds a function number, an operators string and a title to the base report view model, passing
 * the three lists straight to the base constructor.
 */
using System.Collections.Generic;
using System.Resources;

namespace DRAREREX.Reporting.Pos.ViewModels
{   
    public class ReportByOperatorDetailViewModel : BaseReportViewModel
    {
        public ReportByOperatorDetailViewModel(IEnumerable<string> functions, IEnumerable<string> cashiers, IEnumerable<string> pos)
            : base(functions, cashiers, pos)
        { }
        
        public int FunctionNumber { get; set; }

        public string Operators { get; set; }

        public string Title { get; set; }
    }
}
