/*
 * Read-only row counting events per cashier and optional function, carrying both numbers and
 * names.
 */
namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface ICashierEventCount
    {
        string CashierNumber { get; }
        string CashierName { get; }
        int? FunctionNumber { get; }
        string FunctionName { get; }
        int Count { get; }
    }
}
