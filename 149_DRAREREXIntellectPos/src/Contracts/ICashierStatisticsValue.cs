/*
 * Read-only key/value statistic for a cashier and optional function, with both a raw and a display
 * form of the value.
 */
namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface ICashierStatisticsValue
    {
        string CashierNumber { get; }
        string CashierName { get; }
        int? FunctionNumber { get; }
        string Key { get; }
        string Value { get; }
        string DisplayValue { get; }
    }
}
