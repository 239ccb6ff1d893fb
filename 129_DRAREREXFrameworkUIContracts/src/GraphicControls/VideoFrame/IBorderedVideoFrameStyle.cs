/*
 * Holds settable border colors for the disarmed, alert, archive, freeze and armed states, plus an
 * integer border width.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
	public interface IBorderedVideoFrameStyle
	{
		Color DisarmedBorderColor { get; set; }

		Color AlertBorderColor { get; set; }

		Color ArchiveBorderColor { get; set; }

		Color FreezeBorderColor { get; set; }

		Color ArmedBorderColor { get; set; }

		int BorderWidth { get; set; }
	}
}
