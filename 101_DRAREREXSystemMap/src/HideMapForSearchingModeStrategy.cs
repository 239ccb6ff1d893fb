using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map
{
    /// <summary>
    /// Compact Search Mode strategy to hide map-related UI controls.
    /// </summary>
    public class HideMapForSearchingModeStrategy : IStrategy
    {
        #region Fields

        /// <summary>
        /// Map scene
        /// </summary>
        protected readonly IMapScene MapScene;

        /// <summary>
        /// This button to layout only mode
        /// </summary>
        private readonly ISlideButtonContainer _fromLayoutModeButton;

        /// <summary>
        /// This button to map only mode
        /// </summary>
        private readonly ISlideButtonContainer _fromMapModeButton;

        /// <summary>
        /// This another button to layout only mode
        /// </summary>
        private readonly IImageButton _toLayoutModeButton;

        /// <summary>
        /// This another button to map only mode
        /// </summary>
        private readonly IImageButton _toMapModeButton;

        /// <summary>
        /// Immersion mode exit button
        /// </summary>
        private readonly IImageButton _immersionModeExitButton;

        /// <summary>
        /// Map view controller.
        /// </summary>
        private readonly IMapViewController _mapViewController;

        /// <summary>
        /// Scene projection before activation
        /// </summary>
        private RectangleF _sceneProjectionBeforeActivation;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HideMapForSearchingModeStrategy"/> class.
        /// </summary>
        /// <param name="mapScene">Map scene</param>
        /// <param name="fromLayoutOnlyModeButton">This button to layout only mode</param>
        /// <param name="fromMapOnlyModeButton">This button to map only mode</param>
        /// <param name="toLayoutOnlyModeButton">This another button to layout only mode</param>
        /// <param name="toMapOnlyModeButton">This another button to map only mode</param>
        /// <param name="immersionModeExitButton">Immersion mode exit button</param>
        /// <param name="mapViewController">Map view controller</param>
        public HideMapForSearchingModeStrategy(
            IMapScene mapScene,
            ISlideButtonContainer fromLayoutOnlyModeButton, ISlideButtonContainer fromMapOnlyModeButton,
            IImageButton toLayoutOnlyModeButton, IImageButton toMapOnlyModeButton,
            IImageButton immersionModeExitButton,
            IMapViewController mapViewController)
        {
            // Every dependency is checked here, so a null argument fails at construction rather
            // than on the first Activate or Deactivate.
            MapScene = mapScene.ArgumentNotNull("mapScene");
            _fromLayoutModeButton = fromLayoutOnlyModeButton.ArgumentNotNull("fromLayoutOnlyModeButton");
            _fromMapModeButton = fromMapOnlyModeButton.ArgumentNotNull("fromMapOnlyModeButton");
            _toLayoutModeButton = toLayoutOnlyModeButton.ArgumentNotNull("toLayoutOnlyModeButton");
            _toMapModeButton = toMapOnlyModeButton.ArgumentNotNull("toMapOnlyModeButton");
            _immersionModeExitButton = immersionModeExitButton.ArgumentNotNull("immersionModeExitButton");
            _mapViewController = mapViewController.ArgumentNotNull("mapViewController");
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Activate strategy
        /// </summary>
        public virtual void Activate()
        {
            // Visibility is applied for the current view mode before the projection is changed, so
            // a mode that is not supported throws before the saved projection is overwritten.
            setMapVisibility(false);
            // The saved projection is what Deactivate restores; activating twice in a row would
            // save the shrunken 1 x 1 rectangle and then restore that.
            _sceneProjectionBeforeActivation = MapScene.XkratorProjection;
            // A 1 x 1 rectangle at the origin shrinks the scene's screen area to almost nothing
            // without setting it to empty.
            var projectionNotVisible = new RectangleF(0, 0, 1, 1);
            MapScene.XkratorProjection = projectionNotVisible;
        }

        /// <summary>
        /// Deactivate strategy
        /// </summary>
        public virtual void Deactivate()
        {
            // Controls are reshown for the view mode current at deactivation, which may differ
            // from the mode that was current at activation.
            setMapVisibility(true);
            // The projection is not restored in BothLayoutAndMap mode. It is also not restored if
            // it is still RectangleF.Empty, which happens when Deactivate runs before any
            // Activate.
            if (MapScene.MapViewMode != MapViewMode.BothLayoutAndMap &&
                _sceneProjectionBeforeActivation != RectangleF.Empty)
            {
                MapScene.XkratorProjection = _sceneProjectionBeforeActivation;
            }
        }

        #endregion

        #region Private methods

        private void setMapVisibility(bool isMapVisible)
        {
            // Each view mode owns a different set of controls. Only the controls belonging to the
            // current mode are toggled, and every other control is left as it is.
            switch (MapScene.MapViewMode)
            {
                case MapViewMode.MapOnly:
                    MapScene.IsVisible = isMapVisible;
                    _toLayoutModeButton.IsVisible = isMapVisible;
                    _toMapModeButton.IsVisible = isMapVisible;
                    break;
                case MapViewMode.LayoutOnly:
                    // In LayoutOnly mode the map scene's visibility is left unchanged. The button
                    // is shown again only if a map has been specified, so it never offers a switch
                    // to a map that does not exist.
                    _fromLayoutModeButton.IsVisible = isMapVisible && _mapViewController.SpecifiedMap != null;
                    break;
                case MapViewMode.BothLayoutAndMap:
                    MapScene.IsVisible = isMapVisible;
                    _fromMapModeButton.IsVisible = isMapVisible;
                    break;
                case MapViewMode.ImmersionMode:
                    MapScene.IsVisible = isMapVisible;
                    _immersionModeExitButton.IsVisible = isMapVisible;
                    break;
                default:
                    // A view mode with no case throws, so a new mode must be added here before it
                    // can be used.
                    Guard.ThrowValueNotSupported(MapScene.MapViewMode, "MapViewMode");
                    break;
            }
        }

        #endregion
    }
}
