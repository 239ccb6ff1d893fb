/*
 * Weight total per product with an optional total price, the POS terminal name and id, and check
 * ids and cashier numbers each held as a single string.
 */
using System;
using DRAREREX.Intellect.Pos.Models;

namespace DRAREREX.Intellect.Pos.Models
{
    public class ReportByWeightData
    {
        public string ProductName { get; set; }
        public string ProductCode { get; set; }
        public double TotalWieght { get; set; }
        public double? TotalPrice { get; set; }
        public string PosTerminal { get; set; }
        public string PosId { get; set; }
        public string CheckIds { get; set; }
        public string CashierNumbers { get; set; }
        public DateTime DateTime { get; set; }
    }
}
