/*
 * Read-only row with an event count and elapsed seconds per scenario and cashier, keyed by the
 * scenario Guid and cashier number.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface ICashierScenarioEventCount
    {
        Guid ScenarioId { get; }
        string ScenarioName { get; }
        string CashierNumber { get; }
        string CashierName { get; }
        double ElapsedSeconds { get; }
        int Count { get; }
    }
}
