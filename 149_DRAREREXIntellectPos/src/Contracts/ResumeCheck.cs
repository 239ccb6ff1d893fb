/*
 * Check summary whose first record time is always set, while the last record time and check id may
 * be null.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public class ResumeCheck
    {
        public DateTime DateFirstRecord { get; set; }
        public DateTime? DateLastRecord { get; set; }
        public int? CheckId { get; set; }
        public string PosTerminalName { get; set; }
        public string CashierName { get; set; }
        public string CheckNumber { get; set; }
    }
}
