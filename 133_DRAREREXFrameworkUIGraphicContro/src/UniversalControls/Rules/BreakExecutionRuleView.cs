/*
 * Shows a macro rule that stops execution; it adds no properties of its own and only sets the
 * header image.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("MacroRulesView_BreakExecutionRuleView")]
	public class BreakExecutionRuleView : MacroObjectRuleView<BreakExecutionRule>
	{
		protected override string HeaderImage
		{
			get
			{
				return "Rules.TwoZones";
			}
		}
	}
}
