/*
 * Carries the weight-product report to its page. The constructor fixes the detail and export URLs,
 * and the report sets the period, terminals, weight range and name through the setters.
 */
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.Pos.Models.ReportByWeight
{
    public class ReportsByWeightProductViewModel
    {       
        public string JsonTable { get; set; }
        public DoubleRange RangeWieght { get; set; }
        public System.DateTime Start { get; set; }
        public System.DateTime End { get; set; }
        public string[] PosTerminals { get; set; }
        public string ReportName { get; set; }
        public string UrlDetailTemplate { get; set; }
        public string UrlExport { get; set; }

        public ReportsByWeightProductViewModel(string urlDetail, string urlExport)
        {
            UrlDetailTemplate = urlDetail;
            UrlExport = urlExport;
        }
    }
}
