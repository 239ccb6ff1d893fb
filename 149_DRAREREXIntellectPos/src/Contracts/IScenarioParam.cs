/*
 * Mutable parameter value bound to a scenario by Guid, also carrying the scenario name; the
 * localized-name property is marked Obsolete.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IScenarioParam
    {
        Guid Id { get; set; }
        Guid ScenarioId { get; set; }
        string ScenarioName { get; set; }
        string ParamName { get; set; }
        string Value{ get; set; }
        [Obsolete]
        string ParamNameLocalized { get; set; }
    }
}
