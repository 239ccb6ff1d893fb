/*
 * A counter condition view that adds only its caption to the inherited behavior.
 */
using Norvivio.Bl.Logic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption("Rules_IncrementConditions")]
    public class IncrementConditionRuleView : CounterConditionRuleView
    {
    }
}
