/*
 * CancelProductByTime holds a single event for one cashier and function, with its date and Guid.
 * CancelProductByTimeTotal holds a count for one cashier and function, with the Guids of the
 * events kept in EvetsIds.
 */
using System;
namespace DRAREREX.Intellect.Pos.Models
{
    public class CancelProductByTime
    {
        public string CashierName { get; set; }
        public string CashierNumber { get; set; }
        public int FunctionNumber { get; set; }
        public DateTime Date { get; set; }
        public Guid  Id { get; set; }
    }

    public class CancelProductByTimeTotal
    {
        public string CashierName { get; set; }
        public string CashierNumber { get; set; }
        public int FunctionNumber { get; set; }
        public int Count { get; set; }
        public Guid[] EvetsIds { get; set; }
    }

}
