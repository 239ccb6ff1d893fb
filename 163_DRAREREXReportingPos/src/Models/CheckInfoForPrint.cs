/*
 * A plain holder with settable properties for an error message, a screenshot image, a timestamp,
 * cashier and POS names, a check number and a comment.
 */
using System;
using System.Drawing;

namespace DRAREREX.Reporting.Pos.Models
{
    public class CheckInfoForPrint
    {
        public string ErrorMessage { get; set; }
        public Image Screenshot { get; set; }
        public DateTime Timestamp { get; set; }
        public string CashierName { get; set; }
        public string PosName { get; set; }
        public string CheckNumber { get; set; }
        public string Comment { get; set; }
    }
}
