/*
 * Holds the border color and border width used to draw a selected control, as a serializable
 * settings object.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls
{
	[Serializable]
	public class ControlSelectionStyle : IControlSelectionStyle
	{
		public Color BorderColor { get; set; }
		public int BorderWidth { get; set; }
	}
}
