/*
 * Whether the pointer is in normal use or dragging.
 */
namespace DRAREREX.Framework.UI.GraphicControls
{
	public enum MouseMode
	{
		Normal,
		Drag,
	}
}
