/*
 * Holds the border color and integer border width used for a control's selection outline.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface IControlSelectionStyle
	{
		Color BorderColor { get; set; }

		int BorderWidth { get; set; }
	}
}
