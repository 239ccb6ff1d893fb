/*
 * Selects which rule list of the parent WaitAfterPreviousRuleView this view edits: Rules when
 * IsPositive, TimeoutRules otherwise.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("Rules_DoAfterPrevious")]
	public class WaitAfterRulesPropertyView : PositivePropertyView
	{
		public override List<GuiMacroRule> Rules
		{
			get 
			{
				// Requires the parent to be a WaitAfterPreviousRuleView; with any other parent,
				// the cast yields null and this throws.
				var wait_after_rule = (ParentView as WaitAfterPreviousRuleView).Rule;
				return IsPositive? wait_after_rule.Rules : wait_after_rule.TimeoutRules;
			}
		}
	}
}
