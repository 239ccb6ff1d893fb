/*
 * Returns child GUI macro rules as separate positive and negative lists.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public interface IPositiveAndNegativeChildRules
	{
		List<GuiMacroRule> GetPositiveRules();
		List<GuiMacroRule> GetNegativeRules();
	}
}
