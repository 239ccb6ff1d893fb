/*
 * Read-only list of GUI macro rules with a start index.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public interface IMacroRules
	{
		List<GuiMacroRule> Rules { get; }
		int StartIndex { get; }
	}
}
