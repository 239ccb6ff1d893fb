using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton
{
	/// <summary>
	/// Defines style for <see cref="ImageButton"/>.
	/// </summary>
	public interface IImageButtonStyle
	{
		/// <summary>
		/// Represents alpha for button states.
		/// </summary>
		ControlStateStyleAlpha StateAlpha { get; set; }

		/// <summary>
		/// Represents image for hovered state.
		/// </summary>
		Bitmap HoveredImage { get; set; }
	
		/// <summary>
		/// Represents image for normal state.
		/// </summary>
		Bitmap NormalImage { get; set; }
		
		/// <summary>
		/// Represents image for pressed state.
		/// </summary>
		Bitmap PressedImage { get; set; }
		
		/// <summary>
		/// Represents image for disabled state.
		/// </summary>
		Bitmap DisabledImage { get; set; }

		/// <summary>
		/// Defines alignment for <see cref="ImageButton.Image"/> within <see cref="ImageButton"/>.
		/// </summary>
		ContentAlignment ImageAlign { get; set; }
	}
	/// <summary>
	/// Image button renderer.
	/// </summary>
	public interface IImageButtonRenderer : IGraphicControlRenderer
	{
		/// <summary>
		/// Draws image button.
		/// </summary>
		/// <param name="button">
		/// <see cref="IImageButton"/> to draw.
		/// </param>
		void Draw(IImageButton button);

		/// <summary>
		/// Gets image bounds.
		/// </summary>
		/// <param name="button"><see cref="IImageButton"/> to get image bounds from.</param>
		Rectangle GetImageBounds(IImageButton button);
	}
	/// <summary>
	/// Represents <see cref="ISimpleButton"/> that allow to include <see cref="ILabel"/>s for image and/or text content.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>)
	/// </summary>
	public interface IImageButton : ISimpleButton, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		/// <summary>
		/// Defines main button Style parameters.
		/// </summary>
		IImageButtonStyle ImageButtonStyle { get; set; }
		/// <summary>
		/// Occurs when the <see cref="Image"/> is clicked with mouse.
		/// </summary>
		event EventHandler<ChainedMouseEventArgs> ImageMouseClick;
	}
}
