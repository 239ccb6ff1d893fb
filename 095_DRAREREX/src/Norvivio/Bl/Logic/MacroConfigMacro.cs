using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace Norvivio.Bl.Logic
{
    /// <summary>
    /// The macro the listing answers with (ListMacrosResponse.Items) is the client's IMacro. The message has no
    /// domain: the client keeps the domain it loaded the macro from.
    /// </summary>
    public sealed partial class MacroConfig : IMacro
    {
        public string Domain { get; set; }

        IDictionary<int, MacroCondition> IMacro.Conditions => Conditions;

        IDictionary<int, MacroRule> IMacro.Rules => Rules;
    }
}
