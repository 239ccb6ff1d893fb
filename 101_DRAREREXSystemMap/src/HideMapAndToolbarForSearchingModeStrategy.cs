using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map
{
    /// <summary>
    /// Compact Search Mode strategy to hide map-related UI controls and toolbar controls.
    /// </summary>
    public class HideMapAndToolbarForSearchingModeStrategy : HideMapForSearchingModeStrategy
    {
        #region Fields

        /// <summary>
        /// Map toolbar manager
        /// </summary>
        private readonly IMapToolbarManager _toolbarManager;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HideMapAndToolbarForSearchingModeStrategy"/> class.
        /// </summary>
        /// <param name="mapScene">Map scene</param>
        /// <param name="fromLayoutOnlyModeButton">This button to layout only mode</param>
        /// <param name="fromMapOnlyModeButton">This button to map only mode</param>
        /// <param name="toLayoutOnlyModeButton">This another button to layout only mode</param>
        /// <param name="toMapOnlyModeButton">This another button to map only mode</param>
        /// <param name="immersionModeExitButton">Immersion mode exit button</param>
        /// <param name="toolbarManager">Map toolbar manager</param>
        /// <param name="mapViewController">Map view controller</param>
        public HideMapAndToolbarForSearchingModeStrategy(IMapScene mapScene,
            ISlideButtonContainer fromLayoutOnlyModeButton, ISlideButtonContainer fromMapOnlyModeButton,
            IImageButton toLayoutOnlyModeButton, IImageButton toMapOnlyModeButton,
            IImageButton immersionModeExitButton,
            IMapToolbarManager toolbarManager, IMapViewController mapViewController)
            : base(mapScene, fromLayoutOnlyModeButton, fromMapOnlyModeButton, toLayoutOnlyModeButton, toMapOnlyModeButton,
            immersionModeExitButton, mapViewController)
        {
            // The base constructor has already checked its own arguments, so this check runs last
            // and fails only when the toolbar manager is missing.
            _toolbarManager = toolbarManager.ArgumentNotNull("toolbarManager");
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Activate strategy
        /// </summary>
        public override void Activate()
        {
            // The base class hides the map first and the toolbar after it. Deactivate reverses
            // this, showing the map and then the toolbar.
            base.Activate();
            setToolbarVisibility(false);
        }

        /// <summary>
        /// Deactivate strategy
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            setToolbarVisibility(true);
        }

        #endregion

        #region Private methods

        private void setToolbarVisibility(bool isToolbarVisible)
        {
            // The view mode is read when this is called, not when the strategy was activated. If
            // the mode has changed to or from LayoutOnly in between, the toolbar can be hidden and
            // never reshown, or shown without ever having been hidden.
            if (MapScene.MapViewMode == MapViewMode.LayoutOnly)
            {
                // Toolbar cannot be shown in layout only mode.
                return;
            }
            if (isToolbarVisible)
            {
                // The immediate variants are used so the toolbar changes together with the map
                // controls.
                _toolbarManager.ShowImmediately();
            }
            else
            {
                _toolbarManager.HideImmediately();
            }
        }

        #endregion
    }
}
