/*
 * A toolbar widget that puts a map selector at its right edge and a left-to-right row of controls
 * before it: the video transparency slider, blink, label, 3D thumbnail, switch-layouts and
 * only-online-cameras toggle buttons, a top-view check box, an icon size slider, an address filter
 * box and a search settings button. A SpringLayout positions them from constraints set in
 * setConstraints. Which controls show depends on three things: whether the selector has any tabs,
 * the edit mode, and whether the current map is an IGeoMap. Map manager events and selector
 * tab-count changes call updateVisibility and then PerformLayout. PerformLayout takes the widths
 * of the visible controls away from the client width and gives what is left to the selector.
 */
namespace DRAREREX.Framework.UI.GraphicControls.MapToolbar
{
    using global::System;
    using global::System.Drawing;
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts.Map;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Editor;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;    
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.GraphicControls.Button.ToggleButton;
    using DRAREREX.Framework.UI.GraphicControls.Slider;
    using DRAREREX.Framework.UI.GraphicControls.Editor;
    using DRAREREX.Framework.UI.GraphicControls.Widget;

    /// <summary>
    /// Defines the widget that allows user to switch between maps (map group).
    /// </summary>
    public class MapToolbar : Widget, IMapToolbar
    {

        #region fields

        /// <summary>
        /// Defines the MAP_SELECTOR_VIEW_SKIN_ID.
        /// </summary>
        public const string MAP_SELECTOR_VIEW_SKIN_ID = "{C8C71E23-4903-4921-8476-F655ED71310F}";

        /// <summary>
        /// Defines the VIDEO_TRANSPARENCY_SLIDER_SKIN_ID.
        /// </summary>
        public const string VIDEO_TRANSPARENCY_SLIDER_SKIN_ID = "{D9CCF43F-86B8-47C6-8635-62B95B551FB8}";

        /// <summary>
        /// Defines the BUTTON_THUMBNAIL_3D.
        /// </summary>
        public const string BUTTON_THUMBNAIL_3D = "{1807EA1C-450B-438A-A9F0-031184DCDBBC}";

        /// <summary>
        /// Defines the BUTTON_LABEL.
        /// </summary>
        public const string BUTTON_LABEL = "{45AC0122-9114-4671-9D0A-5E8D3818A7A9}";

        /// <summary>
        /// Defines the BUTTON_BLINK.
        /// </summary>
        public const string BUTTON_BLINK = "{EF455D87-9F8C-4DB9-AF90-46924444553D}";

        /// <summary>
        /// Defines the BUTTON_SEARCH_SETTINGS.
        /// </summary>        
        public const string BUTTON_SEARCH_SETTINGS = "D7FD1F26-2C36-4C60-B859-FA3511377CB9";

        /// <summary>
        /// Defines the BUTTON_SWITCH_LAYOUT.
        /// </summary>        
        public const string BUTTON_SWITCH_LAYOUT = "{8F5083D9-252A-429B-99A9-26882D4F0E5F}";

        /// <summary>
        /// Defines the BUTTON_SHOW_ONLY_ONLINE_CAMERA.
        /// </summary>
        public const string BUTTON_SHOW_ONLY_ONLINE_CAMERA = "{3586A269-5541-40A0-B182-A295CF99CE63}";

        /// <summary>
        /// Defines the _graphicControlsFactory.
        /// </summary>
        private readonly IGraphicControlsFactory _graphicControlsFactory;

        /// <summary>
        /// Defines the _mapManager.
        /// </summary>
        private readonly IMapManager _mapManager;

        /// <summary>
        /// Defines the _addressTextBox.
        /// </summary>
        private readonly IFilterTextBox _addressTextBox;

        /// <summary>
        /// Defines the _isMapChangingPermitted.
        /// </summary>
        private bool _isMapChangingPermitted;

        #endregion fields

        #region properties

        /// <summary>
        /// Gets the VideoTransparencySlider.
        /// </summary>
        public IUniversalSlider VideoTransparencySlider { get; private set; }

        /// <summary>
        /// Gets the IconSizeSlider.
        /// </summary>
        public IUniversalSlider IconSizeSlider { get; private set; }

        /// <summary>
        /// Gets the ButtonThumbnail3d.
        /// </summary>
        public IToggleButton ButtonThumbnail3d { get; private set; }

        /// <summary>
        /// Gets the ButtonLabel.
        /// </summary>
        public IToggleButton ButtonLabel { get; private set; }

        /// <summary>
        /// Gets the ButtonBlink.
        /// </summary>
        public IToggleButton ButtonBlink { get; private set; }

