/*
 * Overlay widget shown while a map loads: an animated image is centred over a background image
 * that is stretched to all four edges and sent behind it, both on the video layer. SetState
 * switches the widget's visibility and the animation together, and the constructor leaves the view
 * hidden.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map
{
    /// <summary>
    /// Loading view
    /// </summary>
    public class MapLoadingView : Widget, IMapLoadingView
    {
        public const string LOADING_IMAGE_SKIN_ID = "{4ADDB604-3A08-4893-8817-5B0ACFF5F474}";

        private readonly SpringLayout _layout;
        private IImageBox _loadingImage;
        private IImageBox _backgroundImage;

        /// <summary>
        /// Loading view
        /// </summary>
        public MapLoadingView(IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(renderer, factory.LayerFactory)
        {
            // Layout is assigned before initialize because the constraints added there are
            // registered on _layout.
            _layout = new SpringLayout();
            Layout = _layout;

            initialize(factory);

            // Hides the view and stops the animation that initialize switched on.
            SetState(false);
        }

        /// <summary>
        /// Set loading image state
        /// </summary>
        public void SetState(bool enabled)
        {
            // The animation runs only while the image is visible, so a hidden view does not keep
            // animating.
            _loadingImage.IsVisible = _loadingImage.IsAnimationActive = enabled;
            IsVisible = enabled;
        }

        protected override void OnSkinApplied()
        {
            // The alpha values below are assigned after the base handler, so they are the ones
            // left in place once the skin has been applied.
            base.OnSkinApplied();

            // Set background opacity
            _backgroundImage.Alpha = 210;
            _backgroundImage.BackgroundAlpha = 210;
        }

        private void initialize(IGraphicControlsFactory factory)
        {
            _loadingImage = factory.CreateAnimatedImageBox("{5310A601-899A-4C7B-8FE2-A2675FCF9E33}");
            _loadingImage.Layer = factory.LayerFactory.GetVideoLayer();
            _loadingImage.IsAnimationActive = true;
            _layout.SetConstraint(Edge.CenterH, _loadingImage, 0, Edge.CenterH, this);
            _layout.SetConstraint(Edge.CenterV, _loadingImage, 0, Edge.CenterV, this);
            Controls.Add(_loadingImage);

            // LOADING_IMAGE_SKIN_ID is the skin for this background box, not for the animated
            // image.
            _backgroundImage = factory.CreateImageBox(LOADING_IMAGE_SKIN_ID);
            _backgroundImage.Layer = factory.LayerFactory.GetVideoLayer();
            _layout.SetConstraint(Edge.Left, _backgroundImage, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, _backgroundImage, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _backgroundImage, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Right, _backgroundImage, 0, Edge.Right, this);
            Controls.Add(_backgroundImage);
            // Sending the background to the back keeps it behind the loading animation, which was
            // added first.
            Controls.SendToBack(_backgroundImage);
        }
    }
}
