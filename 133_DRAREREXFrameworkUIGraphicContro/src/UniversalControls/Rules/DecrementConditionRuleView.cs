/*
 * A counter condition view whose Conditions list is the macro's SecondConditions. It inherits the
 * propagation of modified state from the counter view.
 */
using Norvivio.Bl.Logic;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption("Rules_DecrementConditions")]
    public class DecrementConditionRuleView : CounterConditionRuleView
    {
        public override List<MacroCondition> Conditions
        {
            get
            {
                return Source.Macro.SecondConditions;
            }
        }
    }
}
