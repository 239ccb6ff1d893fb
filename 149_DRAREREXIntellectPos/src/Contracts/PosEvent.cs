/*
 * Flat record of one POS event. It holds the store, terminal, function and cashier as names and
 * string ids, an optional check and item line with price, count and totals, the agree and
 * surrender amounts, a card number, and status data with operator name, change time, elapsed
 * seconds and comment. EventID, TimeStamp, Fraction, FunctionNumber and is_auto are non-nullable
 * value types, and every other member can be null.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public class PosEvent
    {
        public Guid EventID { get; set; }
        public string event_type { get; set; }
        public string StoreName { get; set; }
        public string StoreGUID { get; set; }
        public string PosName { get; set; }
        public string PosGUID { get; set; }
        public DateTime TimeStamp { get; set; }
        public int Fraction { get; set; }
        public int FunctionNumber { get; set; }
        public string FunctionName { get; set; }
        public string CashierNumber { get; set; }
        public string CashierName { get; set; }
        public Guid? _id { get; set; }
        public Int32? check_id { get; set; }
        public string check_number { get; set; }
        public string item_code { get; set; }
        public string item_name { get; set; }
        public double? item_price { get; set; }
        public double? item_count { get; set; }
        public double? item_total { get; set; }
        public double? total { get; set; }
        public double? agree { get; set; }
        public double? surrender { get; set; }
        public string card_number { get; set; }
        public Guid? StatusIDOld { get; set; }
        public Guid? StatusID { get; set; }
        public string PosOperatorName { get; set; }
        public DateTime? ChangeDateTime { get; set; }
        public double? ElapsedSeconds { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Read by the cancelled-product reports, which take only the events where it is 0.
        /// </summary>
        public int is_auto { get; set; }
    }
}