        /// <summary>
        /// Toggle button made from the BUTTON_SWITCH_LAYOUT skin. setConstraints chains it between
        /// the 3D thumbnail button and the top-view check box.
        /// </summary>
        public IToggleButton ButtonSwitchLayouts { get; private set; }

        /// <summary>
        /// Gets the ButtonTopView.
        /// </summary>
        public CheckBox ButtonTopView { get; private set; }

        /// <summary>
        /// Gets the ButtonShowOnlyOnlineCameras.
        /// </summary>
        public IToggleButton ButtonShowOnlyOnlineCameras { get; private set; }

        /// <summary>
        /// Gets the SearchSettingsButton.
        /// </summary>
        public ISimpleButton SearchSettingsButton { get; private set; }

        /// <summary>
        /// Gets the MapSelectorView.
        /// </summary>
        public IMapSelectorView MapSelectorView { get; private set; }

        /// <summary>
        /// Gets the AddressTextBox.
        /// </summary>
        public IFilterTextBox AddressTextBox => _addressTextBox;

        /// <summary>
        /// Gets the flag that checks whether the edit mode is on.
        /// </summary>
        public bool IsEditMode
        {
            get
            {
                // The edit mode flag is held by MapSelectorView, not by a field of this class.
                return MapSelectorView.IsEditMode;
            }

            set
            {
                // Setting the same value again skips the visibility update and the constraint
                // rebuild.
                if (IsEditMode != value)
                {
                    MapSelectorView.IsEditMode = value;
                    // updateVisibility must run before setConstraints, because setConstraints
                    // reads IconSizeSlider.IsVisible to choose what the address box is anchored
                    // to; in the reverse order the anchor would follow the old state.
                    updateVisibility();
                    setConstraints();
                }                
            }
        }

        #endregion properties
                
        /// <summary>
        /// Initializes a new instance of the <see cref="MapToolbar" /> class.
        /// </summary>
        /// <param name="mapManager">The mapManager<see cref="IMapManager" />.</param>
        /// <param name="skinId">The skinId<see cref="string" />.</param>
        /// <param name="graphicControlsFactory">The graphicControlsFactory<see cref="IGraphicControlsFactory" />.</param>
        /// <param name="renderer">The renderer<see cref="IGraphicControlRenderer" />.</param>
        public MapToolbar(IMapManager mapManager, string skinId, IGraphicControlsFactory graphicControlsFactory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, graphicControlsFactory.LayerFactory)
        {
            _graphicControlsFactory = Guard.ArgumentNotNull(graphicControlsFactory, nameof(graphicControlsFactory));
            _mapManager = Guard.ArgumentNotNull(mapManager, nameof(mapManager));

            // setConstraints casts Layout back to SpringLayout, so this assignment has to stay a
            // SpringLayout or that cast throws.
            Layout = new SpringLayout();

            // Starting at false means a first UpdateControlsVisibilityAccordingToPermission(false)
            // returns early, so the selector never gets an explicit false call.
            _isMapChangingPermitted = false;

            // All controls must exist before setConstraints runs at the end of the constructor,
            // because it references each of them.
            createMapSelectorView();
            createSliders();
            createButtons();

            // The address filter box starts hidden; updateVisibility shows it only for geo maps
            // while the control group is visible.
            _addressTextBox = new FilterTextBox(renderer, graphicControlsFactory) { IsVisible = false };
            // The width is at least 200, and the height uses whatever Height the base constructor
            // left at this point.
            _addressTextBox.MinimumSize = new Size(200, Height);
            Controls.Add(_addressTextBox);

            // These three subscriptions are removed again in Dispose.
            _mapManager.CurrentMapChanged += mapManager_CurrentMapChanged;
            _mapManager.EditModeChanged += mapManager_EditModeChanged;
            _mapManager.ChangesReverted += mapManager_ChangesReverted;

            // Builds the initial constraint chain now that every control exists; this also calls
            // InvalidateLayout.
            setConstraints();
        }

        #region methods

        /// <summary>
        /// Despite its name, this does not set any IsVisible flag directly. It passes the
        /// permission to the selector and reapplies the constraints, and it does nothing when the
        /// value has not changed.
        /// </summary>
        public void UpdateControlsVisibilityAccordingToPermission(bool isMapChangingPermitted)
        {
            if (_isMapChangingPermitted == isMapChangingPermitted)
            {
                return;
            }

            _isMapChangingPermitted = isMapChangingPermitted;

            MapSelectorView.SetPermissionForCreatingMap(isMapChangingPermitted);

            setConstraints();
        }

