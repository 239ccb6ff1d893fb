/*
 * Read-only macro conditions list alongside a write-only ConditionsString.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public interface IMacroConditions
	{
		List<Norvivio.Bl.Logic.MacroCondition> Conditions { get; }
		string ConditionsString { set; }
	}
}
