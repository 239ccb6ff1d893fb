/*
 * Horizontal or vertical orientation for widgets.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Widget
{
	public enum Direction
	{
		Horizontal,
		Vertical
	}
}