        /// <summary>
        /// Performs actions related to final positioning of the control in a control container.
        /// </summary>
        protected override void PerformLayout()
        {
            // ClientSize is a Size struct, so reducing Width here changes only this local copy and
            // not the control.
            Size layoutSize = ClientSize;

            if (VideoTransparencySlider.IsVisible)
            {
                // These seven controls are shown and hidden together in updateVisibility, so their
                // widths come off as one group. Example: client width 1200, with a 150 slider and
                // six 30-wide controls, leaves 1200 - 330 = 870.
                layoutSize.Width -= (VideoTransparencySlider.PreferredSize.Width + ButtonThumbnail3d.PreferredSize.Width + ButtonLabel.PreferredSize.Width + ButtonBlink.PreferredSize.Width + ButtonSwitchLayouts.PreferredSize.Width + ButtonTopView.PreferredSize.Width + ButtonShowOnlyOnlineCameras.PreferredSize.Width);
            }

            if (IconSizeSlider.IsVisible)
            {
                // Continuing the example, a 150-wide icon slider in edit mode leaves 720.
                layoutSize.Width -= IconSizeSlider.PreferredSize.Width;
            }

            if (_addressTextBox.IsVisible)
            {
                // A 200-wide address box leaves 520, and a 30-wide search button below then leaves
                // 490 for the selector.
                layoutSize.Width -= _addressTextBox.PreferredSize.Width;
            }

            if (SearchSettingsButton.IsVisible)
            {
                layoutSize.Width -= SearchSettingsButton.PreferredSize.Width;
            }

            // The selector is pinned to the right edge in setConstraints, so whatever width is
            // left fills the space to the right of the visible controls.
            MapSelectorView.SetLayoutConstraints(layoutSize);

            // The base layout pass runs after the selector has its size constraint, so the spring
            // layout places it with the new width.
            base.PerformLayout();
        }

        /// <summary>
        /// The Dispose.
        /// </summary>
        public override void Dispose()
        {
            // Removes every handler attached in the constructor and in createMapSelectorView
            // before the base class disposes the widget.
            MapSelectorView.TabsCountChanged -= mapSelectorView_TabsCountChanged;
            _mapManager.CurrentMapChanged -= mapManager_CurrentMapChanged;
            _mapManager.EditModeChanged -= mapManager_EditModeChanged;
            _mapManager.ChangesReverted -= mapManager_ChangesReverted;

            base.Dispose();
        }

        /// <summary>
        /// The createMapSelectorView.
        /// </summary>
        private void createMapSelectorView()
        {
            MapSelectorView = _graphicControlsFactory.CreateMapSelectorView(MAP_SELECTOR_VIEW_SKIN_ID);
            Controls.Add(MapSelectorView);
            // Tab-count changes drive whether the main control group shows; see
            // mapSelectorView_TabsCountChanged.
            MapSelectorView.TabsCountChanged += mapSelectorView_TabsCountChanged;
        }

        /// <summary>
        /// The mapSelectorView_TabsCountChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="object" />.</param>
        /// <param name="eventArgs">The eventArgs<see cref="EventArgs" />.</param>
        private void mapSelectorView_TabsCountChanged(object sender, EventArgs eventArgs)
        {

            // Adding the first tab shows the control group, and removing the last one hides it.
            // PerformLayout comes second because it reads the IsVisible flags set here.
            // Constraints are not rebuilt here, so the address box anchor stays the one last
            // chosen in setConstraints.
            updateVisibility();
            PerformLayout();
        }

        /// <summary>
        /// The mapManager_CurrentMapChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="object" />.</param>
        /// <param name="e">The e<see cref="EventArgs" />.</param>
        private void mapManager_CurrentMapChanged(object sender, EventArgs e)
        {
            // Switching maps clears the address filter text before the address box's visibility is
            // checked again for the new map type.
            _addressTextBox.FilterText = null;
            updateVisibility();
            PerformLayout();
        }

        /// <summary>
        /// The mapManager_EditModeChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="object" />.</param>
        /// <param name="e">The e<see cref="EventArgs" />.</param>
        private void mapManager_EditModeChanged(object sender, EventArgs e)
        {
            // Edit mode affects the icon size slider and the search settings button, so visibility
            // and widths are recalculated.
            updateVisibility();
            PerformLayout();
        }

        /// <summary>
        /// The mapManager_ChangesReverted.
        /// </summary>
        /// <param name="sender">The sender<see cref="object" />.</param>
        /// <param name="e">The e<see cref="EventArgs" />.</param>
        private void mapManager_ChangesReverted(object sender, EventArgs e)
        {
            // Reverting changes clears the filter text only; visibility and layout stay as they
            // are.
            _addressTextBox.FilterText = null;
        }

