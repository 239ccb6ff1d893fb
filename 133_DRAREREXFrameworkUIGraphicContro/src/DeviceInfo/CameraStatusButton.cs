using System.Drawing;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.DeviceInfo
{
    /// <summary>
    /// Represents widget for displaying general camera information in small size.
    /// Displays fps percents in the top row and archive depth in the bottom row.
    /// </summary>
    public class CameraStatusButton : BaseStatusButton, ICameraStatusButton
    {
        private readonly ICameraStatusButtonRenderer _renderer;

        private ICameraStatusInfoObject _infoObject;

        /// <summary>
        /// Gets or sets status button style of camera. Contains all images, that should display on buttons.
        /// </summary>
        public ICameraStatusButtonStyle StatusButtonStyle { get; set; }

        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="skinId">Skin identifier</param>
        /// <param name="factory">Factory for presentation controls</param>
        /// <param name="renderer">Renderer for picture box</param>
        public CameraStatusButton(string skinId, IUIControlsFactory factory, ICameraStatusButtonRenderer renderer) : base(skinId, factory, renderer)
        {
            // The renderer is kept separately because OnDraw passes this button to it after the
            // base drawing.
            _renderer = renderer;
        }

        /// <summary>
        /// Creates labels and adjust their positions
        /// </summary>
        /// <param name="factory">Controls factory</param>
        protected override void CreateAndLocateBaseLabels(IUIControlsFactory factory)
        {
            base.CreateAndLocateBaseLabels(factory);
            TopSectionPercentLabel.Location = new Point(15, 8);
            BottomSectionPercentLabel.Location = new Point(15, 42);

            // The layout must be a SpringLayout here. The constraints below override the fixed
            // locations set just above.
            var layout = Layout as SpringLayout;
            // Both labels are centred 3 pixels left of the button's horizontal centre.
            layout.SetConstraint(Edge.HorizontalCenter, TopSectionPercentLabel, -3, Edge.HorizontalCenter, this);
            layout.SetConstraint(Edge.HorizontalCenter, BottomSectionPercentLabel, -3, Edge.HorizontalCenter, this);
            // The top row starts 10 pixels below the button top and the bottom row 40 pixels
            // below.
            layout.SetConstraint(Edge.Top, TopSectionPercentLabel, 10, Edge.Top, this);
            layout.SetConstraint(Edge.Top, BottomSectionPercentLabel, 40, Edge.Top, this);
        }

        /// <summary>
        /// Adjusts own size after skin is applied
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Without a style the size is left unchanged. Otherwise it takes either the background
            // image size or the fixed ButtonSize.
            if (StatusButtonStyle != null)
                Size = StatusButtonStyle.IsAutoSizeAsBackground
                           ? ResourceManager.GetResourceSize(StatusButtonStyle.BackgroundImage)
                           : StatusButtonStyle.ButtonSize;
        }

        /// <summary>
        /// Draws camera status button with labels and picture box
        /// </summary>
        /// <param name="graphics">Abstraction of drawing surface</param>
        /// <param name="selector">ILayerSelector is an object that determines if a layer should be drawn or not.</param>
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // The renderer draws after the base layers.
            base.OnDraw(graphics, selector);
            _renderer.Draw(this);
        }

        /// <summary>
        /// Gets or sets camera info object with statuses of all camera characteristics.
        /// </summary>
        public ICameraStatusInfoObject InfoObject
        {
            get { return _infoObject; }
            set
            {
                // Setting the object refreshes the view at once, so the value must not be null.
                _infoObject = value;
                UpdateViews();
            }
        }

        /// <summary>
        /// Updates view, update text and visibility of control items.
        /// </summary>
        protected virtual void UpdateViews()
        {
            // Labels stay hidden unless the camera is loading or alive. The text is only updated
            // while they are visible.
            var isVisible = InfoObject.IsLoading || InfoObject.IsAlive;
            SetBaseLabelVisibility(isVisible);
            if (isVisible)
                UpdateBaseStatusText(InfoObject.FPSPercentText, InfoObject.MaxArchiveDepthText);
        }
    }
}
