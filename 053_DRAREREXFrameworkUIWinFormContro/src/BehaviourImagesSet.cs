/*
 * Serializable holder of three strings, one each for the normal, hovered and pressed states; the
 * constructor sets all three, and each stays settable afterwards.
 */
namespace DRAREREX.Framework.UI.WinFormControls
{
	using System;

	[Serializable]
	public class BehaviourImagesSet
	{
		public BehaviourImagesSet(string normalImage, string hoveredImage, string pressedImage)
		{
			this.NormalImage = normalImage;
			this.HoveredImage = hoveredImage;
			this.PressedImage = pressedImage;
		}

		public string NormalImage { get; set; }

		public string HoveredImage { get; set; }

		public string PressedImage { get; set; }
	}
}