        /// <summary>
        /// The updateVisibility.
        /// </summary>       
        private void updateVisibility()
        {
            // The null check skips all updates until createSliders has assigned the transparency
            // slider, for example if the selector raises TabsCountChanged during construction.
            if (VideoTransparencySlider != null)
            {
                // One chained assignment gives the slider, five toggle buttons and the check box
                // the same flag: true when the selector has at least one tab.
                VideoTransparencySlider.IsVisible = ButtonThumbnail3d.IsVisible = ButtonLabel.IsVisible = ButtonBlink.IsVisible = ButtonSwitchLayouts.IsVisible =
                ButtonTopView.IsVisible = ButtonShowOnlyOnlineCameras.IsVisible = MapSelectorView.Tabs.Any();

                // Follows the selector's edit mode through the IsEditMode property.
                IconSizeSlider.IsVisible = IsEditMode;

                // Example: with tabs present and the current map an IGeoMap, the box shows; with
                // no tabs, or with another map type, it hides.
                _addressTextBox.IsVisible = VideoTransparencySlider.IsVisible && _mapManager.CurrentMap is IGeoMap;

                // Uses the map manager's edit mode, not the selector's, and shows only together
                // with the address box.
                SearchSettingsButton.IsVisible = _addressTextBox.IsVisible && _mapManager.IsEditMode;
            }
        }

        /// <summary>
        /// The createButtons.
        /// </summary>
        private void createButtons()
        {
            // Each factory-made toggle button gets its skin from its constant, a localized
            // tooltip, and a place in Controls so the layout can place it.
            ButtonThumbnail3d = _graphicControlsFactory.CreateSimpleToggleButton(BUTTON_THUMBNAIL_3D);
            ButtonThumbnail3d.ToolTipInfo.Title = StringResources.MapToolbar_Thumbnail3DButton_Tooltip;
            Controls.Add(ButtonThumbnail3d);

            ButtonLabel = _graphicControlsFactory.CreateSimpleToggleButton(BUTTON_LABEL);
            ButtonLabel.ToolTipInfo.Title = StringResources.MapToolbar_LabelButton_Tooltip;
            Controls.Add(ButtonLabel);

            ButtonBlink = _graphicControlsFactory.CreateSimpleToggleButton(BUTTON_BLINK);
            ButtonBlink.ToolTipInfo.Title = StringResources.MapToolbar_BlinkButton_Tooltip;
            Controls.Add(ButtonBlink);

            // The top-view control is a CheckBox built directly with a literal skin name rather
            // than through the factory.
            ButtonTopView = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.CheckBox("Button.Map.Top", null, false);
            ButtonTopView.ToolTipInfo.Title = StringResources.MapToolbar_TopViewButton_Tooltip;
            Controls.Add(ButtonTopView);

            ButtonShowOnlyOnlineCameras = _graphicControlsFactory.CreateSimpleToggleButton(BUTTON_SHOW_ONLY_ONLINE_CAMERA);
            ButtonShowOnlyOnlineCameras.ToolTipInfo.Title = StringResources.MapToolbar_ShowOnlyOnlineCameras_Tooltip;
            Controls.Add(ButtonShowOnlyOnlineCameras);

            // The search settings button is the only control here given no tooltip.
            SearchSettingsButton = _graphicControlsFactory.CreateSimpleButton(BUTTON_SEARCH_SETTINGS);
            Controls.Add(SearchSettingsButton);

            ButtonSwitchLayouts = _graphicControlsFactory.CreateSimpleToggleButton(BUTTON_SWITCH_LAYOUT);
            ButtonSwitchLayouts.ToolTipInfo.Title = StringResources.MapToolbar_SwitchLayoutsButton_Tooltip;
            Controls.Add(ButtonSwitchLayouts);
        }

        /// <summary>
        /// The createSliders.
        /// </summary>
        private void createSliders()
        {
            // The transparency slider is auto-sized, hidden until the selector has tabs, and reset
            // before it is added.
            VideoTransparencySlider = _graphicControlsFactory.CreateUniversalSlider(VIDEO_TRANSPARENCY_SLIDER_SKIN_ID, StringResources.VideoTransparencySlider_Tooltip, 0.1f, 1.0f, 0.5f);
            VideoTransparencySlider.AutoSize = true;
            VideoTransparencySlider.IsVisible = false;
            VideoTransparencySlider.Reset();
            Controls.Add(VideoTransparencySlider);

            // The icon size slider reuses the video transparency slider skin; it stays hidden
            // until edit mode turns on.
            IconSizeSlider = _graphicControlsFactory.CreateUniversalSlider(VIDEO_TRANSPARENCY_SLIDER_SKIN_ID, StringResources.IconSizeSlider_Tooltip, 0f, 4.0f, 4.0f);
            IconSizeSlider.AutoSize = true;
            IconSizeSlider.IsVisible = false;
            IconSizeSlider.Reset();
            Controls.Add(IconSizeSlider);
        }

