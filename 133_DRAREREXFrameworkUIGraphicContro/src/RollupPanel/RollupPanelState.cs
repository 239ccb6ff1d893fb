/*
 * Rollup panel's two resting states and two transitions.
 */
namespace DRAREREX.Framework.UI.GraphicControls.RollupPanel
{
	public enum RollupPanelState
	{
		Collapsed,
		Expanding,
		Expanded,
		Collapsing
	}
}
