/*
 * Rule holding a replaceable list of macro conditions.
 */
using System.Collections.Generic;
using Norvivio.Bl.Logic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
  public interface IConditionsRule
  {
	List<MacroCondition> Conditions { get; set; }
  }
}