        /// <summary>
        /// The setConstraints.
        /// </summary>
        private void setConstraints()
        {
            // The cast relies on the constructor having assigned a SpringLayout.
            var layout = ((SpringLayout)Layout);

            // The selector is fixed to the right, top and bottom edges of the toolbar; its width
            // comes from SetLayoutConstraints in PerformLayout.
            layout.SetConstraint(Edge.Right, MapSelectorView, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Top, MapSelectorView, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Bottom, MapSelectorView, 0, Edge.Bottom, this);

            //------------------------AddressTextBox--------------------------
            layout.SetConstraint(Edge.Left, SearchSettingsButton, -5, Edge.Right, _addressTextBox);
            // The search settings button keeps the toolbar's top edge, and its left edge follows
            // the address box's right edge with a -5 offset.
            layout.SetConstraint(Edge.Top, SearchSettingsButton, 0, Edge.Top, this);

            // Example: in edit mode the address box follows the icon size slider; otherwise it
            // follows the only-online-cameras button directly, so no gap is left for the hidden
            // slider.
            if (IconSizeSlider.IsVisible)
            {
                layout.SetConstraint(Edge.Left, _addressTextBox, 0, Edge.Right, IconSizeSlider);
            }
            else
            {
                layout.SetConstraint(Edge.Left, _addressTextBox, 0, Edge.Right, ButtonShowOnlyOnlineCameras);
            }

            // The address box is centred vertically, unlike the other controls, which align to the
            // top edge.
            layout.SetConstraint(Edge.VerticalCenter, _addressTextBox, 0, Edge.VerticalCenter, this);
            //---------------------END AddressTextBox-------------------------

            layout.SetConstraint(Edge.Left, IconSizeSlider, 0, Edge.Right, ButtonShowOnlyOnlineCameras);
            // The icon size slider always follows the only-online-cameras button, whether or not
            // it is visible.
            layout.SetConstraint(Edge.Top, IconSizeSlider, 0, Edge.Top, this);

            // Each control's left edge is tied to the previous control's right edge, all
            // top-aligned, forming a chain back to the transparency slider.
            layout.SetConstraint(Edge.Left, ButtonShowOnlyOnlineCameras, 0, Edge.Right, ButtonTopView);
            layout.SetConstraint(Edge.Top, ButtonShowOnlyOnlineCameras, 0, Edge.Top, this);

            layout.SetConstraint(Edge.Left, ButtonTopView, 0, Edge.Right, ButtonSwitchLayouts);
            layout.SetConstraint(Edge.Top, ButtonTopView, 0, Edge.Top, this);

            layout.SetConstraint(Edge.Left, ButtonSwitchLayouts, 0, Edge.Right, ButtonThumbnail3d);
            layout.SetConstraint(Edge.Top, ButtonSwitchLayouts, 0, Edge.Top, this);

            layout.SetConstraint(Edge.Left, ButtonThumbnail3d, 0, Edge.Right, ButtonLabel);
            layout.SetConstraint(Edge.Top, ButtonThumbnail3d, 0, Edge.Top, this);

            layout.SetConstraint(Edge.Left, ButtonLabel, 0, Edge.Right, ButtonBlink);
            layout.SetConstraint(Edge.Top, ButtonLabel, 0, Edge.Top, this);

            layout.SetConstraint(Edge.Left, ButtonBlink, 0, Edge.Right, VideoTransparencySlider);
            layout.SetConstraint(Edge.Top, ButtonBlink, 0, Edge.Top, this);

            // The transparency slider roots the chain at the toolbar's left edge. The resulting
            // order is slider, blink, label, 3D thumbnail, switch layouts, top view, only-online
            // cameras, icon size slider, address box and search settings.
            layout.SetConstraint(Edge.Left, VideoTransparencySlider, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Top, VideoTransparencySlider, 0, Edge.Top, this);

            // Marks the layout as stale so the new constraints apply on the next layout pass.
            InvalidateLayout();
        }

        #endregion methods
    }
}
