/*
 * Shows a map-load failure as a disabled widget that holds an error image above a centred text
 * label, placed by a spring layout. The constructor builds both child controls from the factory on
 * the widget's own layer and hooks their SkinApplied events. Each such event re-decides whether
 * the label wraps and rebuilds the layout constraints. Setting Text repeats the wrap decision
 * against MaximumSize minus the horizontal padding, then resizes the widget from GetPreferredSize.
 * Wrapping and resizing both do nothing while Style is null, so Style must be assigned before they
 * take effect.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapDialog;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.MapDialog
{
    public class MapLoadError : Widget.Widget, IMapLoadError
	{
		#region Constants

		public const string ERROR_MESSAGE_SKIN_ID = "{36EC28A1-370E-4DA2-84E7-08630B899C01}";
		public const string ERROR_IMAGE_SKIN_ID = "{E2A846B6-D4DB-4EEC-A5F2-8A116708FE4C}";

		#endregion
		
		#region Fields
		
		// Containers.
        private readonly ILabel _errorMessage;
        private readonly IImageBox _errorImage;

	    private readonly SpringLayout _layout;
	    private readonly IResourceManager _resourceManager;

		#endregion
		
		#region Constructors & Destructor
		
		public MapLoadError(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
			: base(skinId, renderer, factory.LayerFactory)
		{
			Guard.ArgumentNotNull(factory, nameof(factory));

			_layout = new SpringLayout();

			Name = "MapLoadError";

			Layout = _layout;

			// The resource manager comes from the service locator and is used only to read the
			// error image's height in GetPreferredSize.
			_resourceManager = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IResourceManager>(), nameof(_resourceManager));

			_errorMessage = factory.CreateLabel(ERROR_MESSAGE_SKIN_ID, StringResources.MapLoadFailed);
			_errorMessage.Layer = Layer;
			_errorMessage.SkinApplied += errorMessage_SkinApplied;

			Controls.Add(_errorMessage);

			_errorImage = factory.CreateImageBox(ERROR_IMAGE_SKIN_ID);
			_errorImage.Layer = Layer;
			// Both children share one handler, so a skin applied to either the label or the image
			// re-runs wrapping and rebuilds all constraints.
			_errorImage.SkinApplied += errorMessage_SkinApplied;

			Controls.Add(_errorImage);
			IsEnabled = false;
		}
		
		#endregion
		
		#region IMapLoadError implementation

		/// <summary>
		/// Width follows only the label plus the horizontal padding. Height stacks top padding,
		/// label, ControlsIndent, the image resource's height and bottom padding. For example, a
		/// 200x20 label, padding 10 on every side, indent 5 and a 64-pixel image give 220x109
		/// before ApplySizeConstraints clamps it.
		/// </summary>
		protected override Size GetPreferredSize(Size proposedSize)
		{
			var width = _errorMessage.Width + Style.Padding.Left + Style.Padding.Right;
			var imageHeight = _resourceManager.GetResourceSize(_errorImage.Image).Height;
			var height = Style.Padding.Top + _errorMessage.Height + Style.ControlsIndent + imageHeight
			                              + Style.Padding.Bottom;

			return ApplySizeConstraints(new Size(width, height));
		}

		protected override void OnSkinApplied()
		{
			// The limits are copied from Style before the base skin handling, and
			// updateErrorMessage later reads MaximumSize.Width to decide wrapping.
			MinimumSize = Style.MinimumSize;
			MaximumSize = Style.MaximumSize;

			base.OnSkinApplied();
		}

		public string Text
	    {
	        get { return _errorMessage.Text; }
	        // The order matters: the label's new width drives the wrap decision, that decision
	        // fixes the label size, and the label size feeds the widget size before layout is
	        // invalidated.
	        set
	        {
	            _errorMessage.Text = value;
                updateErrorMessage();
	            updateSizeIfNeeded();
	            InvalidateLayout();
	        }
	    }

		private void errorMessage_SkinApplied(object sender, EventArgs eventArgs)
        {
            updateErrorMessage();
            setConstraints();
        }

        #endregion

        #region Private methods

        private void setConstraints()
        {
            // Old constraints are cleared first, so each skin event rebuilds the full set.
            _layout.DiscardConstraints();
            // The image is centred horizontally with its top at the top padding. The label is
            // centred under the image, ControlsIndent below its bottom. This matches the vertical
            // sum in GetPreferredSize.
            _layout.SetConstraint(Edge.CenterX, _errorImage, 0,
                                Edge.CenterX, this);
            _layout.SetConstraint(Edge.Top, _errorImage, Style.Padding.Top,
                                    Edge.Top, this);
            _layout.SetConstraint(Edge.CenterX, _errorMessage, 0,
                                Edge.CenterX, _errorImage);
            _layout.SetConstraint(Edge.Top, _errorMessage, Style.ControlsIndent,
                                Edge.Bottom, _errorImage);
            InvalidateLayout();
        }

        #endregion

	    public IMapLoadErrorStyle Style { get; set; }

	    private void updateErrorMessage()
	    {
	        if (Style == null)
	        {
	            return;
	        }

            // For example, a MaximumSize width of 300 with padding 10 and 10 gives 280. A label
            // 280 or more wide becomes fixed-width and multi-line, while a 279-wide label stays on
            // one line.
            var width = MaximumSize.Width - (Style.Padding.Left + Style.Padding.Right);
            
            if (_errorMessage.Width >= width)
            {
                _errorMessage.Style.IsFixedWidth = true;
                _errorMessage.IsMultiLine = true;
            }
            else
            {
                _errorMessage.Style.IsFixedWidth = false;
                _errorMessage.IsMultiLine = false;
            }

            // The label is resized to fit its visible text under the mode just chosen.
            _errorMessage.Size = _errorMessage.GetRequiredSize(_errorMessage.VisibleText);
        }

	    private void updateSizeIfNeeded()
	    {
            if (Style == null)
            {
                return;
            }

            // The current Size is passed as the proposed size, but GetPreferredSize computes its
            // result without reading it.
            Size = GetPreferredSize(Size);
        }
    }
}
