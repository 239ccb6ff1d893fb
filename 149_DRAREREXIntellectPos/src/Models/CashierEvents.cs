/*
 * Event count per cashier and function, with names for both and an optional hire date.
 */
using System;
namespace DRAREREX.Intellect.Pos.Models
{
    public class CashierEvents
    {
        public string CashierName { get; set; }
        public string FunctionName { get; set; }
        public string CashierNumber { get; set; }
        public int FunctionNumber { get; set; }
        public int CountEvents { get; set; }
        public DateTime? Hired { get; set; }
    }
}
