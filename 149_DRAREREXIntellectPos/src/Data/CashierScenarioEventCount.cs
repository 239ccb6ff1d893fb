/*
 * Row per scenario and cashier giving an event count for a function number, elapsed seconds as a
 * double, and display names for both the scenario and the cashier.
 */
using System;
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Intellect.Pos.Data
{
    public class CashierScenarioEventCount : ICashierScenarioEventCount
    {
        public Guid ScenarioId { get; set; }

        public string ScenarioName { get; set; }

        public string CashierNumber { get; set; }

        public string CashierName { get; set; }

        public int FunctionNumber { get; set; }

        public double ElapsedSeconds { get; set; }

        public int Count { get; set; }
    }
}
