/*
 * Row per check with a cancel count, cashier name and number, product name and a summed amount.
 */
namespace DRAREREX.Intellect.Pos.Models
{
    public class CalncelProductByCheck
    {
        public int CheckId { get; set; }
        public int CountCancel { get; set; }
        public string CashierName { get; set; }
        public string CashierNumber { get; set; }
        public string ProductName { get; set; }
        public double Summ { get; set; }
    }
}
