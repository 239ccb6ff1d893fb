using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.Utility.CustomUIA;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton
{
	/// <summary>
	/// Presents toggle button that shows two <see cref="Image"/>.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>)
	/// </summary>
	public interface ILayerToggleButton : IToggleButton, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		/// <summary>
		/// Toggle on image.
		/// </summary>
		string ToggleOnImage { get; set; }

		/// <summary>
		/// Toggle on pressed state image.
		/// </summary>
		string ToggleOnPressedImage { get; set; }

		/// <summary>
		/// Toggle on hovered state image.
		/// </summary>
		string ToggleOnHoveredImage { get; set; }

		/// <summary>
		/// Toggle off image.
		/// </summary>
		string ToggleOffImage { get; set; }

		/// <summary>
		/// Toggle off pressed state image.
		/// </summary>
		string ToggleOffPressedImage { get; set; }

		/// <summary>
		/// Toggle off hovered state image.
		/// </summary>
		string ToggleOffHoveredImage { get; set; }
	}

    /// <summary>
    /// Defines a rendering engine for Layer and EventLayer ToggleButtons.
    /// </summary>
    public interface ILayerToggleButtonRenderer : IGraphicControlRenderer
    {
        /// <summary>
        /// Draws the current button using the appropriate theme.
        /// </summary>
		/// <param name="button">
		/// <see cref="ILayerToggleButton"/> to draw.
		/// </param>
        void Draw(ILayerToggleButton button);
    }
}
