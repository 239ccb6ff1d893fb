/*
 * Holds an image button's per-state images, image alignment and state alpha settings. The copy
 * constructor builds a new style from another one. A missing disabled image in the source is
 * filled in with its normal image.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;

namespace DRAREREX.Framework.UI.GraphicControls.Button.ImageButton
{
	[Serializable]
	public class ImageButtonStyle : IImageButtonStyle
	{
		public ImageButtonStyle()
		{
			// A new default style has all images unset, a fresh alpha setting and the default
			// alignment.
			StateAlpha = new ControlStateStyleAlpha();
		}

		public ImageButtonStyle(IImageButtonStyle other)
		{
			Guard.ArgumentNotNull(other, "other");
			HoveredImage = other.HoveredImage;
			NormalImage = other.NormalImage;
			PressedImage = other.PressedImage;
			// For example, a source with a normal image and no disabled image gives a copy that
			// uses the normal image when disabled.
			DisabledImage = other.DisabledImage ?? other.NormalImage;
			StateAlpha = other.StateAlpha;
			ImageAlign = other.ImageAlign;
		}

		public ControlStateStyleAlpha StateAlpha { get; set; }

		public Bitmap HoveredImage { get; set; }

		public Bitmap NormalImage { get; set; }

		public Bitmap PressedImage { get; set; }

		public Bitmap DisabledImage { get; set; }

		public ContentAlignment ImageAlign { get; set; }
	}
}
