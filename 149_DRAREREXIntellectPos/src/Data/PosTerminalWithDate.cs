/*
 * Plain data object pairing terminal and store numbers with a last-analysis date that may be null.
 */
using System;

namespace DRAREREX.Intellect.Pos.Data
{
    public class PosTerminalWithDate
    {
        public string PosNum { get; set; }
        public string PosName { get; set; }
        public string StoreNum { get; set; }
        public DateTime? LastDateAnalyze { get; set; }
    }
}
