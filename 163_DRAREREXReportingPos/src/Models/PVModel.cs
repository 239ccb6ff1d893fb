/*
 * Holds report rows as name-to-value dictionaries alongside scenario data, plus the grouping
 * choice and a cashiers-or-terminals selector.
 */
using System.Collections.Generic;
using DRAREREX.Intellect.Pos.Models;

namespace DRAREREX.Reporting.Pos.Models
{
    public class PVModel
    {
        public List<Dictionary<string, object>> Data { get; set; }

        public List<ScenarioData> ScenarioData { get; set; }

        public string GroupBy { get; set; }

        public string CashiersOrTerminals { get; set; }
    }
}
