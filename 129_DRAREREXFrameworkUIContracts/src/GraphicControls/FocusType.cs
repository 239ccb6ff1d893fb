/*
 * Lists three focus kinds. With no explicit values, they are numbered Borders = 0, Buttons = 1 and
 * Filling = 2.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public enum FocusType
	{
		Borders,
		Buttons,
		Filling
	}
}
