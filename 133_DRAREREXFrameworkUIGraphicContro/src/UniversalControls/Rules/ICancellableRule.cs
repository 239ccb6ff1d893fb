/*
 * Conditions rule plus a cancel timeout and a TimeoutOrCondition flag.
 */
using System;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public interface ICancellableRule : IConditionsRule
	{
		TimeSpan CancelTimeout { get; set; }
		bool TimeoutOrCondition { get; set; }
	}
}
