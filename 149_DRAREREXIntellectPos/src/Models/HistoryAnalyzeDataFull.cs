/*
 * Event count per POS, scenario, cashier and status filter name, with a POS number and integer
 * scenario id but no store or date.
 */
namespace DRAREREX.Intellect.Pos.Models
{
    public class HistoryAnalyzeDataFull
    {
        public string PosName { get; set; }
        public string PosNumber { get; set; }
        public int ScenarioId { get; set; }
        public string ScenarioName { get; set; }
        public string CashierNumber { get; set; }
        public string CashierName { get; set; }
        public string StatusFilterName { get; set; }
        public int CountEvents { get; set; }
    }
}
