using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.GraphicControls.VisualFormSelector;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VisualFormSelector;

namespace DRAREREX.Framework.UI.GraphicControls.VisualFormSelector
{
    /// <summary>
    /// Encapsulates the Marker-specific behavior of the MarkerVisualFormSelector element.
    /// </summary>
    public class MarkerVisualFormSelector : VisualFormSelector, IMarkerVisualFormSelector
    {
        #region Visual controls

        private IToggleButton _autoOpenedButton;

        #endregion

        #region Events

        /// <summary>
        /// The event triggered when the <see cref="AutoOpened"/> property changed.
        /// </summary>
        public event EventHandler AutoOpenedChanged;

        #endregion

        #region Public properties

        /// <summary>
        ///The property that indicates whether component
        ///should be opened automatically when its parent group, that
        ///is configured using markers, is opened. This property is not supported if you use zones to 
        ///open your parent group.
        /// </summary>
        public bool AutoOpened
        {
            // The toggle button is the only storage for this value, so reading or writing it
            // before the constructor has run initializeControls would hit a null button.
            get { return _autoOpenedButton.IsToggleOn; }
            set { _autoOpenedButton.IsToggleOn = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="skinId">The skinId for marker visual form selector</param>
        /// <param name="controlsFactory">Controls factory</param>
        /// <param name="renderer">The renderer</param>
        /// <param name="name">The name of marker visual form selector</param>
        public MarkerVisualFormSelector(string skinId, IUIControlsFactory controlsFactory, 
            IGraphicControlRenderer renderer, string name)
            : base(skinId, controlsFactory, renderer, name)
        {
            initializeControls();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets the desired control height
        /// </summary>
        /// <returns>The height</returns>
        protected override int GetControlsHeight()
        {
            // Reserves room for the toggle plus a margin above and below it; with a margin of 4
            // and a 20-pixel button the base height grows by 28.
            return base.GetControlsHeight() + _autoOpenedButton.Height + 2*ControlMargin;
        }

        /// <summary>
        /// Lays out the controls on the control panel.
        /// </summary>
        protected override void ArrangePanelControls()
        {
            base.ArrangePanelControls();
            // The toggle's top sits ControlMargin below the bottom of ItemCollection, and its left
            // and right edges match ItemCollection, so it spans the list's width directly below
            // it, in the room GetControlsHeight reserves.
            ContentPanelLayout.SetConstraint(
                Edge.Top, _autoOpenedButton, ControlMargin, Edge.Bottom, ItemCollection); //place Marker
            ContentPanelLayout.SetConstraint(
                Edge.Left, _autoOpenedButton, 0, Edge.Left, ItemCollection);
            ContentPanelLayout.SetConstraint(
                Edge.Right, _autoOpenedButton, 0, Edge.Right, ItemCollection);
        }

        /// <summary>
        /// Initializes all visual controls.
        /// </summary>
        private void initializeControls()
        {
            // Initialize openedButton.
            _autoOpenedButton = ControlsFactory.CreateLayerToggleButton(TOGGLE_BUTTON_SKIN_ID);
            _autoOpenedButton.IsVisible = true;
            _autoOpenedButton.Text = StringResources.VisualSelector_MarkerOpen;
            _autoOpenedButton.AutoSize = true;
            // Any change of the toggle, whether by a click or by the AutoOpened setter, raises
            // AutoOpenedChanged.
            _autoOpenedButton.CheckedChanged += openedButton_CheckedChanged;
            Controls.Add(_autoOpenedButton);
        }

        private void openedButton_CheckedChanged(object sender, EventArgs eventArgs)
        {
            CallHelper.Call(AutoOpenedChanged, this);
        }

        #endregion
    }
}
