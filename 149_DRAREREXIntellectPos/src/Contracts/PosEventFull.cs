/*
 * Wider event record that keeps nullable Guid keys (Store_id, Pos_id, Funct_id, Cashier_id) beside
 * the string GUIDs and numbers, and adds item_barcode, discount and Message. It has no store name,
 * function name or status fields. EventID, TimeStamp, Fraction and FunctionNumber are its
 * non-nullable value types.
 */
using System;
namespace DRAREREX.Intellect.Pos.Contracts
{
    public class PosEventFull
    {
        public Guid EventID { get; set; }
        public string event_type { get; set; }
        public Guid? Store_id { get; set; }
        public string StoreGUID { get; set; }
        public Guid? Pos_id { get; set; }
        public string PosGUID { get; set; }
        public string PosName { get; set; }
        public DateTime TimeStamp { get; set; }
        public int Fraction { get; set; }
        public Guid? Funct_id { get; set; }
        public int FunctionNumber { get; set; }
        public Guid? Cashier_id { get; set; }
        public string CashierNumber { get; set; }
        public string CashierName { get; set; }
        public int? check_id { get; set; }
        public string check_number { get; set; }
        public string item_code { get; set; }
        public string item_barcode { get; set; }
        public string item_name { get; set; }
        public double? item_price { get; set; }
        public double? item_count { get; set; }
        public double? item_total { get; set; }
        public double? total { get; set; }
        public double? agree { get; set; }
        public double? surrender { get; set; }
        public string card_number { get; set; }
        public double? discount { get; set; }
        public string Message { get; set; }
    }
}
