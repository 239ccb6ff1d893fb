/*
 * Internal key/value statistic for a cashier, optionally tied to a function number, with raw Value
 * and DisplayValue strings; the debugger shows cashier name, key and value.
 */
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Intellect.Pos.Data
{
    [System.Diagnostics.DebuggerDisplay("{CashierName} {Key} {Value}")]
    internal class CashierStatisticsValue : ICashierStatisticsValue
    {
        public string CashierNumber { get; set; }

        public string CashierName { get; set; }

        public int? FunctionNumber { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }

        public string DisplayValue { get; set; }
    }
}
