/*
 * Pairs a POS number and name with a cashier number and name.
 */
namespace DRAREREX.Intellect.Pos.Models
{
    public class TerminalCashier
    {
        public string PosNum { get; set; }
        public string CashierNum { get; set; }

        public string PosName { get; set; }

        public string CashierName { get; set; }
    }
}
