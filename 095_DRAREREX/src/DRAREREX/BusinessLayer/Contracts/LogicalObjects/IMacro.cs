/*
 * Describes a macro by a string Guid, a name, a domain and a mode, with its conditions and rules
 * kept in dictionaries keyed by int.
 */
using System.Collections.Generic;
using Norvivio.Bl.Logic;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    public interface IMacro
    {
        string Guid { get; set; }
        string Name { get; set; }
        string Domain { get; set; }
        MacroMode Mode { get; set; }
        
        IDictionary<int, MacroCondition> Conditions { get; }
        IDictionary<int, MacroRule> Rules { get; }
    }
}
