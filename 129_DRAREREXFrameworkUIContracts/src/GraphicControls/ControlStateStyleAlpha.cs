/*
 * Holds one alpha byte per visual state of a control; every state starts at 255, the largest value
 * a byte can hold.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	[Serializable]
	public class ControlStateStyleAlpha
	{
		public byte Normal { get; set; } = 255;
		public byte Pressed { get; set; } = 255;
		public byte Hovered { get; set; } = 255;
		public byte Disabled { get; set; } = 255;
		public byte Checked { get; set; } = 255;
		public byte CheckedHovered { get; set; } = 255;
	}
}
