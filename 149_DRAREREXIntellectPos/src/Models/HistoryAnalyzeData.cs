/*
 * Event count per POS, store and scenario, with one non-nullable last date-time.
 */
using System;
namespace DRAREREX.Intellect.Pos.Models
{
    public class HistoryAnalyzeData
    {
        public string PosName { get; set; }
        public string StoreName { get; set; }
        public string ScenarioName { get; set; }
        public int CountEvents { get; set; }
        public DateTime LastDateTime { get; set; }
    }
}
