using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	/// <summary>
	/// Bit flags, so states combine; for example Visible | Enabled is 3. New values must stay
	/// powers of two.
	/// </summary>
	[Flags]
	public enum ControlState
	{
		NoState = 0,
		Visible = 1,
		Enabled = 2,
		LayoutDirty = 4,
		MinimumSizeSet = 8,
		MaximumSizeSet = 16,
		PreferredSizeSet = 32,
		// older contract's flag, for its caller (133 TimeBox): the pointer is over the control
		Hovered = 64
	}
}
