/*
 * Maps a status border value to a fully opaque colour. Values that are not listed fall back to
 * black.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	public static class StatusBorderHelper
	{
		public static Color GetColor(StatusBorder statusBorder)
		{
			switch (statusBorder)
			{
			case StatusBorder.Active:
				// Every listed status uses alpha 255, so border colours never come out
				// translucent.
				return Color.FromArgb(255, Color.Green);
			case StatusBorder.Warning:
				// Warning uses the same grey as Inactive when OemSpecialVendors.IsLorrifen is set.
				if (!OemSpecialVendors.IsLorrifen)
				{
					return Color.FromArgb(255, 253, 184, 50);
				}
				return Color.FromArgb(255, 169, 169, 189);
			case StatusBorder.Alarm:
				return Color.FromArgb(255, Color.Red);
			case StatusBorder.Inactive:
				return Color.FromArgb(255, 169, 169, 189);
			case StatusBorder.Tracking:
				return Color.FromArgb(255, 0, 204, 255);
			// Any value without a case here, including enum members added later, draws black.
			default:
				return Color.Black;
			}
		}
	}
}
