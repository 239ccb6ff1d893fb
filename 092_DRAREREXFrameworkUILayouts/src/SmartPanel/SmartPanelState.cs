/*
 * Animation states of a panel: three settled positions and four transitions.
 */
namespace DRAREREX.Framework.UI.Layouts.SmartPanel
{
    internal enum SmartPanelState
    {
		HiddenToCollapsed,
		Collapsed,
		CollapsedToExpanded,
		Expanded,
		ExpandedToCollapsed,
		CollapsedToHidden,
        Hidden,
    }
}
