/*
 * Event record that links a POS id string and a cashier number to a status Guid, a timestamp and a
 * comment.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public class SweatheartingEvent
    {
        public Guid Id { get; set; } 
        public DateTime TimeStamp { get; set; } 
        public string PosId { get; set; } 
        public string CashierNumber { get; set; } 
        public Guid StatusId { get; set; } 
        public string Comment { get; set; } 
    }
}
