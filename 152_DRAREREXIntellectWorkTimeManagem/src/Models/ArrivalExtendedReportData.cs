/*
 * Adds an optional Worktime value to the arrival report row.
 */
namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    public class ArrivalExtendedReportData : ArrivalReportData
    {
        public int? Worktime { get; set; }
    }
}
